using System;
using ProtoBuf;

[Serializable]
[ProtoContract]
public class globalConfig
{
    [ProtoMember(1)]
    public int initialCoin;
    [ProtoMember(2)]
    public int hintCost;
    /// <summary>
    /// Level index at which a trial (temporarily unlocked) game or section stops.
    /// </summary>
    [ProtoMember(3)]
    public int trialSectionLevel;
    /// <summary>
    /// Seconds without a hint before the hint button is animated.
    /// </summary>
    [ProtoMember(4)]
    public float hintGuideTime;
    /// <summary>
    /// Multiplier of the level-up coins when the reward video is watched.
    /// </summary>
    [ProtoMember(5)]
    public float levelUpReward;
}
