using System;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The player's coins, level and the experience gathered within the level; saved by GameData as
/// "player". Changes are announced through HUIEventManager.
/// </summary>
public class PlayerData
{
    [JsonProperty("coin")]
    public int Coin { get; private set; }
    [JsonProperty("exp")]
    public int Exp { get; private set; }
    [JsonProperty("level")]
    public int Level { get; private set; }

    private int mMaxLevel;

    /// <summary>
    /// (previous level, new level) after a level up.
    /// </summary>
    [JsonIgnore]
    public Action<int, int> OnLevelUp;
    public event Action<PlayerData> OnValueChanged;

    public void SetDefaultValue(int level, int exp, int coin)
    {
        Level = level;
        Exp = exp;
        Coin = coin;
        Changed();
    }

    public void SetMaxLevel(int maxLevel)
    {
        mMaxLevel = maxLevel;
    }

    public int GetMaxLevel()
    {
        return mMaxLevel;
    }

    /// <summary>
    /// A negative amount spends coins; the balance stops at 0. The change event can be held back
    /// (needEvent false) or sent after eventDelay seconds, e.g. when flying coins end.
    /// </summary>
    public void AddCoin(int amount, enCoinChangeType type, bool needEvent = true, float eventDelay = 0)
    {
        stUIEventParams p = new stUIEventParams() { int_param1 = Coin, enCoinChangeType = type };
        Coin = Mathf.Max(0, Coin + amount);
        p.int_param2 = Coin;
        Changed();
        if (!needEvent)
        {
            return;
        }
        if (eventDelay > 0)
        {
            Timer.Register(eventDelay, () => HUIEventManager.Instance.DispatchUIEvent(enUIEventID.Data_PlayerCoin_Changed, p));
        }
        else
        {
            HUIEventManager.Instance.DispatchUIEvent(enUIEventID.Data_PlayerCoin_Changed, p);
        }
    }

    /// <summary>
    /// Levels up through the server's level table, up to the max level. The change log carries the
    /// experience before and after adding (not wrapped at a level up), the level and coins before.
    /// </summary>
    public void AddExp(int amount, enXpChangeType type)
    {
        int oldExp = Exp;
        int oldLevel = Level;
        Exp += amount;
        HUIEventManager.Instance.DispatchUIEvent(enUIEventID.Data_PlayerExp_ChangeLog, new stUIEventParams() { long_param1 = oldExp, long_param2 = Exp, int_param1 = oldLevel, int_param2 = Coin });

        userLevel table = ServerConfig.Instance.ServerData.userLevel;
        while (Level < mMaxLevel && Exp >= table.GetLevelExp(Level + 1))
        {
            Exp -= table.GetLevelExp(Level + 1);
            Level++;
        }
        Changed();
        HUIEventManager.Instance.DispatchUIEvent(enUIEventID.Data_PlayerExp_Changed, new stUIEventParams() { long_param1 = oldExp, long_param2 = Exp, int_param1 = Level });
        if (Level != oldLevel)
        {
            HUIEventManager.Instance.DispatchUIEvent(enUIEventID.Data_PlayerLevel_Changed, new stUIEventParams() { int_param1 = oldLevel, int_param2 = Level });
            if (OnLevelUp != null)
            {
                OnLevelUp(oldLevel, Level);
            }
        }
    }

    private void Changed()
    {
        if (OnValueChanged != null)
        {
            OnValueChanged(this);
        }
    }
}
