/// <summary>
/// Counts today's hints.
/// </summary>
public static class TaskDataDailyHint
{
    public static void update()
    {
        TaskData.Add("hint", true);
    }
}
