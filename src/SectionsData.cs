/*
 * Holds the player's level progress and unlock state as JSON-serializable objects stored through
 * HPrefs. GameLevelData groups progress by game type into GameSectionsData, each holding
 * GameSectionData records that keep only the highest completed level id per section, migrated from
 * a legacy list of ids when needed. VideoGameUnlockData counts video unlocks per game type,
 * GameUnlockData keeps a list of unlocked names under its own prefs key, and
 * GameEnterLevelRecordData keeps the highest entered level id per section. The unlock and
 * enter-level classes write to HPrefs right after changing state, while GameLevelData changes
 * memory only.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Pelvavik;
using UnityEngine;
// this class save data to json - event it is struct -- be carefull
/*
LevelData :
{
	"sections": [
		{
			"eGameType": "eLight",
			"gameSections": [
				{
					"Id": 0,
					"l": 7
				}
			]
		}
	]
}
*/
public class GameSectionData : baseStringData
{
    public int Id;
    /// <summary>
    /// Still read so Init can migrate it; the constructor also seeds it with the first completed
    /// id.
    /// </summary>
    [JsonProperty("Levels")]
    private List<int> Levels; // old data -used to make new data
    /// <summary>
    /// -1 means nothing is completed yet; this field is stored under the short key "l" shown in the
    /// sample above.
    /// </summary>
    [JsonProperty("l")]
    private int LastCompletedLevelId = -1; // max complete level id
    /// <summary>
    /// It is not serialized, so it only holds ids raised since this object was created or loaded.
    /// </summary>
    [JsonIgnore]
    private List<int> PreviewLevels = new List<int>(); // this data only apply to preview wether or not have it
    public GameSectionData() { }
    /// <summary>
    /// Runs Init at once, so a section built with one level id starts with that id as its last
    /// completed level and in PreviewLevels.
    /// </summary>
    public GameSectionData(int sectionId, List<int> levels)
    {
        Id = sectionId;
        Levels = levels;
        Init();
    }
    /// <summary>
    /// Returns the largest id in Levels, or -1 for a null or empty list; for example, [2, 5, 3]
    /// gives 5.
    /// </summary>
    int GetLastCompletedLevelIdFromOldData()
    {
        int ret = -1;
        if (null != Levels && Levels.Count > 0)
        {
            foreach (int id in Levels)
            {
                if (id > ret)
                {
                    ret = id;
                }
            }
        }
        return ret;
    }
    public int GetLastCompletedLevelId()
    {
        return LastCompletedLevelId;
    }
    /// <summary>
    /// Only ever raises the stored id and returns false for an equal or lower one; for example,
    /// stored 4 with id 4 returns false and changes nothing.
    /// </summary>
    public bool SetLastCompletedLevelId(int id)
    {
        bool isHigher = LastCompletedLevelId < id;
        if (isHigher)
        {
            LastCompletedLevelId = id;
        }

        // Each raise adds the new id to PreviewLevels once, so its size counts raises, not levels.
        if (isHigher && !PreviewLevels.Contains(id))
        {
            PreviewLevels.Add(id);
        }
        return isHigher;
    }
    /// <summary>
    /// Counts ids 0 through the last completed one: a last id of 7 gives 8, and -1 gives 0.
    /// </summary>
    public int GetCompletedLevelCount()
    {
        return LastCompletedLevelId + 1;
    }

    /// <summary>
    /// Migrates legacy data only while no new-style id is set. Going through
    /// SetLastCompletedLevelId also records the id in PreviewLevels, and an empty Levels list
    /// leaves the value at -1.
    /// </summary>
    protected override void Init()
    {
        if (LastCompletedLevelId == -1)
        {
            int _id = GetLastCompletedLevelIdFromOldData();
            if (_id != -1)
            {
                SetLastCompletedLevelId(_id);
                LogUtil.LogError("set SetLastCompletedLevelId:" + _id);
            }
        }
    }
    
