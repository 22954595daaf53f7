using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// Player level table: exps[i] is the experience needed to go from level i to i+1, coins[i] the
/// coins given on reaching level i+1. Levels run from 0 to exps.Count.
/// </summary>
[Serializable]
[ProtoContract]
public class userLevel
{
    [ProtoMember(1)]
    public List<int> exps = new List<int>();
    [ProtoMember(2)]
    public List<int> coins = new List<int>();

    public int GetMaxlevel()
    {
        return exps.Count;
    }

    /// <summary>
    /// Past the top of the table the last step is returned.
    /// </summary>
    public int GetLevelExp(int level)
    {
        return exps.Count == 0 ? 0 : exps[Math.Min(Math.Max(level, 1), exps.Count) - 1];
    }

    public int GetLevelUpCoin(int level)
    {
        return level >= 1 && level <= coins.Count ? coins[level - 1] : 0;
    }
}
