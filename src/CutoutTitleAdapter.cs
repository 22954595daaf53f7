/*
 * On each enable, pushes this title bar's top edge above its anchors by the top cutout height and
 * grows its height by the same amount, or keeps defaultHeight alone without a cutout.
 */
using Pelvavik;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CutoutTitleAdapter : MonoBehaviour {

	
	private RectTransform _rectTransform;

	private RectTransform rectTransform{
			get {
				if (_rectTransform == null)
				{
						_rectTransform = this.GetComponent<RectTransform>();
				}
				return _rectTransform;
			}
		}

	[SerializeField]
	private float defaultHeight;


	private void Awake() {
	}
	void OnEnable() {
		setSafeArea();
		setRectHeight();
	}

	//调整上方区域满足刘海屏
	void setSafeArea() {
		// Reset first, so a screen without a cutout ends with no top offset.
		rectTransform.offsetMax = Vector2.zero;

		if (ScreenCutout.IsCutoutScreen()) {
			rectTransform.offsetMax = new Vector2(0, ScreenCutout.GetTopHeight());
		}
	}

	//设置高度区域满足刘海屏
	void setRectHeight() {
		if (ScreenCutout.IsCutoutScreen()){
			// Example: defaultHeight 120 and a top height of 80 give a height of 200.
			rectTransform.SetHeight(defaultHeight + ScreenCutout.GetTopHeight());
		}else{
			rectTransform.SetHeight(defaultHeight);
		}
	}
}