    public int GetPreviewLevelsCount()
    {
        return PreviewLevels.Count;
    }
}
public class GameSectionsData //each existing game type have own GameSectionsData base on game types
{
    public GameType eGameType;
    public List<GameSectionData> gameSections = new List<GameSectionData>();
    public GameSectionsData(GameType gameType)
    {
        eGameType = gameType;
    }
    /// <summary>
    /// Returns the first section with the id, or null.
    /// </summary>
    public GameSectionData GetSectionData(int sectionId)
    {
        return gameSections.Find((GameSectionData s) => s.Id == sectionId);
    }
}
public class GameLevelData
{
    /// <summary>
    /// Serialized under "sections" as in the sample layout; lookups use the first entry for a game
    /// type.
    /// </summary>
    [JsonProperty("sections")]
    public List<GameSectionsData> mLevelProgress = new List<GameSectionsData>();
    public GameLevelData() { }

    #region GetData
    public GameSectionsData GetSectionsData(GameType gameType)
    {
        return mLevelProgress.Find((GameSectionsData s) => s.eGameType == gameType);
    }

    /// <summary>
    /// Returns null when either the game type or the section is missing.
    /// </summary>
    public GameSectionData GetSectionData(GameType gameType, int sectionId)
    {
        GameSectionsData sectionsData = GetSectionsData(gameType);
        if (null == sectionsData)
        {
            return null;
        }
        return sectionsData.GetSectionData(sectionId);
    }
    #endregion
    
    /// <summary>
    /// Creates the game-type and section containers on demand. It returns true for a new section or
    /// a higher level id, and false when levelId does not exceed the stored one.
    /// </summary>
    public bool SetLevelCompleted(GameType gameType, int sectionId, int levelId)
    {
        GameSectionsData gameTypeSectionsData = GetSectionsData(gameType);
        if (null == gameTypeSectionsData)
        {
            gameTypeSectionsData = new GameSectionsData(gameType);
            mLevelProgress.Add(gameTypeSectionsData);
        }
        GameSectionData sectionData = gameTypeSectionsData.gameSections.Find((GameSectionData s) => s.Id == sectionId);
        if (null == sectionData)
        {
            // A brand-new section reports true even when levelId is -1, which Init leaves unset.
            gameTypeSectionsData.gameSections.Add(new GameSectionData(sectionId, new List<int>() { levelId }));
            return true;
        }
        else
        {
            return sectionData.SetLastCompletedLevelId(levelId);
        }
    }
    public int GetSectionCompletedCount(GameType gameType, int sectionId)
    {
        GameSectionsData gameTypeSectionsData = GetSectionsData(gameType);
        if (null == gameTypeSectionsData)
        {
            return 0;
        }
        GameSectionData sectionData = gameTypeSectionsData.GetSectionData(sectionId);
        return null == sectionData ? 0 : sectionData.GetCompletedLevelCount();
    }
    /// <summary>
    /// Sums over every game type, skips null or empty section lists, and leaves out sections that
    /// GameConfig.IsValidSectionId rejects.
    /// </summary>
    public int GetAllCompletedLevels()
    {
        int ret = 0;
        foreach (GameSectionsData gameTypeSections in mLevelProgress)
        {
            if (null == gameTypeSections.gameSections ||
                gameTypeSections.gameSections.Count <= 0)
            {
                continue;
            }
            foreach (GameSectionData sectionData in gameTypeSections.gameSections)
            {
                if (GameConfig.IsValidSectionId(gameTypeSections.eGameType, sectionData.Id))
                {
                    ret += sectionData.GetCompletedLevelCount();
                }
            }
        }
        return ret;
    }
    public int GetAllCompletedLevelsCount(GameType gameType)
    {
        // FindAll is used, so all entries for the same game type are summed; sections for which
        // GameConfig.GetSection returns null are left out.
        List<GameSectionsData> sectionsDatas = mLevelProgress.FindAll((GameSectionsData s) => s.eGameType == gameType);
        int ret = 0;

        foreach(GameSectionsData data in sectionsDatas)
        {
            foreach(GameSectionData d in data.gameSections)
            {
                ResponseSection sectionData = GameConfig.GetSection(gameType, d.Id);
                if (sectionData != null)
                {
                    ret += d.GetCompletedLevelCount();
                }
            }
        }
        return ret;
    }

