/*
 * Each time it is enabled, insets this RectTransform from its anchors by the screen cutout
 * heights, or clears the insets where there is no cutout.
 */
using Pelvavik;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CutoutSafeArea : MonoBehaviour {

	private RectTransform _rectTransform;
	private RectTransform rectTransform{
		get{
			if(_rectTransform == null){
				_rectTransform = this.GetComponent<RectTransform>();
			}
			return _rectTransform;
		}
	}
	
	void OnEnable() {
		setSafeArea();
	}

	//调整下安全区域
	void setSafeArea() {
		if (ScreenCutout.IsCutoutScreen()) {
			// A negative top offset pulls the top edge down: a top height of 80 gives offsetMax
			// (0, -80).
			rectTransform.offsetMax = new Vector2(0, -ScreenCutout.GetTopHeight());
			rectTransform.offsetMin = new Vector2(0, ScreenCutout.GetBottomHeight());
		} else {
			rectTransform.offsetMax = Vector2.zero;
			rectTransform.offsetMin = Vector2.zero;
		}
	}
}
