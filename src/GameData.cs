/*
 * Keeps the player's saved progress as a lazily created singleton that is serialized to JSON and
 * stored under one preferences key, alongside many static accessors that read and write their own
 * preference keys directly. Instance loads or creates the object, and Initialize must then be
 * called with server configuration to wire callbacks, grant starting coins, apply level-based
 * unlocks and save. Player value changes, game unlocks, completed levels and last-played changes
 * all lead to Save, which rewrites the whole serialized object. Fields marked JsonIgnore, such as
 * the temporary unlock and level data, stay out of that JSON. Reward parsing, half-price hint
 * timing and the daily video-ad quota also live here and read their limits from server
 * configuration.
 */
using Pelvavik;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class GameData
{
    /// <summary>
    /// Not serialized, so each load starts with a fresh record object; SwapGameData also swaps
    /// entries in it.
    /// </summary>
    [JsonIgnore]
    public GameEnterLevelRecordData mGameEnterLevelData = new GameEnterLevelRecordData();
    /// <summary>
    /// Private but serialized under "player"; the constructor points its level-up callback at
    /// OnLevelUp.
    /// </summary>
    [JsonProperty("player")]
    private PlayerData mPlayerData;
    [JsonIgnore]
    private PlayerActiveData _playerActiveData;
    [JsonProperty("level")]
    public GameLevelData mGameLevelData;
    [JsonProperty("unlocks")]
    public GameUnlockData mGameUnlockData;
    /// <summary>
    /// Created on first access through the VideoGameUnlockData property and not saved with the main
    /// JSON.
    /// </summary>
    [JsonIgnore]
    private VideoGameUnlockData mVideoGameUnlockData;

    /// <summary>
    /// Temporary progress kept beside the saved progress; SwapGameData swaps both so they stay
    /// aligned.
    /// </summary>
    [JsonIgnore]
    public GameLevelData mTempLevelData = new GameLevelData();
    /// <summary>
    /// The two temporary unlock sets use their own storage keys, and Initialize loads them with
    /// ReadUnlockData.
    /// </summary>
    [JsonIgnore]
    public GameUnlockData mTempUnlockData = new GameUnlockData("KEY_GAME_TEMP_UNLOCK_GAME_DATA", true);
    [JsonIgnore]
    public GameUnlockData mTempUnlockSectionData = new GameUnlockData("KEY_GAME_TEMP_UNLOCK_SECTION_DATA", false);

    /// <summary>
    /// Both last-play fields start at UNKNOW; their setters raise the change event only when the
    /// value differs, which triggers a save.
    /// </summary>
    [JsonProperty("lastPlay")]
    public GameType mLastPlay = GameType.UNKNOW;
    [JsonProperty("lastRealPlay")]
    public GameType mLastRealPlay = GameType.UNKNOW;
    /// <summary>
    /// Count of new-player rewards claimed so far; it also serves as the index of the next reward.
    /// </summary>
    [JsonProperty("newPlayerRewardsTimes")]
    public int mNewPlayerRewardsTimes = 0;
    [JsonProperty("lastNewPlayerRewardTime")]
    public DateTime mLastGetNewPlayerRewardTime = default(DateTime);
    [JsonProperty("firstGetNewPlayerRewardTime")]
    public DateTime mFirstGetNewPlayerRewardTime = default(DateTime);
    /// <summary>
    /// End moment of the half-price period; the default value lies in the past, so no period is
    /// active until AddHalfOverTime sets it.
    /// </summary>
    [JsonProperty("halfOffOverTime")]
    public DateTime mHalfOffOverTime = default(DateTime);

    /// <summary>
    /// Held only in memory, so it resets whenever the process restarts.
    /// </summary>
    private static int singleGamePlayTime;

    public static GameEnterLevelRecordData GetGameEnterLevelData()
    {
        return Instance.mGameEnterLevelData;
    }

    /// <summary>
    /// Used by Instance only when no saved JSON exists, giving empty progress, empty unlocks and
    /// the level-up hook.
    /// </summary>
    private GameData()
    {
        mPlayerData = new PlayerData();
        mGameLevelData = new GameLevelData();
        mGameUnlockData = new GameUnlockData(string.Empty, true);

        mPlayerData.OnLevelUp = OnLevelUp;
    }


    /// <summary>
    /// Reads the stored object once per process and falls back to a new instance when nothing is
    /// stored; nothing here writes it back.
    /// </summary>
    [JsonIgnore]
    public PlayerActiveData PlayerActiveData
    {
        get
        {
            if (_playerActiveData == null)
            {
                _playerActiveData = HPrefs.GetValue<PlayerActiveData>("PUZZLEBOX_PLAYER_ACTIVEDATA");
                if (_playerActiveData == null)
                {
                    _playerActiveData = new PlayerActiveData();
                }
            }
            return _playerActiveData;
        }
    }

    [JsonIgnore]
    public VideoGameUnlockData VideoGameUnlockData
    {
        get
        {
            if (mVideoGameUnlockData == null)
            {
                mVideoGameUnlockData = global::VideoGameUnlockData.Create();
            }
            return mVideoGameUnlockData;
        }
    }

    /// <summary>
    /// Lists game types whose feature version code is above LastVersion. With LastVersion 10203
    /// ("1.2.3"), an entry "1.3.0" gives 10300 and is included. Each read also reads LastVersion,
    /// which can update stored version keys.
    /// </summary>
    [JsonIgnore]
    public GameType[] NewGame
    {
        get
        {
            List<LocalData_NewFeaturesVersionAndType> versionAndTypes = LocalData.Instance.versionAndTypes;
            List<GameType> games = new List<GameType>();
            for (int i = 0; i < versionAndTypes.Count; i++)
            {
                if (VersionString2Code(versionAndTypes[i].versionString) > LastVersion)
                {
                    games.Add(versionAndTypes[i].gameType);
                }
            }
            return games.ToArray();
        }
    }

    /// <summary>
    /// On first run both keys are seeded, the stored last version is "-1", and the result is -1, so
    /// every listed game counts as new. When the app version differs from the stored current one,
    /// stored current shifts into last. For example, stored "1.2.0" and app "1.3.0" make last
    /// "1.2.0" and return 10200, and later reads in 1.3.0 keep returning 10200.
    /// </summary>
    [JsonIgnore]
    public int LastVersion
    {
        get
        {
            if (!PlayerPrefs.HasKey("GameData_CurrentVersion"))
            {
                PlayerPrefs.SetString("GameData_CurrentVersion", Application.version);
            }
            string curVer = PlayerPrefs.GetString("GameData_CurrentVersion");
            if (!PlayerPrefs.HasKey("GameData_LastVersion"))
            {
                PlayerPrefs.SetString("GameData_LastVersion", "-1");
            }
            string lastVer = PlayerPrefs.GetString("GameData_LastVersion");
            if (!curVer.Equals(Application.version))
            {
                PlayerPrefs.SetString("GameData_LastVersion", curVer);
                PlayerPrefs.SetString("GameData_CurrentVersion", Application.version);
                return VersionString2Code(curVer);
            }
            else
            {
                return VersionString2Code(lastVer);
            }
        }
    }

    /// <summary>
    /// Weights each dot-separated part by a power of 100 counted from the right: "1.2.3" gives
    /// 1*10000 + 2*100 + 3 = 10203. The scale depends on how many parts there are, so "1.2" gives
    /// 102. A non-numeric part makes int.Parse throw.
    /// </summary>
    private int VersionString2Code(string version)
    {
        if (version.Equals(-1 + ""))
        {
            return -1;
        }

        string[] strs = version.Split('.');
        int result = 0;
        for (int i = 0; i < strs.Length; i++)
        {
            result += int.Parse(strs[i]) * (int)Mathf.Pow(100, strs.Length - i - 1);
        }
        return result;
    }

    [JsonIgnore]
    public static int GamePlayTime
    {
        get { return HPrefs.GetValue<int>("PUZZLEBOX_GAMEDATA_PLAYTIME"); }
        set { HPrefs.SetValue<int>("PUZZLEBOX_GAMEDATA_PLAYTIME", value); }
    }

    [JsonIgnore]
    public static DateTime TodayOnlineMoment
    {
        get { return HPrefs.GetValue<DateTime>("PUZZLEBOX_TODAY_ONLINEMOMENT", default(DateTime)); }
        set { HPrefs.SetValue<DateTime>("PUZZLEBOX_TODAY_ONLINEMOMENT", value); }
    }

    [JsonIgnore]
    public static int TodayOnlineTime
    {
        get { return HPrefs.GetValue<int>("PUZZLEBOX_TODAY_ONLINETIME"); }
        set { HPrefs.SetValue<int>("PUZZLEBOX_TODAY_ONLINETIME", value); }
    }

    /// <summary>
    /// Stored as text from DateTime.ToString and parsed back with Convert.ToDateTime, both in the
    /// current culture. A missing key yields DateTime.MinValue.
    /// </summary>
    public static DateTime LastAdForRewardVideo
    {
        get
        {
            if (HPrefs.HasKey("PUZZLEBOX_LAST_AD_REWARDVIDEO"))
                return Convert.ToDateTime(HPrefs.GetValue<string>("PUZZLEBOX_LAST_AD_REWARDVIDEO"));
            return DateTime.MinValue;
        }
        set { HPrefs.SetValue<string>("PUZZLEBOX_LAST_AD_REWARDVIDEO", value.ToString()); }
    }

    /// <summary>
    /// Any exception while reading the stored value gives a default DateTime instead of
    /// propagating.
    /// </summary>
    [JsonIgnore]
    public static DateTime LastGotReward
    {
        get
        {
            try
            {
                return HPrefs.GetValue<DateTime>("PUZZLEBOX_LAST_GOT_TIMEREWARD");
            }
            catch (Exception)
            {
                return new DateTime();
            }
        }
        set { HPrefs.SetValue<DateTime>("PUZZLEBOX_LAST_GOT_TIMEREWARD", value); }
    }

    public static int SingleGamePlayTime
    {
        get { return singleGamePlayTime; }
        set { singleGamePlayTime = value; }
    }

    public static bool IsRateus
    {
        get { return HPrefs.GetValue<int>("PUZZLEBOX_RATE_US") == 1; }
        set { HPrefs.SetValue<int>("PUZZLEBOX_RATE_US", value ? 1 : 0); }
    }

    public static bool IsRechargeUser
    {
        get { return HPrefs.GetValue<int>("PUZZLEBOX_IS_RECHARGE_USER") == 1; }
        set { HPrefs.SetValue<int>("PUZZLEBOX_IS_RECHARGE_USER", value ? 1 : 0); }
    }

    /// <summary>
    /// Storing a positive amount also marks the player as a recharge user. Storing zero or less
    /// never clears that flag.
    /// </summary>
    public static float RechargeAmount
    {
        get { return HPrefs.GetValue<float>("PUZZLEBOX_RECHARGE_AMOUNT"); }
        set
        {
            HPrefs.SetValue<float>("PUZZLEBOX_RECHARGE_AMOUNT", value);
            if (HPrefs.GetValue<float>("PUZZLEBOX_RECHARGE_AMOUNT") > 0)
            {
                IsRechargeUser = true;
            }
        }
    }
    /// <summary>
    /// Uses the same text storage and MinValue fallback as LastAdForRewardVideo.
    /// </summary>
    public static DateTime LastRechargeTime
    {
        get
        {
            if (HPrefs.HasKey("PUZZLEBOX_LAST_RECHARGE_TIME"))
                return Convert.ToDateTime(HPrefs.GetValue<string>("PUZZLEBOX_LAST_RECHARGE_TIME"));
            return DateTime.MinValue;
        }
        set { HPrefs.SetValue<string>("PUZZLEBOX_LAST_RECHARGE_TIME", value.ToString()); }
    }

    public static bool IsCoinTipUser
    {
        get { return HPrefs.GetValue<int>("PUZZLEBOX_IS_COINTIP_USER") == 1; }
        set { HPrefs.SetValue<int>("PUZZLEBOX_IS_COINTIP_USER", value ? 1 : 0); }
    }

    /// <summary>
    /// Set by Instance to true only when no saved JSON existed; Initialize uses it to grant the
    /// starting coins.
    /// </summary>
    [JsonIgnore]
    public bool NewPlayer;

    /// <summary>
    /// Created on first access. With no stored JSON, a new object is built, flagged as new and
    /// written at once so later launches load it. Otherwise the JSON is deserialized and checked
    /// for suspicious states. Any exception during loading is logged and leaves _instance null, so
    /// the next access tries again.
    /// </summary>
    public static GameData Instance
    {
        get
        {
            if (_instance == null)
            {
                try
                {
                    string gameData = HPrefs.GetValue<string>("PUZZLEBOX_GAMEDATA");
                    if (string.IsNullOrEmpty(gameData))
                    {
                        _instance = new GameData();
                        _instance.NewPlayer = true;
                        gameData = JsonHelper.SerializeObject(_instance);
                        HPrefs.SetValue<string>("PUZZLEBOX_GAMEDATA", gameData);
                    }
                    else
                    {
                        _instance = JsonHelper.DeserializeObject<GameData>(gameData);
                        string reportMsg = string.Empty;
                        // Each check below overwrites reportMsg, so only the last matching reason
                        // is logged and reported.
                        if (_instance == null)
                        {
                            reportMsg = "///GameData reload过程，有可能数据格式不对,升级？" + gameData;
                        }

                        if (_instance.mGameLevelData == null)
                        {
                            reportMsg = "///GameData reload gameLevelData failured 1 " + gameData;
                        }
                        else if (_instance.mPlayerData != null)
                        {
                            // A player with experience or level but no completed levels points to
                            // lost progress data.
                            if (_instance.mPlayerData.Exp > 0 || _instance.mPlayerData.Level > 0)
                            {
                                if (_instance.mGameLevelData != null && _instance.mGameLevelData.GetAllCompletedLevels() <= 0)
                                {
                                    reportMsg = "///GameData reload gameLevelData failured 2 " + gameData;
                                }
                            }
                        }

                        _instance.NewPlayer = false;
                        // Failures while reporting are caught so that they cannot abort the load.
                        try
                        {
                            if (!string.IsNullOrEmpty(reportMsg))
                            {
                                LogUtil.LogError(reportMsg);
                                ReportError.Report(reportMsg);
                            }
                        }
                        catch (Exception e1)
                        {
                            LogUtil.LogError(e1);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.LogError("解析进度缓存数据失败！！！！" + ex);
                }
            }
            return _instance;
        }
    }

    private static GameData _instance;

    /// <summary>
    /// Set by Initialize.
    /// </summary>
    private ServerData mServerData;

    /// <summary>
    /// Raised by SetLevelCompleted, SetLastPlayGame and SetLastRealPlayGame without a null check,
    /// so Initialize must have subscribed its handler before any of them runs.
    /// </summary>
    private event Action<GameData> OnGameDataChangedEvent;

    /// <summary>
    /// Hooks the value-change and unlock callbacks, grants starting coins to a new player, caps the
    /// level, unlocks every game at or below the current level, then loads both temporary unlock
    /// sets. The finally block saves even if a step threw.
    /// </summary>
    public void Initialize(ServerData serverData)
    {
        try
        {
            mServerData = serverData;
            mPlayerData.OnValueChanged += OnPlayerValueChanged;
            mGameUnlockData.OnUnLockGames += OnUnlockNewGame;
            if (NewPlayer)
            {
                mPlayerData.SetDefaultValue(0, 0, serverData.global.initialCoin);
            }
            mPlayerData.SetMaxLevel(serverData.userLevel.GetMaxlevel());

            List<string> unlockGames = serverData.gameUnclock.GetLessEqualLevelGames(mPlayerData.Level);
            foreach (string game in unlockGames)
            {
                mGameUnlockData.DoUnlockGame(game, enUnlockGameType.levelup, false);
            }

            GetTempGameUnlockData().ReadUnlockData();
            GetTempSectionUnlockData().ReadUnlockData();
        }
        catch (Exception ex)
        {
            LogUtil.LogError("GameData Initialize:" + ex);
        }
        finally
        {
            Save();
        }

        // Each call adds another handler, and each handler saves through the singleton.
        _instance.OnGameDataChangedEvent += GameData_OnGameDataChangedEvent;
    }

    /// <summary>
    /// Any player value change rewrites the whole serialized object.
    /// </summary>
    private void OnPlayerValueChanged(PlayerData playerData)
    {
        Save();
    }

    public static PlayerData GetPlayerData()
    {
        return Instance.mPlayerData;
    }

    public static PlayerActiveData GetPlayerActiveData()
    {
        return Instance.PlayerActiveData;
    }

    public static GameLevelData GetGameLevelData()
    {
        return Instance.mGameLevelData;
    }

    public static GameUnlockData GetGameUnLockData()
    {
        return Instance.mGameUnlockData;
    }

    public static GameUnlockData GetTempGameUnlockData()
    {
        return Instance.mTempUnlockData;
    }
    public static GameUnlockData GetTempSectionUnlockData()
    {
        return Instance.mTempUnlockSectionData;
    }

    public static GameLevelData GetTempGameLevelData()
    {
        return Instance.mTempLevelData;
    }

    /// <summary>
    /// Writes the singleton under the same key that Instance reads at startup.
    /// </summary>
    private void Save()
    {
        HPrefs.SetValue("PUZZLEBOX_GAMEDATA", Instance);
    }

    private void GameData_OnGameDataChangedEvent(GameData obj)
    {
        GameData.Instance.Save();
    }

    /// <summary>
    /// Grants the level-up coin reward for the new level, unlocks all games at or below it, and
    /// reports the level to analytics.
    /// </summary>
    private void OnLevelUp(int preLevel, int level)
    {
        int coin = ServerConfig.Instance.ServerData.userLevel.GetLevelUpCoin(level);
        mPlayerData.AddCoin(coin, enCoinChangeType.levelup, false);

        List<string> unlockGames = ServerConfig.Instance.ServerData.gameUnclock.GetLessEqualLevelGames(level);
        mGameUnlockData.DoUnlockGames(unlockGames, enUnlockGameType.levelup);

        Umeng.GA.SetUserLevel(level);
    }

    /// <summary>
    /// Saves first, then drops the game from the temporary unlock set, since it is now permanently
    /// unlocked.
    /// </summary>
    private void OnUnlockNewGame(enUnlockGameType enUnlockGameType, string game)
    {
        LogUtil.LogError("解锁新游戏:" + enUnlockGameType + "  " + game);
        Save();

        if (GameData.Instance.mTempUnlockData.RemoveUnlockGame(game))
        {
            LogUtil.LogError("删除临时解锁游戏:" + game);
        }

        // Because && binds tighter than ||, the unlock is queued when a game scene is active or
        // when the current context is none of the home or unlock screens. Otherwise the UI event
        // is dispatched right away.
        if (PelvavikSceneManager.IsGame()
        || !ContextManager.Instance.IsTargetContext(new HomeContext())
            && !ContextManager.Instance.IsTargetContext(new UnLockGameContext(false))
            && !ContextManager.Instance.IsTargetContext(new UnLockVideoGameContext()))
        {
            UIQueueTempData.AddUnlockGame(game);
        }
        else
        {
            HUIEventManager.Instance.DispatchUIEvent(enUIEventID.Data_UnLockNewGame, new stUIEventParams() { str_gameType = game });
        }

        PbAnalytics.LogAppEvent(enFirebase.unlock_game, new Dictionary<string, object>()
        {
            { "from", game },
            { "method", enUnlockGameType.ToString() }
        });
    }

    /// <summary>
    /// Experience is granted only when the level was newly recorded. The amount comes from the
    /// difficulty of LevelManager's current section, not from the sectionId argument. Errors are
    /// logged and reported. The finally block raises the change event on success, so progress is
    /// saved even if the experience step threw afterwards.
    /// </summary>
    public static bool SetLevelCompleted(GameType gameType, int sectionId, int levelId)
    {
        LogUtil.Log(string.Format("SetLevelCompleted :{0}-{1}-{2}", gameType.ToString(), sectionId, levelId));
        bool setSucc = false;
        try
        {
            setSucc = Instance.mGameLevelData.SetLevelCompleted(gameType, sectionId, levelId);
            if (setSucc)
            {
                Instance.PlayerActiveData.UpdateLevelsHistory();
                int exp = ServerConfig.Instance.ServerData.gameExperience.GetExp(LevelManager.getCurrentSection().difficulty);
                GetPlayerData().AddExp(exp, enXpChangeType.level_complete);
            }
        }
        catch (Exception ex)
        {
            string msg = string.Format("SetLevelCompleted failured:{0}-{1}-{2}-{3}", gameType, sectionId, levelId, ex);
            LogUtil.LogError(msg);
            ReportError.Report(msg);
        }
        finally
        {
            LogUtil.Log(string.Format("SetLevelCompleted :{0}-{1}-{2}-{3}", gameType.ToString(), sectionId, levelId, setSucc));
            if (setSucc)
            {
                Instance.OnGameDataChangedEvent(Instance);
            }
        }
        return setSucc;
    }

    public static int GetCompletedSectionCount(GameType gameType, int sectionId)
    {
        return Instance.mGameLevelData.GetSectionCompletedCount(gameType, sectionId);
    }

    /// <summary>
    /// Counts sections whose completed-level count equals the configured level count, skipping
    /// sections missing from configuration. With 20 configured levels, 20 completed adds 1 and 19
    /// adds 0.
    /// </summary>
    public static int GetAllCompletedSectionCount(GameType gameType)
    {
        List<GameSectionsData> completedDatas = Instance.mGameLevelData.mLevelProgress.FindAll(
            (GameSectionsData s) =>
            {
                return s.eGameType == gameType;
            });
        int count = 0;
        foreach (GameSectionsData sectionsData in completedDatas)
        {
            foreach (GameSectionData section in sectionsData.gameSections)
            {
                if (GameConfig.GetSection(gameType, section.Id) != null)
                {
                    count += section.GetCompletedLevelCount() == GameConfig.GetLevelsCount(gameType, section.Id) ? 1 : 0;
                }
            }
        }
        return count;
    }
    /// <summary>
    /// Sums completed levels across configured sections of one game type; sections absent from
    /// configuration are ignored.
    /// </summary>
    public static int GetAllCompletedLevelsCount(GameType gameType)
    {
        List<GameSectionsData> completedDatas = Instance.mGameLevelData.mLevelProgress.FindAll(
            (GameSectionsData s) =>
            {
                return s.eGameType == gameType;
            });
        int count = 0;
        foreach (GameSectionsData sectionsData in completedDatas)
        {
            foreach (GameSectionData section in sectionsData.gameSections)
            {
                if (GameConfig.GetSection(gameType, section.Id) != null)
                {
                    count += section.GetCompletedLevelCount();
                }
            }
        }
        return count;
    }

    public static int GetAllCompletedLevels()
    {
        return Instance.mGameLevelData.GetAllCompletedLevels();
    }


    /// <summary>
    /// True when this game type has no completed levels, or when either guide manager reports a
    /// forced guide level, whatever the game type.
    /// </summary>
    public static bool IsForceNewbieGuide(GameType gameType)
    {
        return GetAllCompletedLevelsCount(gameType) <= 0 || NumberLinkLevelManager.IsForceGuideLevel() || DotLineLevelManager.IsForceGuideLevel();
    }

    /// <summary>
    /// The change event, and so a save, fires only when the game type actually differs.
    /// </summary>
    public static void SetLastPlayGame(GameType gameType)
    {
        bool changed = GameData.Instance.mLastPlay != gameType;
        Instance.mLastPlay = gameType;
        if (changed)
        {
            Instance.OnGameDataChangedEvent(Instance);
        }
    }

    public static GameType GetLastPlayGame()
    {
        return Instance.mLastPlay;
    }

    public static DateTime GetLastGetNewPlayerRewardsTime()
    {
        return Instance.mLastGetNewPlayerRewardTime;
    }

    public static DateTime GetFirstGetNewPlayerRewardsTime()
    {
        return Instance.mFirstGetNewPlayerRewardTime;
    }

    /// <summary>
    /// Repeating the last recorded time returns early, so duplicate calls do not increase the
    /// count. The first claim sets the first time. A later claim with no first time stored
    /// backfills it as dateTime minus the earlier claim count in days, so 3 earlier claims give
    /// dateTime - 3 days. The method then increments and saves.
    /// </summary>
    public static void SetLastGetNewPlayerRewardsTime(DateTime dateTime)
    {
        if (Instance.mLastGetNewPlayerRewardTime == dateTime)
        {
            return;
        }

        Instance.mLastGetNewPlayerRewardTime = dateTime;
        if (Instance.mNewPlayerRewardsTimes == 0)
        {
            Instance.mFirstGetNewPlayerRewardTime = dateTime;
        }
        else
        {
            if (Instance.mFirstGetNewPlayerRewardTime == default(DateTime))
            {
                Instance.mFirstGetNewPlayerRewardTime = dateTime.AddDays(-GetNewPlayerRewardsTimes());
            }
        }
        Instance.mNewPlayerRewardsTimes++;
        GameData.Instance.Save();
    }

    /// <summary>
    /// Does not save; the reset values are persisted by the next Save.
    /// </summary>
    public static void ResetGetNewPlayerRewardsTimes()
    {
        Instance.mNewPlayerRewardsTimes = 0;
        Instance.mFirstGetNewPlayerRewardTime = DateTime.Now.AddDays(-1.0);
        Instance.mLastGetNewPlayerRewardTime = DateTime.Now.AddDays(-1.0);
    }

    public static int GetNewPlayerRewardsTimes()
    {
        return Instance.mNewPlayerRewardsTimes;
    }

    public static int GetNewPlayerRewardsIndex()
    {
        return GetNewPlayerRewardsTimes();
    }

    /// <summary>
    /// Compares with the local clock, so the default end time always gives false.
    /// </summary>
    public static bool IsInHalfOffTime()
    {
        return (Instance.mHalfOffOverTime - DateTime.Now).TotalSeconds > 0;
    }

    public static DateTime GetHalfOffOverTime()
    {
        return Instance.mHalfOffOverTime;
    }

    /// <summary>
    /// An active period is extended from its current end, and an expired one starts from now. With
    /// 30 minutes left, adding 3600 seconds leaves 90 minutes. Listeners receive both the old and
    /// the new end time.
    /// </summary>
    public static void AddHalfOverTime(double seconds)
    {
        DateTime preDataTime = Instance.mHalfOffOverTime;
        if (IsInHalfOffTime())
        {
            Instance.mHalfOffOverTime = Instance.mHalfOffOverTime.AddSeconds(seconds);
        }
        else
        {
            Instance.mHalfOffOverTime = DateTime.Now.AddSeconds(seconds);
        }
        GameData.Instance.Save();
        HUIEventManager.Instance.DispatchUIEvent(enUIEventID.Data_HalfOverTime_Changed, new stUIEventParams()
        {
            dateTime_param1 = preDataTime,
            dateTime_param2 = GetHalfOffOverTime()
        });
    }

    /// <summary>
    /// Halves the configured cost with Mathf.RoundToInt, which rounds halves to even: a cost of 5
    /// gives 2 and a cost of 7 gives 4.
    /// </summary>
    public static int GetHintCoin()
    {
        int value = ServerConfig.Instance.ServerData.global.hintCost;
        if (IsInHalfOffTime())
        {
            return Mathf.RoundToInt(value * 0.5f);
        }
        return value;
    }

    /// <summary>
    /// Coins are deducted only when the balance covers the cost, so this path never takes the
    /// balance below zero.
    /// </summary>
    public static bool DoCoinHint()
    {
        int value = GetHintCoin();
        if (GameData.GetPlayerData().Coin >= value)
        {
            GameData.GetPlayerData().AddCoin(-value, IsInHalfOffTime() ? enCoinChangeType.hint_half : enCoinChangeType.hint);
            IsCoinTipUser = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// SplitReward splits the string into a type and a count. Coin and xp amounts double when
    /// isDouble is set. halfOff ignores count and adds one or two hours. oneMore adds coins without
    /// doubling. An unknown type or an unparsed string returns false and skips the callback, which
    /// gets the undoubled count.
    /// </summary>
    public static bool DoAddRewardByStr(string str
        , enCoinChangeType enCoinChangeType
        , enXpChangeType enXpChangeType
        , bool needEvent = true
        , float eventDelay = 0
        , Action<string, string, int> successCallback = null
        , bool isDouble = false)
    {
        Regex regex = new Regex("[a-zA-Z]+");
        Match mch = regex.Match(str);
        bool result = false;
        string rewardType = string.Empty;
        int count = -1;
        if (CoreExtension.SplitReward(str, out rewardType, out count))
        {
            switch (rewardType)
            {
                case "coin":
                    GetPlayerData().AddCoin(isDouble ? count * 2 : count, enCoinChangeType, needEvent, eventDelay);
                    result = true;
                    break;
                case "xp":
                    GetPlayerData().AddExp(isDouble ? count * 2 : count, enXpChangeType);
                    result = true;
                    break;
                case "halfOff":
                    AddHalfOverTime(isDouble ? (3600d * 2) : 3600d);
                    result = true;
                    break;
                case "oneMore":
                    GetPlayerData().AddCoin(count, enCoinChangeType, needEvent, eventDelay);
                    result = true;
                    break;
                default:
                    LogUtil.LogError("UnKnown reward type:" + rewardType);
                    result = false;
                    break;
            }
        }
        else
        {
            LogUtil.LogError("UnKnown rewards:" + str);
            result = false;
        }

        if (result
            && successCallback != null)
        {
            successCallback.Invoke(str, rewardType, count);
        }
        return result;
    }

    public static bool HasBoughtNoAd()
    {
        return HPrefs.GetValue<int>("PUZZLEBOX_NO_AD_BOUGHT") != 0;
    }

    /// <summary>
    /// Records the purchase and removes the banner at once.
    /// </summary>
    public static void SetNoAdHasBought()
    {
        HPrefs.SetValue<int>("PUZZLEBOX_NO_AD_BOUGHT", 1);
        AdsManager.Instance.removeBanner();
    }

    public static int GetVideoADDay()
    {
        return HPrefs.GetValue<int>("PUZZLEBOX_VIDEO_AD_DAY");
    }

    public static void SetVideoADDay(int day)
    {
        HPrefs.SetValue<int>("PUZZLEBOX_VIDEO_AD_DAY", day);
    }

    /// <summary>
    /// Uses the number of days from 1970-01-01 to local now. On a new day, counters reset and the
    /// full quota is returned. On the same day, an older stored remaining count is converted into a
    /// watch count (quota 5, old count 3 gives watches 2 and returns 3). Otherwise it returns quota
    /// minus watches, with no lower clamp. A stored day ahead of today returns 0.
    /// </summary>
    public static int GetVideoADCountForToday()
    {
        DateTime startDt = new DateTime(1970, 1, 1);
        TimeSpan ts = DateTime.Now - startDt;
        int day = GetVideoADDay();
        if (ts.Days > day)
        {
            SetVideoADDay(ts.Days);
            SetVideoADWatchCount(0);
            SetVideoADCount(0);
            return ServerConfig.Instance.ServerData.adsettings.videoTimes;
        }
        else if (ts.Days == day)
        {
            int times = ServerConfig.Instance.ServerData.adsettings.videoTimes;
            int oldCount = GetVideoADCount();
            if (oldCount > 0)
            {
                SetVideoADCount(0);
                SetVideoADWatchCount(times - oldCount);
                return oldCount;
            }
            return times - GetVideoADWatchCount();
        }
        return 0;
    }

    /// <summary>
    /// Older remaining-count key, read only so GetVideoADCountForToday can convert it.
    /// </summary>
    [Obsolete]
    public static void SetVideoADCount(int count)
    {
        HPrefs.SetValue<int>("PUZZLEBOX_VIDEO_AD_COUNT", count);
    }

    [Obsolete]
    public static int GetVideoADCount()
    {
        return HPrefs.GetValue<int>("PUZZLEBOX_VIDEO_AD_COUNT", 0);
    }

    public static int DecreaseVideoADCount()
    {
        // The day rollover runs first, then the watch is counted before the remaining quota is
        // read, so the return value already includes this watch.
        GetVideoADCountForToday();
        IncreaseVideoADWatchCount();
        return GetVideoADCountForToday();
    }

    /// <summary>
    /// Each guide level has its own key, made by appending the level number.
    /// </summary>
    public static bool IsNumberGuideLevelDone(int level)
    {
        return HPrefs.GetValue<int>("PUZZLEBOX_NUMBER_GUIDE_LEVEL" + level) != 0;
    }

    public static void SetNumberGuideLevelDone(int level)
    {
        HPrefs.SetValue<int>("PUZZLEBOX_NUMBER_GUIDE_LEVEL" + level, 1);
    }

    public static void SetVideoADWatchCount(int count)
    {
        HPrefs.SetValue<int>("PUZZLEBOX_VIDEO_AD_WATCH_COUNT", count);
    }

    public static int GetVideoADWatchCount()
    {
        return HPrefs.GetValue<int>("PUZZLEBOX_VIDEO_AD_WATCH_COUNT", 0);
    }

    public static void IncreaseVideoADWatchCount()
    {
        int count = GetVideoADWatchCount();
        count++;
        SetVideoADWatchCount(count);
    }

    /// <summary>
    /// Returns -1 when no guide level has been stored for the mode.
    /// </summary>
    public static int GetDotLineGuideLevel(int mode)
    {
        return HPrefs.GetValue<int>("KEY_DOTLINE_GUIDE_LEVEL_MODE" + mode, -1);
    }

    public static void SetDotLineGuideLevel(int mode, int level)
    {
        HPrefs.SetValue<int>("KEY_DOTLINE_GUIDE_LEVEL_MODE" + mode, level);
    }

    public static bool IsDotLineGuideLevelDone(int mode)
    {
        return HPrefs.GetValue<int>("KEY_DOTLINE_GUIDE_LEVEL_DONE" + mode) != 0;
    }

    public static void SetDotLineGuideLevelDone(int mode)
    {
        HPrefs.SetValue<int>("KEY_DOTLINE_GUIDE_LEVEL_DONE" + mode, 1);
    }

    /// <summary>
    /// The key includes the enum name, so each game type is tracked separately.
    /// </summary>
    public static bool IsNewGameShown(GameType gameType)
    {
        return HPrefs.GetValue<int>("PUZZLEBOX_NEW_GAME_SHOWN" + gameType) != 0;
    }

    public static void SetNewGameShown(GameType gameType)
    {
        HPrefs.SetValue<int>("PUZZLEBOX_NEW_GAME_SHOWN" + gameType, 1);
    }

    /// <summary>
    /// Swaps progress in saved, temporary and enter-level data. The last-played game moves only
    /// from g2 to g1, not back, and then the object is saved.
    /// </summary>
    public static void SwapGameData(GameType g1, GameType g2)
    {
        GetGameLevelData().SwapProgress(g1, g2);
        GetTempGameLevelData().SwapProgress(g1, g2);
        GetGameEnterLevelData().SwapEnterLevelLog(g1, g2);
        if (GetLastPlayGame() == g2)
        {
            SetLastPlayGame(g1);
        }
        Instance.Save();
    }

    public static bool IsDelayDialogDisplay()
    {
        return HPrefs.GetValue<int>("KEY_DELAY_DIALOG_DISPLAY") != 0;
    }

    public static void SetDelayDialogDisplay(bool isDelay)
    {
        HPrefs.SetValue<int>("KEY_DELAY_DIALOG_DISPLAY", isDelay ? 1 : 0);
    }

    /// <summary>
    /// The stored flag is inverted, so an unset key counts as needing the red dot.
    /// </summary>
    public static bool IsNeedRedDot(string name)
    {
        return HPrefs.GetValue<int>("KEY_NEED_RED_DOT" + name) == 0;
    }

    public static void SetNeedRedDot(string name, bool isNeed)
    {
        HPrefs.SetValue<int>("KEY_NEED_RED_DOT" + name, isNeed ? 0 : 1);
    }

    /// <summary>
    /// Stored per game type; the getter returns -1 when nothing has been recorded.
    /// </summary>
    public static void SetLastPlaySection(GameType gameType, int sectionId)
    {
        HPrefs.SetValue<int>("KEY_LAST_PLAY_SECTION" + gameType, sectionId);
    }

    public static int GetLastPlaySection(GameType gameType)
    {
        return HPrefs.GetValue<int>("KEY_LAST_PLAY_SECTION" + gameType, -1);
    }

    public static void SetLastPlayLevel(GameType gameType, int level)
    {
        HPrefs.SetValue<int>("KEY_LAST_PLAY_LEVEL" + gameType, level);
    }

    public static int GetLastPlayLevel(GameType gameType)
    {
        return HPrefs.GetValue<int>("KEY_LAST_PLAY_LEVEL" + gameType, -1);
    }

    public static void ResetLastPlayLevel(GameType gameType)
    {
        SetLastPlayLevel(gameType, -1);
    }

    public static GameType GetLastRealPlayGame()
    {
        return Instance.mLastRealPlay;
    }

    /// <summary>
    /// Like SetLastPlayGame, the change event and save fire only when the value differs.
    /// </summary>
    public static void SetLastRealPlayGame(GameType gameType)
    {
        bool changed = GameData.Instance.mLastRealPlay != gameType;
        Instance.mLastRealPlay = gameType;
        if (changed)
        {
            Instance.OnGameDataChangedEvent(Instance);
        }
    }
}
