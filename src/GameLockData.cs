/*
 * Tracks which sections of each game are locked and saves that state in HPrefs under two keys, one
 * list for ordinary games and one for video games. updateLockState must run first: it loads the
 * saved lists, adds an entry for each configured game that is not yet saved, and writes both lists
 * back. IsLock, GetCount, UnlockSection and AddCount all read those loaded lists. Ordinary games
 * unlock through explicit calls or through IsLock's progress check. Video-game sections unlock
 * once AddCount reaches the section's UnlockCoins. Each unlock is saved at once through
 * SetLockData.
 */
using System.Collections.Generic;
using Pelvavik;

/// <summary>
/// 解锁类别作用于游戏列表
/// </summary>
public class GameLockData : BaseMonoSingleton<GameLockData> {
    /// <summary>
    /// Both lists are loaded from HPrefs by updateLockState and stay null until then, so the query
    /// methods need that call first.
    /// </summary>
    List<GameLock> _gameLockList;
    List<GameVideoLock> _gameVideoLockList;

    public GameLockData() { }

    /// <summary>
    /// Saved entries win: a game already in a list keeps its stored sections, and only games
    /// missing from it get a freshly built entry.
    /// </summary>
    public void updateLockState() {
        bool isPlayed = false;

        _gameLockList = GetLockData();

        _gameVideoLockList = GetVideoLockData();

        List<ResponseGameInfo> gameList = GameConfig.GetGames();
        foreach(ResponseGameInfo gameInfo in gameList)
        {
            // A game the player has already entered gets no locked sections at all.
            isPlayed = GameData.Instance.mGameEnterLevelData.HasEnterGame(gameInfo.EGameType);
            if(gameUnclock.IsVideoGame(gameInfo.EGameType))
            {
                GameVideoLock lockData = new GameVideoLock();
                lockData._gameType = gameInfo.GameType;
                foreach(ResponseSection section in gameInfo.Sections)
                {
                    // The Contains check guards against repeated section ids, which would
                    // otherwise make Dictionary.Add throw.
                    if(!isPlayed && !lockData.lockSections.Contains(section.Id))
                    {
                        lockData.lockSections.Add(section.Id);
                        lockData.lockSectionsCount.Add(section.Id, 0);
                    }
                }
                if(_gameVideoLockList.Find(s => s._gameType.Equals(gameInfo.GameType)) == null)
                {
                    _gameVideoLockList.Add(lockData);
                    // A newly added video game has its first section opened at once without sound,
                    // and this call also saves both lists.
                    UnlockSection(lockData.GameType,gameInfo.Sections[0].Id,false);
                }
            }
            else
            {
                GameLock lockData = new GameLock();
                lockData._gameType = gameInfo.GameType;
                foreach(ResponseSection section in gameInfo.Sections)
                {
                    // For ordinary games, only sections flagged NeedUnlock start locked.
                    if(section.NeedUnlock && !isPlayed && !lockData.lockSections.Contains(section.Id))
                    {
                        lockData.lockSections.Add(section.Id);
                    }
                }
                if(_gameLockList.Find(s => s._gameType.Equals(gameInfo.GameType)) == null)
                {
                    _gameLockList.Add(lockData);
                }
            }
        }

        SetLockData();
    }

    public void SetLockData()
    {
        HPrefs.SetValue<List<GameLock>>("KEY_GAME_LOCK_DATA", _gameLockList);
        HPrefs.SetValue<List<GameVideoLock>>("KEY_GAME_VIDEO_LOCK_DATA", _gameVideoLockList);
    }

    public List<GameLock> GetLockData()
    {
        List<GameLock> gameLock = HPrefs.GetValue<List<GameLock>>("KEY_GAME_LOCK_DATA");
        if (null == gameLock)
        {
            gameLock = new List<GameLock>();
        }
        return gameLock;
    }

    public List<GameVideoLock> GetVideoLockData()
    {
        List<GameVideoLock> gameLock = HPrefs.GetValue<List<GameVideoLock>>("KEY_GAME_VIDEO_LOCK_DATA");
        if (null == gameLock)
        {
            gameLock = new List<GameVideoLock>();
        }
        return gameLock;
    }