    public int GetAllPreviewCompletedLevelsCount(GameType gameType)
    {
        // Uses the same filtering as GetAllCompletedLevelsCount but sums PreviewLevels sizes,
        // meaning raises made since load.
        List<GameSectionsData> sectionsDatas = mLevelProgress.FindAll((GameSectionsData s) => s.eGameType == gameType);
        int ret = 0;

        foreach (GameSectionsData data in sectionsDatas)
        {
            foreach (GameSectionData d in data.gameSections)
            {
                ResponseSection sectionData = GameConfig.GetSection(gameType, d.Id);
                if (sectionData != null)
                {
                    ret += d.GetPreviewLevelsCount();
                }
            }
        }
        return ret;
    }
    
    /// <summary>
    /// Removes only the first progress entry for the game type, and logs and returns false when
    /// none exists.
    /// </summary>
    public bool Clear(GameType gameType)
    {
        GameSectionsData section = GetSectionsData(gameType);
        if (section != null)
        {
            return mLevelProgress.Remove(section);
        }
        else
        {
            LogUtil.LogError("find temp section failured " + gameType);
        }
        return false;
    }

    /// <summary>
    /// Swaps by relabelling each entry's eGameType instead of moving data; if only one exists, it
    /// simply takes the other type.
    /// </summary>
    public void SwapProgress(GameType g1, GameType g2)
    {
        GameSectionsData gameData_1 = mLevelProgress.Find((GameSectionsData s) => s.eGameType == g1);
        GameSectionsData gameData_2 = mLevelProgress.Find((GameSectionsData s) => s.eGameType == g2);

        if (gameData_1 != null)
        {
            gameData_1.eGameType = g2;
        }
        if (gameData_2 != null)
        {
            gameData_2.eGameType = g1;
        }
    }
}

#region Extra_Unlock_Game_Data
public class VideoGameUnlockData
{
    [JsonIgnore]
    const string SaveKey = "VideoGameUnlockData_KEY";
    /// <summary>
    /// Video-unlock count per game type.
    /// </summary>
    [JsonProperty("unlockVideoGames")]
    Dictionary<GameType, int> unlockVideoGames = new Dictionary<GameType, int>();
    [JsonProperty("unlockVideoSections")]
    Dictionary<GameType, string> unlockVideoGameSections = new Dictionary<GameType, string>();

    /// <summary>
    /// Loads the saved instance or makes a new one, then replaces any null dictionary so later
    /// lookups do not hit null.
    /// </summary>
    public static VideoGameUnlockData Create()
    {
        VideoGameUnlockData data = HPrefs.GetValue<VideoGameUnlockData>(SaveKey);
        if(data == null)
        {
            data = new VideoGameUnlockData();
        }
        if(data.unlockVideoGames == null)
        {
            data.unlockVideoGames = new Dictionary<GameType, int>();
        }
        if(data.unlockVideoGameSections == null)
        {
            data.unlockVideoGameSections = new Dictionary<GameType, string>();
        }
        return data;
    }

    /// <summary>
    /// A missing key is added with 0 and saved only for games listed in
    /// LocalData.Instance.OnlyVideoUnlockGames; other games log an error and return 0 without
    /// adding a key.
    /// </summary>
    public int GetCountByGameType(GameType gameType)
    {
        if(!unlockVideoGames.ContainsKey(gameType))
        {
            if (LocalData.Instance.OnlyVideoUnlockGames.Find((LocalData_OnlyVideoUnlockGame s) => s.gameType == gameType) != null)
            {
                unlockVideoGames.Add(gameType, 0);
                Save();
                return 0;
            }
            else
            {
                LogUtil.LogError("在LocalData没有配置这个游戏可以视频解锁");
                return 0;
            }
        }
        return unlockVideoGames[gameType];
    }

