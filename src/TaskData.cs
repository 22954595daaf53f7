using System;
using System.Collections.Generic;

/// <summary>
/// Mission progress counters, saved as JSON under HPrefs.KEY_TASK_DATA. Daily counters start
/// again each day.
/// </summary>
public class TaskData
{
    public DateTime day;
    public Dictionary<string, int> counts = new Dictionary<string, int>();
    public Dictionary<string, int> dailyCounts = new Dictionary<string, int>();

    private static TaskData sData;

    private static TaskData Data
    {
        get
        {
            if (sData == null)
            {
                sData = HPrefs.GetValue<TaskData>(HPrefs.KEY_TASK_DATA) ?? new TaskData();
            }
            return sData;
        }
    }

    public static void CheckDay()
    {
        if (Data.day != DateTime.Today)
        {
            Data.day = DateTime.Today;
            Data.dailyCounts.Clear();
            HPrefs.SetValue(HPrefs.KEY_TASK_DATA, Data);
        }
    }

    /// <summary>
    /// A counter's value, today's for a daily one; 0 when it was never counted.
    /// </summary>
    public static int GetCount(string key, bool daily)
    {
        CheckDay();
        int count;
        (daily ? Data.dailyCounts : Data.counts).TryGetValue(key, out count);
        return count;
    }

    public static void Add(string key, bool daily)
    {
        CheckDay();
        Dictionary<string, int> dict = daily ? Data.dailyCounts : Data.counts;
        int count;
        dict.TryGetValue(key, out count);
        dict[key] = count + 1;
        HPrefs.SetValue(HPrefs.KEY_TASK_DATA, Data);
    }
}
