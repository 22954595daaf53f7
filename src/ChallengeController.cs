/*
 * Runs the daily challenge mode. Init restores today's saved ChallengeLevelData if it was built
 * today, and otherwise builds a new run. A new run picks five of the eight game types at random,
 * expands them to 5, 6, 8 or 10 entries and sorts them by name. LoadLevel hands the current type,
 * section and level to LevelManager, and LevelComplete advances the data, raises the completed UI
 * event and logs analytics. The static Difficulty and GoldCount tables are indexed by position in
 * the run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using ProtoBuf;
using ProtoBuf.Meta;
using Pelvavik;

/// <summary>
/// 挑战模式控制器
/// </summary>
public class ChallengeController : MonoSingleton<ChallengeController>
{
    public static readonly List<GameType> AllType = new List<GameType>{ GameType.PLUMBER, GameType.TANGRAM, GameType.BLENDOKU, GameType.FLOW, GameType.BLOCKS, GameType.ESCAPE, GameType.UNROLLBALL, GameType.SUDOKU };
    /// <summary>
    /// One entry per run position: 0 and 1 are NOVICE, 2 and 3 REGULAR, and so on up to MASTER at 8
    /// and 9. ChallengeLevelData looks up sections by these names.
    /// </summary>
    public static readonly string[] Difficulty = { "NOVICE", "NOVICE", "REGULAR", "REGULAR", "ADVANCED", "ADVANCED", "EXPERT", "EXPERT", "MASTER", "MASTER" };
    /// <summary>
    /// Gold for each run position. The ten entries sum to 115, the value GetGoldCountByProgress
    /// returns for full progress.
    /// </summary>
    public static readonly int[] GoldCount = { 5, 5, 5, 10, 10, 10, 15, 15, 20, 20 };
    /// <summary>
    /// Possible run lengths; InitLevelData picks one uniformly.
    /// </summary>
    private static readonly int[] LevelCount = { 5, 6, 8, 10 };
    private static readonly int SelectTypeCount = 5;

    private ChallengeLevelData challengeData = null;
    public static ChallengeLevelData LevelData => Instance.challengeData;

    protected override void Awake()
    {
        base.Awake();
        Utils.GetOrAddComponent<DontDestroyOnLoad>(gameObject);
    }

    public void Init()
    {
        // InitLevelData saves this date key, so a second Init on the same day restores the saved
        // run instead of rerolling it.
        bool isToday = DateTimeManager.Instance.IsToDay("KEY_ChallengeLevelDataUpDate");
        if(isToday)
        {
            challengeData = HPrefs.GetValue<ChallengeLevelData>("KEY_CHALLENGE_LEVEL_DATA");
        }
        else
        {
            InitLevelData();
        }
    }

    private void InitLevelData()
    {
        challengeData = new ChallengeLevelData()
        {
            index = 0,
            countByToDay = 1,
            gameTypes = new List<GameType>()
        };
        //随机gameType顺序
        List<GameType> allType = new List<GameType>(AllType);
        List<GameType> selectType = new List<GameType>();
        // Each pick is removed from allType, so the five selected types are distinct.
        while(selectType.Count < SelectTypeCount)
        {
            int index = UnityEngine.Random.Range(0, allType.Count);
            selectType.Add(allType[index]);
            allType.RemoveAt(index);
        }
        RandomGameType(selectType, LevelCount[UnityEngine.Random.Range(0, LevelCount.Length)]);
        // Sorting by enum name puts repeated types next to each other and fixes the play order
        // alphabetically, for example BLOCKS before FLOW.
        challengeData.gameTypes.Sort((a, b) => { return string.Compare(a.ToString(), b.ToString()); });
        // Takes index from 0 to -1 so that SetToNextLevel's increment lands on entry 0, picks its
        // section and level, and saves.
        challengeData.index -= 1;
        challengeData.SetToNextLevel();
        DateTimeManager.Instance.SaveTime("KEY_ChallengeLevelDataUpDate");
    }

    /// <summary>
    /// Appends total entries: the whole selection for each full round of five, then total modulo
    /// five distinct random picks.
    /// </summary>
    private void RandomGameType(List<GameType> selectType, int total)
    {
        List<GameType> list = new List<GameType>(selectType);
        if(total < SelectTypeCount)
        {
            // Count is a multiple of five on entry, because earlier rounds add whole selections.
            // With total 8, the first call adds five, recurses with 3, and this loop stops at
            // Count 8.
            while(challengeData.gameTypes.Count % SelectTypeCount < total)
            {
                int index = UnityEngine.Random.Range(0, list.Count);
                challengeData.gameTypes.Add(list[index]);
                list.RemoveAt(index);
            }
        }
        else if(total == SelectTypeCount)
        {
            challengeData.gameTypes.AddRange(list);
        }
        else
        {
            challengeData.gameTypes.AddRange(list);
            total -= SelectTypeCount;
            RandomGameType(selectType, total);
        }
    }

    public void LoadLevel()
    {
        var data = GameConfig.GetSections(GameType.PLUMBER);
        LevelManager.playGameForChallengeMode(challengeData.GetGameType(), challengeData.sectionID, challengeData.levelIndex);
    }

    public void LoadNextLevel()
    {
        LoadLevel();
    }

    public void LevelComplete()
    {
        // Real seconds elapsed since LevelManager.gameStartTime, reported as the time field.
        float fTime = Time.realtimeSinceStartup - LevelManager.gameStartTime;
        TaskDataLevelComplete.update();
        TaskDataDailyLevelComplete.update();
        AdsManager.Instance.loadInterstitial(0);
        AdsManager.Instance.LoadBanner();
        LevelManager.currentlevelCompleteCount++;

        // Advances and saves the run before the completion event is dispatched.
        challengeData.SetToNextLevel();
        Pelvavik.Singleton<HUIEventManager>.Instance.DispatchUIEvent(enUIEventID.UI_Game_Completed, new stUIEventParams() { gameType = GameType.CHALLENGE });

        Dictionary<string, object> eventValues = new Dictionary<string, object>
        {
            {"level",string.Format("{0}", challengeData.index+1)},
            {"section","--" },
            {"from",GameType.CHALLENGE.ToString() },
            {"newlevel",true.ToString() },
            {"state","unlocked " },
            {"time",fTime.ToString()},
        };
        PbAnalytics.LogAppEvent(enFirebase.gameplay_LevelComplete, eventValues);
        AppsFlyer.trackRichEvent(enFirebase.gameplay_LevelComplete.ToString()
            , new Dictionary<string, string>
        {
            {"level", string.Format("{0}", challengeData.index+1)},
            {"section","--" },
            {"from",GameType.CHALLENGE.ToString() },
            {"newlevel",true.ToString() },
            {"state","unlocked " },
            {"time",fTime.ToString()},
        });
    }

    /// <summary>
    /// Sums the gold of the first p positions; for example, p = 4 gives 5+5+5+10 = 25. A p of 10 or
    /// more returns 115, and a p of zero or less returns 0.
    /// </summary>
    public int GetGoldCountByProgress(int p)
    {
        if (p >= ChallengeController.GoldCount.Length) { return 115; }

        int goldCount = 0;
        for (int i = 0; i < p; i++)
        {
            goldCount += ChallengeController.GoldCount[i];
        }
        return goldCount;
    }

}
