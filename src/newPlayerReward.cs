using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// Daily gifts for a new player, one reward string ("coin50", "xp10", "halfOff1") per day.
/// </summary>
[Serializable]
[ProtoContract]
public class newPlayerReward
{
    [ProtoMember(1)]
    public List<string> rewards = new List<string>();
    /// <summary>
    /// Whether the gifts start over once every day was claimed.
    /// </summary>
    [ProtoMember(2)]
    public bool circleSwitch;

    public Dictionary<int, string> GetRewards()
    {
        Dictionary<int, string> ret = new Dictionary<int, string>();
        for (int i = 0; i < rewards.Count; i++)
        {
            ret.Add(i, rewards[i]);
        }
        return ret;
    }

    public bool GetCircleSwitch()
    {
        return circleSwitch;
    }

    /// <summary>
    /// Whether value is the amount of the last coin gift (the big one).
    /// </summary>
    public bool IsLastCoinIndex(int value)
    {
        string last = rewards.FindLast(s => s.StartsWith("coin"));
        string type;
        int coin;
        return last != null && CoreExtension.SplitReward(last, out type, out coin) && coin == value;
    }
}
