using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// The slot machine offered every `time` minutes: its rewards and their weights.
/// </summary>
[Serializable]
[ProtoContract]
public class timedReward
{
    [ProtoMember(1)]
    public int time;
    [ProtoMember(2)]
    public List<string> rewards = new List<string>();
    /// <summary>
    /// Chance weight of each reward; a missing weight counts as 1.
    /// </summary>
    [ProtoMember(3)]
    public List<int> weights = new List<int>();

    public List<TimeRewardItem> GetRewards()
    {
        return rewards.ConvertAll(s => new TimeRewardItem { rewardStr = s });
    }

    /// <summary>
    /// Draws a reward by weight; idx is its index in GetRewards().
    /// </summary>
    public TimeRewardItem GetLuckReward(out int idx)
    {
        int total = 0;
        for (int i = 0; i < rewards.Count; i++)
        {
            total += Weight(i);
        }
        int draw = UnityEngine.Random.Range(0, total);
        for (idx = 0; idx < rewards.Count - 1; idx++)
        {
            draw -= Weight(idx);
            if (draw < 0)
            {
                break;
            }
        }
        return new TimeRewardItem { rewardStr = rewards[idx] };
    }

    private int Weight(int i)
    {
        return i < weights.Count ? weights[i] : 1;
    }

    /// <summary>
    /// Rank of a coin amount among the coin rewards, smallest first; -1 if it is not one of them.
    /// </summary>
    public int GetCoinIndex(int value)
    {
        List<int> coins = new List<int>();
        foreach (string s in rewards)
        {
            string type;
            int coin;
            if (CoreExtension.SplitReward(s, out type, out coin) && type == "coin" && !coins.Contains(coin))
            {
                coins.Add(coin);
            }
        }
        coins.Sort();
        return coins.IndexOf(value);
    }
}
