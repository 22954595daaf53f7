using System;

/// <summary>
/// One slot-machine reward, e.g. "coin50" (see CoreExtension.SplitReward).
/// </summary>
[Serializable]
public class TimeRewardItem
{
    public string rewardStr;
}
