/*
 * Sets the attached camera's normalized viewport once at Start: cutoutSize on a screen
 * ScreenCutout reports as cutout, normalSize otherwise, reading each Vector4 as x, y, width,
 * height.
 */
using UnityEngine;

// 挂载在相机上
[RequireComponent(typeof(Camera))]
public class ScreenCutoutCamera : MonoBehaviour {

	private Camera _camera;

	[SerializeField]
	private Vector4 cutoutSize = new Vector4(0f, 0.02f,  1f, 0.96f);

	[SerializeField]
	private Vector4 normalSize = new Vector4(0f, 0f, 1f, 1f); // 正常情况下填满屏幕

	private void InitCamera()
	{
		if (_camera == null) {
			_camera = GetComponent<Camera> ();
		}
	}

	void Start () {
		RefreshViewRect ();
	}

	public Vector4 GetViewrectSize()
	{
		return ScreenCutout.IsCutoutScreen() ? cutoutSize: normalSize;
	}

	// 刷新ViewRect
	private void RefreshViewRect ()
	{
		var rect = GetViewrectSize ();
		InitCamera ();
		_camera.rect = new Rect (rect.x, rect.y, rect.z, rect.w);
	}
}
