/// <summary>
/// Counts today's newly completed levels.
/// </summary>
public static class TaskDataDailyLevelComplete
{
    public static void update()
    {
        TaskData.Add("level_complete", true);
    }
}