    /// <summary>
    /// The first call for a configured game stores 1, and later calls increment and save;
    /// unconfigured games are logged and left out.
    /// </summary>
    public void AddCountTo(GameType gameType)
    {
        if (!unlockVideoGames.ContainsKey(gameType))
        {
            if (LocalData.Instance.OnlyVideoUnlockGames.Find((LocalData_OnlyVideoUnlockGame s) => s.gameType == gameType) != null)
            {
                unlockVideoGames.Add(gameType, 1);
                Save();
                return;
            }
            else
            {
                LogUtil.LogError("在LocalData没有配置这个游戏可以视频解锁");
                return;
            }
        }
        unlockVideoGames[gameType]++;
        Save();
    }

    void Save()
    {
        HPrefs.SetValue(SaveKey, this);
    }
}

/// <summary>
/// Keeps unlocked names in insertion order. pref_key decides where they persist, and IsGame decides
/// whether unlocks also go to TaskDataUnlock.
/// </summary>
public class GameUnlockData
{
    [JsonProperty("unlocks")]
    List<string> unlockGames = new List<string>();
    
    /// <summary>
    /// An empty key turns off persistence, so WriteUnlockData and ReadUnlockData then do nothing.
    /// </summary>
    private string pref_key = string.Empty;
    private bool IsGame = true; // if false: means pack
    [JsonIgnore]
    public System.Action<enUnlockGameType, string> OnUnLockGames;

    public GameUnlockData(string pref_key = "", bool isGame = true)
    {
        this.pref_key = pref_key;
        IsGame = isGame;
    }

    /// <summary>
    /// Ignores names already present. The callback fires only on a real addition with needCallback
    /// set, and nothing is written to prefs here.
    /// </summary>
    private bool Add(string game, enUnlockGameType _enUnlockGameType, bool needCallback = false)
    {
        if (!unlockGames.Contains(game))
        {
            unlockGames.Add(game);
            if (IsGame)
            {
                // all is game add to task data
                TaskDataUnlock.unlockGame(game.ToGameType());
            }
            if (needCallback && OnUnLockGames != null)
            {
                OnUnLockGames(_enUnlockGameType, game);
            }
            return true;
        }
        return false;
    }

    public bool IsUnlock(string game)
    {
        return unlockGames.Contains(game);
    }

    /// <summary>
    /// Persists only when a name was actually added.
    /// </summary>
    public bool DoUnlockGame(string game, enUnlockGameType _enUnlockGameType, bool needCallback = true)
    {
        if (!IsUnlock(game))
        {
            bool ret = Add(game, _enUnlockGameType, needCallback);
            if (ret)
            {
                WriteUnlockData();
            }
            return ret;
        }
        return false;
    }

    /// <summary>
    /// Adds each missing name with callbacks on and writes once at the end, even if nothing
    /// changed.
    /// </summary>
    public void DoUnlockGames(List<string> needUnlockGames, enUnlockGameType _enUnlockGameType)
    {
        foreach (string s in needUnlockGames)
        {
            if (!IsUnlock(s))
            {
                Add(s, _enUnlockGameType, true);
            }
        }
        WriteUnlockData();
    }

    /// <summary>
    /// Writes back only when the name was present.
    /// </summary>
    public bool RemoveUnlockGame(string name)
    {
        if (IsUnlock(name))
        {
            bool ret = unlockGames.Remove(name);
            WriteUnlockData();
            return ret;
        }
        return false;
    }

    public void WriteUnlockData()
    {
        if (pref_key != string.Empty)
        {
            HPrefs.SetValue<List<string>>(pref_key, unlockGames);
        }
    }

    /// <summary>
    /// Appends saved names to what is already in memory instead of replacing the list; a missing or
    /// empty saved list changes nothing.
    /// </summary>
    public void ReadUnlockData()
    {
        if (pref_key != string.Empty)
        {
            List<string> savedGames = HPrefs.GetValue<List<string>>(pref_key);
            if (null != savedGames && savedGames.Count > 0)
            {
                unlockGames.AddRange(savedGames);
            }
        }
    }
    
}
#endregion

