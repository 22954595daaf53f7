/*
 * Keeps static, process-wide state for UI waiting to be shown: experience changes, level changes,
 * and a list of game type names waiting for an unlock screen. Only the unlock list is persisted,
 * under one HPrefs key. It is loaded in the static constructor and saved again by AddUnlockGame
 * and the two static getters, while both queues live only in memory.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvavik;
public struct PlayerExpValueChangee
{
    public float BeforeValue;
    public float AfterValue;
    public int CurrentLevel;
    public int OldCoin;

    public override string ToString()
    {
        return string.Format("exp:{0}->{1},currentLevel:{2},OldCoin:{3}", BeforeValue, AfterValue, CurrentLevel, OldCoin);
    }
}
public class UIQueueTempData
{
    public static Queue<PlayerExpValueChangee> PlayerExpQueue = new Queue<PlayerExpValueChangee>();
    public static Queue<PlayerLevelValueChange> PlayerLevelQueue = new Queue<PlayerLevelValueChange>();
    public static List<string> UnlockGame = new List<string>();
    private static readonly string keyUnlockGame = "UnLockGame_Queue";

    static UIQueueTempData()
    {
        // A null result keeps the empty list from the field initializer.
        UnlockGame = HPrefs.GetValue<List<string>>(keyUnlockGame) ?? UnlockGame;
    }

    public static void AddUnlockGame(string gameType)
    {
        if (!UnlockGame.Contains(gameType))
        {
            UnlockGame.Add(gameType);
        }

        // The list is saved even when the name was already present, so a duplicate add still
        // rewrites the stored list.
        HPrefs.SetValue(keyUnlockGame, UnlockGame);
    }

    public static string GetWaitUnlockGame()
    {
        if (HasWaitShowUnlockGame())
        {            
            string gameType = UnlockGame[0];
            UnlockGame.RemoveAt(0);
            HPrefs.SetValue(keyUnlockGame, UnlockGame);
            return (gameType);
        }

        return string.Empty;
    }

    /// <summary>
    /// When valid entries remain, it removes the first occurrence of the matching name and returns
    /// it, or returns null if the name is absent; when none remain, it returns the game type's own
    /// name without touching the list.
    /// </summary>
    public static string GetWaitUnlockGameByGameType(GameType gameType)
    {
        if (HasWaitShowUnlockGame())
        {
            string found = UnlockGame.Find(s => s == gameType.ToString());
            if (!string.IsNullOrEmpty(found))
            {
                UnlockGame.RemoveAt(UnlockGame.FindIndex(s => s == gameType.ToString()));
            }
            HPrefs.SetValue(keyUnlockGame, UnlockGame);
            return found;
        }

        return gameType.ToString();
    }

    /// <summary>
    /// Drops invalid entries from the front only, until the first one has game info. Later invalid
    /// entries stay. Removals here are not saved.
    /// </summary>
    public static bool HasWaitShowUnlockGame()
    {
        while (UnlockGame != null && UnlockGame.Count > 0)
        {
            string gameTypeStr = UnlockGame[0];
            GameType gameType = gameTypeStr.ToGameType();
            if (GameConfig.GetGameInfo(gameType) != null)
            {
                return true;
            }
            UnlockGame.RemoveAt(0);
        }
        return false;
    }

    /// <summary>
    /// Unlike the static getters, this neither removes nor saves, and it returns null when the game
    /// has info but is not queued.
    /// </summary>
    public string GetUnlockGame(GameType gameType)
    {
        string found = UnlockGame.Find(s => s == gameType.ToString());
        if (GameConfig.GetGameInfo(gameType) != null)
        {
            return (found);
        }

        return string.Empty;
    }
}
