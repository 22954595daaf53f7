/*
 * IDConfig asset that adds a debug flag, an app key and ad unit ids; only the native banner ids
 * come as an array.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu(menuName = "Tools/PelvavikIDConfig")]
public class PelvavikIDConfig : IDConfig
{
	[Space(10)]
	public bool openDebugMode;
	public string app_key;
	public string banner_ad_unitid;
	public string[] native_banner_ad_unitid;
	public string reward_ad_unitid;
	public string intersitial_ad_unitid;
}
