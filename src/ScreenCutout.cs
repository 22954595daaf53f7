/*
 * Treats only an exact 1125 by 2436 screen as a cutout screen and returns fixed top and bottom
 * insets.
 */
using UnityEngine;

// 真实情况根据机型的摄像头挖孔大小，这里测试一下，所以使用固定数值
// 也要求机型屏幕分辨率是固定
public class ScreenCutout
{
	// 异形屏手机
	public static bool IsCutoutScreen()
	{
		return Screen.width == 1125 && Screen.height == 2436;
	}

	public static float GetTopHeight()
	{
		return 90.0f;
	}

	public static float GetBottomHeight()
	{
		return 102.0f;
	}
}
