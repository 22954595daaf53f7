using System;

/// <summary>
/// Keeps the mission counters current: daily counters restart at midnight, and minutes spent in a
/// puzzle are counted.
/// </summary>
public class TaskManager : MonoSingleton<TaskManager>
{
    public void startDailyTimer()
    {
        TaskData.CheckDay();
        CancelInvoke("startDailyTimer");
        Invoke("startDailyTimer", (float)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds + 1);
    }

    public void starGameTimeCounter()
    {
        CancelInvoke("OnPlayMinute");
        InvokeRepeating("OnPlayMinute", 60, 60);
    }

    private void OnPlayMinute()
    {
        if (PelvavikSceneManager.IsGame())
        {
            TaskData.Add("play_minutes", true);
        }
    }
}