    /// <summary>
    /// 是否被锁定
    /// </summary>
    /// <returns><c>true</c>, if lock was ised, <c>false</c> otherwise.</returns>
    /// <param name="sectionId">Level identifier.</param>
    public bool IsLock(GameType gameType, int sectionId, bool unlockByLogic = false)
    {
        // A game with no saved entry counts as unlocked. For video games the stored membership is
        // returned directly and unlockByLogic is ignored.
        bool isLock = false;
        if(gameUnclock.IsVideoGame(gameType))
        {
            //寻找相应游戏的锁定数据
            foreach (GameVideoLock vgameLock in _gameVideoLockList)
            {
                if (vgameLock.GameType == gameType)
                {
                    return vgameLock.lockSections.Contains(sectionId);
                }
            }
            return false;
        }
        //寻找相应游戏的锁定数据
        foreach(GameLock gameLock in _gameLockList)
        {
            if(gameLock.GameType == gameType)
            {
                isLock |= gameLock.lockSections.Contains(sectionId);
                break;
            }
        }

        // With unlockByLogic, a locked section opens only if it is the first section, before any
        // extended one, whose progress is below its Count in the game LevelManager currently
        // holds. Example: sections 1, 2 and 3 have progress 10/10, 4/10 and 0/10. Asking for 2
        // unlocks it and returns false, while asking for 3 stays locked because 2 is the first
        // unfinished one.
        if(isLock && unlockByLogic) //数据没有被解锁, 但是满足其他条件
        {
            bool finalUnLock = true;
            //只检查当前关卡之前的关卡是否完美通过
            List<ResponseSection> sectionList = GameConfig.GetSections(LevelManager.gameType);
            // If every section before the first extended one is complete, the loop ends without a
            // match and the section stays locked.
            foreach(ResponseSection section in sectionList){
                if(section.IsExtend()) // 达到extend section，就break
                    break;
                if( LevelManager.getProgress(section.Id) < section.Count )
                {
                    if(section.Id == sectionId) // 通过检查的关卡id等于当前的sectionId
                    {
                        finalUnLock = false;
                        // Unlocking here plays the sound, saves the lists, clears the temporary
                        // unlock record for this section and logs an analytics event.
                        UnlockSection(gameType, sectionId, true); // 这里解锁了
                        GameData.GetTempSectionUnlockData().RemoveUnlockGame(sectionId+string.Empty);
                        PbAnalytics.LogAppEvent(enFirebase.unlock_section, new Dictionary<string, object>()
                        {
                            {"from", LevelManager.gameType.ToString()},
                            {"section", section.GetEnName()},
                            {"method", "sectionclear"}
                        });
                    }
                    break;
                }
            }
            isLock = finalUnLock;
        }
        return isLock;
    }

    public int GetCount(GameType gameType, int sectionId)
    {
        // Only video games keep counts. The section must still be locked, because unlocking drops
        // its count entry and the dictionary indexer throws KeyNotFoundException for a missing
        // key.
        if(gameUnclock.IsVideoGame(gameType))
        {
            foreach (GameVideoLock vgameLock in _gameVideoLockList)
            {
                if (vgameLock.GameType == gameType)
                {
                    return vgameLock.lockSectionsCount[sectionId];
                }
            }
        }
        return 0;
    }

    public void UnlockSection(GameType gameType, int sectionId, bool useAudio = true)
    {
        if (useAudio) AudioManager.PlayOneShot(eAudioId.unlock_section);
        // Removing a section that is not locked changes nothing, but both lists are still saved at
        // the end.
        if(gameUnclock.IsVideoGame(gameType))
        {
            //寻找相应游戏的锁定数据
            foreach (GameVideoLock gameLock in _gameVideoLockList)
            {
                if (gameLock.GameType == gameType)
                {
                    if(!gameLock.lockSections.Contains(sectionId))
                    {
                        break;
                    }
                    gameLock.lockSections.Remove(sectionId);
                    gameLock.lockSectionsCount.Remove(sectionId);
                    break;
                }
            }
        }
        else
        {
            //寻找相应游戏的锁定数据
            foreach (GameLock gameLock in _gameLockList)
            {
                if (gameLock.GameType == gameType)
                {
                    gameLock.lockSections.Remove(sectionId);
                    break;
                }
            }
        }
        SetLockData();
    }
    public bool AddCount(GameType gameType, int sectionId)
    {
        // Each call adds one to the section's count and compares it with that section's
        // UnlockCoins. Example: with UnlockCoins 3, three calls return false, false, then true,
        // and on the third the section is unlocked and its count removed. Ordinary games return
        // false with no sound and no save.
        if(gameUnclock.IsVideoGame(gameType))
        {
            AudioManager.PlayOneShot(eAudioId.audio_sokoban_qiu);
            //寻找相应游戏的锁定数据
            foreach (GameVideoLock gameLock in _gameVideoLockList)
            {
                if (gameLock.GameType == gameType)
                {
                    gameLock.lockSectionsCount[sectionId]++;
                    ResponseGameInfo gameInfo = GameConfig.GetGames().Find(s=>s.EGameType == gameType);
                    int lockCount = gameInfo.Sections.Find(s=>s.Id == sectionId).UnlockCoins;
                    if(gameLock.lockSectionsCount[sectionId] >= lockCount)
                    {
                        UnlockSection(gameType,sectionId,true);
                        return true;
                    }
                    SetLockData();
                    return false;
                }
            }
            SetLockData();
            return false;
        }
        return false;
    }
}

/// <summary>
/// Per-game record. The game type is stored as an enum name string and parsed on every read of
/// GameType, so an unknown name makes Enum.Parse throw.
/// </summary>
public class GameLock
{
    // 游戏名
    public string _gameType;
    public GameType GameType { get { return (GameType)System.Enum.Parse(typeof(GameType), _gameType); } }
    // 上锁关卡列表
    public List<int> lockSections;

    public GameLock()
    {
        lockSections = new List<int>();
    }
}
/// <summary>
/// Adds a per-section progress count keyed by section id. updateLockState and UnlockSection keep
/// its keys matching lockSections.
/// </summary>
public class GameVideoLock : GameLock
{
    public Dictionary<int, int> lockSectionsCount;

    public GameVideoLock()
    {
        lockSectionsCount = new Dictionary<int, int> ();
    }
}