public class GameEnterLevelRecordData
{
    private const string PREFS_KEY = "GameEnterLevelData";

    /// <summary>
    /// Per game type, one record per section holding the highest level id passed to AddEnterLevel.
    /// </summary>
    private Dictionary<GameType, List<EnterLevelRecord>> enterLevels = null;

    /// <summary>
    /// Loads saved records, or starts empty and saves that empty map immediately.
    /// </summary>
    public GameEnterLevelRecordData()
    {
        enterLevels = HPrefs.GetValue<Dictionary<GameType, List<EnterLevelRecord>>>(PREFS_KEY);
        if (null == enterLevels)
        {
            enterLevels = new Dictionary<GameType, List<EnterLevelRecord>>();
            Save();
        }
    }

    /// <summary>
    /// Stores the map as a JSON string under PREFS_KEY.
    /// </summary>
    void Save()
    {
        HPrefs.SetValue<string>(PREFS_KEY, JsonHelper.SerializeObject(enterLevels));
    }

    /// <summary>
    /// Returns true and saves when a section is first recorded or its stored id rises. For example,
    /// stored 3 with levelId 5 stores 5, while levelId 2 returns false.
    /// </summary>
    public bool AddEnterLevel(GameType gameType, int sectionId, int levelId)
    {
        if (null == enterLevels)
        {
            enterLevels = new Dictionary<GameType, List<EnterLevelRecord>>();
        }

        List<EnterLevelRecord> enterLevelRecord = enterLevels.TryGetInstance(gameType);
        if (null == enterLevelRecord)
        {
            enterLevelRecord = new List<EnterLevelRecord>();
            enterLevels.TryAdd(gameType, enterLevelRecord);
        }

        EnterLevelRecord sectionRecord = enterLevelRecord.Find(s => s.sectionId == sectionId);
        if (null == sectionRecord)
        {
            enterLevelRecord.Add(new EnterLevelRecord() { sectionId = sectionId, levelCount = levelId });
            Save();
            return true;
        }
        else if (sectionRecord.levelCount < levelId)
        {
            sectionRecord.levelCount = levelId;
            Save();
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// True when the section's record holds an id no greater than levelId; for example, stored 5
    /// gives true for 5 or 7 and false for 4.
    /// </summary>
    public bool IsFirstEnterLevel(GameType gameType, int sectionId, int levelId)
    {
        List<EnterLevelRecord> enterLevelRecord = enterLevels.TryGetInstance(gameType);

        EnterLevelRecord levelRecord = enterLevelRecord.Find(s => s.sectionId == sectionId && s.levelCount <= levelId);
        return null != levelRecord;
    }

    public void SwapEnterLevelLog(GameType g1, GameType g2)
    {
        List<EnterLevelRecord> game1Data = enterLevels.TryGet(g1);
        List<EnterLevelRecord> game2Data = enterLevels.TryGet(g2);
        
        // When only one side has data, it moves to the other and its own side gets an empty list.
        // When neither game type has data, no key is added.
        if(game1Data != null)
        {
            if(game2Data == null)
            {
                game2Data = new List<EnterLevelRecord>();
            }
            enterLevels[g1] = game2Data;
        }
        // Runs after the first block, which may have just turned game2Data into an empty list.
        if(game2Data != null)
        {
            if(game1Data == null)
            {
                game1Data = new List<EnterLevelRecord>();
                enterLevels[g1] = game2Data;
            }
            enterLevels[g2] = game1Data;
        }
        // Saves even when neither game type had data.
        Save();
    }

    /// <summary>
    /// Checks only that a list exists for the type, even an empty one, so after a one-sided swap
    /// both types report true.
    /// </summary>
    public bool HasEnterGame(GameType gameType)
    {
        return null != enterLevels.TryGet(gameType, null);
    }

    public class EnterLevelRecord
    {
        public int sectionId;
        public int levelCount;
    }
}
