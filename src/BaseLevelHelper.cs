/*
 * Shared level loading for one game type whose level records have type L. playGame parses the
 * section's JSON from GameConfig once into a static cache and stores the current level record
 * statically. It then either refreshes the already active scene through the subclass's
 * RefreshLevelData or loads the game's scene asynchronously. Scene code reads the chosen record
 * back through the static GetLevelData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class BaseLevelHelper<L> : ILevelManager
{
    protected GameType gameType;

    /// <summary>
    /// key-section
    /// </summary>
    private static Dictionary<string, BaseLevelList<L>> levelDataDict = new Dictionary<string, BaseLevelList<L>>();

    /// <summary>
    /// Set by playGame before the scene loads or refreshes, and read back through GetLevelData.
    /// </summary>
    private static L levelData;

    public abstract string GetSceneName();

    public BaseLevelHelper(GameType gameType)
    {
        this.gameType = gameType;
    }

    public void playGame(int section, int level)
    {
        InitSectionData(section);
        levelData = GetCurrentLevel();
        // If the game's scene is already active, it is refreshed in place instead of being
        // reloaded.
        if (IsScenceActive())
        {
            RefreshLevelData();
        }
        else
        {
            PelvavikSceneManager.LoadSceneAsync(GetSceneName());
        }
    }

    /// <summary>
    /// 当前游戏赛季数据的key
    /// </summary>
    /// <returns></returns>
    public string SectionName(int section)
    {
        // GameType.FLOW with section 2 gives "FLOW_2", which is the key InitSectionData caches
        // under.
        return gameType + "_" + section;
    }

    /// <summary>
    /// 当前游戏的场景是否是激活状态
    /// </summary>
    /// <returns></returns>
    public bool IsScenceActive()
    {
        return string.Equals(SceneManager.GetActiveScene().name, GetSceneName());
    }

    /// <summary>
    /// 是否刷新当前赛季关卡数据，进入下一小关刷新，进入下一大关或无下一关时不刷新
    /// </summary>
    /// <returns></returns>
    public abstract bool RefreshLevelData();

    /// <summary>
    /// 加载赛季数据
    /// </summary>
    /// <param name="section"></param>
    /// <returns></returns>
    public string LoadSectionData(int section)
    {
        return Pelvavik.GameConfig.GetSectionStr(gameType, section);
    }

    /// <summary>
    /// 初始化赛季数据
    /// </summary>
    protected BaseLevelList<L> InitSectionData(int section)
    {
        BaseLevelList<L> levelList;
        var key = SectionName(section);
        // Loads and parses the JSON only on the first request for a key; later calls reuse the
        // stored list.
        if (!levelDataDict.TryGetValue(key, out levelList))
        {
            var json = LoadSectionData(section);
            levelList = JsonUtility.FromJson<BaseLevelList<L>>(json);
            levelDataDict.Add(key, levelList);
        }
        return levelList;
    }

    /// <summary>
    /// 通过赛季获取赛季关卡数据list
    /// </summary>
    /// <param name="section">赛季ID</param>
    /// <returns></returns>
    public List<L> GetLevelList(int section)
    {
        var levelList = InitSectionData(section);
        return levelList == null ? null : levelList.list;
    }

    /// <summary>
    /// 获取当前赛季关卡数据
    /// </summary>
    /// <returns></returns>
    private L GetCurrentLevel()
    {
        // The position comes from LevelManager.currentSection and currentLevel. A missing list or
        // an index past its end yields default(L).
        var list = GetLevelList(LevelManager.currentSection);
        if (list != null && list.Count > LevelManager.currentLevel)
        {
            return list[LevelManager.currentLevel];
        }
        return default(L);
    }

    /// <summary>
    /// 获取当前关卡信息
    /// </summary>
    /// <returns></returns>
    public static L GetLevelData()
    {
        return levelData;
    }

}
