/*
 * Serializable state of one day's challenge run, which every mutating method writes to a single
 * HPrefs key. gameTypes is the ordered run, index is the current entry, and sectionID and
 * levelIndex identify the puzzle chosen for it. countByToDay limits how many entries are allowed
 * today. SetToNextLevel moves to the next entry and picks its section and level from GameConfig.
 */
using System.Collections.Generic;
using ProtoBuf;
using Pelvavik;
using UnityEngine;
using System;
using Newtonsoft.Json;

/// <summary>
/// 挑战模式数据
/// </summary>
[Serializable]
[ProtoContract]
public class ChallengeLevelData
{
    /// <summary>
    /// 游戏数据
    /// </summary>
    [ProtoMember(1, Name = "gameTypes")]
    [JsonProperty("gameTypes")]
    public List<GameType> gameTypes = null;
    /// <summary>
    /// 当前关卡
    /// </summary>
    [ProtoMember(2, Name = "index")]
    [JsonProperty("index")]
    public int index = 0;
    /// <summary>
    /// 当日可游戏关卡
    /// </summary>
    [ProtoMember(5, Name = "countByToDay")]
    [JsonProperty("countByToDay")]
    public int countByToDay = 0;

    /// <summary>
    /// 下一关卡赛季
    /// </summary>
    [ProtoMember(3, Name = "sectionID")]
    [JsonProperty("sectionID")]
    public int sectionID;
    /// <summary>
    /// 下一关卡索引
    /// </summary>
    [ProtoMember(4, Name = "levelIndex")]
    [JsonProperty("levelIndex")]
    public int levelIndex;

    /// <summary>
    /// 获取当前关卡类型
    /// </summary>
    public GameType GetGameType() => gameTypes[index];

    /// <summary>
    /// 设置到下一关
    /// </summary>
    public void SetToNextLevel()
    {
        index++;
        // Past the last entry, no section is chosen: the old sectionID and levelIndex are saved,
        // and IsEntryAllowed then returns false.
        if (index >= gameTypes.Count) { Save(); return; }
        ResponseSection section = null;
        // i starts at the run position and steps down, so a missing difficulty falls back to
        // easier tiers. For example, position 5 tries ADVANCED twice, then REGULAR at i 3.
        // Difficulty names are matched after upper-casing the config value.
        int i = index;
        do
        {
            section = GameConfig.GetSections(gameTypes[index]).Find(s => s.difficulty.ToUpper().Equals(ChallengeController.Difficulty[i]));
            i--;
        } while (section == null);
        sectionID = section.Id;
        int level = 0;
        do
        {
            // Integer Random.Range excludes the upper bound, so the level lies between 1 and Count
            // - 1. It is rerolled until it differs from the previous levelIndex.
            level = UnityEngine.Random.Range(1, section.Count);
        } while (levelIndex == level);
        levelIndex = level;
        Save();
    }

    public void ReduceOnce()
    {
        // IsEntryAllowed treats a count of zero or less as no entries left.
        countByToDay--;
        Save();
    }

    public void ResetForToday()
    {
        // Set to -1 so the increment in SetToNextLevel restarts the run at entry 0 with a freshly
        // picked level.
        index = -1;
        SetToNextLevel();
    }

    public bool IsEntryAllowed()
    {
        return countByToDay > 0 && index < gameTypes.Count;
    }

    public void Save()
    {
        HPrefs.SetValue("KEY_CHALLENGE_LEVEL_DATA", this);
    }
}
