using System;
using System.Collections.Generic;
using ProtoBuf;

[Serializable]
[ProtoContract]
public class adSettings
{
    /// <summary>
    /// Reward videos a player may watch per day.
    /// </summary>
    [ProtoMember(1)]
    public int videoTimes;
    /// <summary>
    /// Completed levels needed before interstitials, and before the banner, are shown.
    /// </summary>
    [ProtoMember(2)]
    public int adDisplayLevel;
    [ProtoMember(3)]
    public int bannerAdDisplayLevel;
    /// <summary>
    /// Seconds of play between interstitials; -1 turns the time rule off.
    /// </summary>
    [ProtoMember(4)]
    public float insertIntervalTime;
    /// <summary>
    /// Seconds in the background after which coming back shows an interstitial.
    /// </summary>
    [ProtoMember(5)]
    public float pauseInterval;
    /// <summary>
    /// Completed levels between interstitials on the results screen.
    /// </summary>
    [ProtoMember(6)]
    public int insetDisplayInterval;
    [ProtoMember(7)]
    public float insertDelayProbability;
    /// <summary>
    /// From this player level on, the level-up reward can be multiplied by a video.
    /// </summary>
    [ProtoMember(8)]
    public int levelUpVideo;
    /// <summary>
    /// Pages (enInterstitial names) that may show an interstitial.
    /// </summary>
    [ProtoMember(9)]
    public List<string> scenes = new List<string>();
    [ProtoMember(10)]
    public bool innerAdsSwitch;

    public bool ContainScene(string pageName)
    {
        return scenes.Contains(pageName);
    }

    /// <summary>
    /// Whether the game's own cross-promotion is shown.
    /// </summary>
    public bool IsInnerAdsSwitchOn()
    {
        return innerAdsSwitch;
    }
}
