/*
 * IDConfig asset for MoPub: a log level plus ad unit ids, with arrays for interstitial, reward and
 * native banner and a single banner id.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu(menuName = "Tools/MopubIDConfig")]
public class MopubIDConfig : IDConfig
{
	[Space(10)]
	public MoPubBase.LogLevel log_level;
	public string[] intersitial_ad_unitid;
	public string[] reward_ad_unitid;
	public string[] native_banner_ad_unitid;
	public string banner_ad_unitid;
}
