/// <summary>
/// Counts unlocked games.
/// </summary>
public static class TaskDataUnlock
{
    public static void unlockGame(GameType gameType)
    {
        TaskData.Add("unlock_game", false);
    }
}
