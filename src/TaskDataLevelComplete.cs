/// <summary>
/// Counts a newly completed level.
/// </summary>
public static class TaskDataLevelComplete
{
    public static void update()
    {
        TaskData.Add("level_complete", false);
    }
}
