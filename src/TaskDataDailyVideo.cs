/// <summary>
/// Counts today's watched reward videos.
/// </summary>
public static class TaskDataDailyVideo
{
    public static void update()
    {
        TaskData.Add("video", true);
    }
}
