using Pelvavik;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Missions: the player level and the counters that TaskData keeps, all-time and today's.
/// </summary>
public class MissionView : AnimateView
{
    /// <summary>
    /// The keys TaskDataLevelComplete and TaskDataUnlock count, then those of the daily counters
    /// (TaskDataDailyHint, TaskDataDailyLevelComplete, TaskDataDailyVideo, TaskManager).
    /// </summary>
    private static readonly string[] sCounters = { "level_complete", "unlock_game" };
    private static readonly string[] sDailyCounters = { "hint", "level_complete", "video", "play_minutes" };

    [SerializeField]
    private Text txtLevel;
    [SerializeField]
    private Transform total;
    [SerializeField]
    private Transform today;

    public override void OnEnter(BaseContext context)
    {
        HPrefs.SetValue(HPrefs.KEY_MISSION_CLICKED, true);
        PbAnalytics.LogAppEvent(enFirebase.mission_click, null, null);
        txtLevel.text = string.Format("LV.{0}", GameData.GetPlayerData().Level);
        ShowCounters(total, sCounters, false);
        ShowCounters(today, sDailyCounters, true);
        base.OnEnter(context);
    }

    private static void ShowCounters(Transform list, string[] keys, bool daily)
    {
        foreach (string key in keys)
        {
            Transform row = list.Find(key);
            row.Find("txtName").GetComponent<Text>().text = key;
            row.Find("txtCount").GetComponent<Text>().text = TaskData.GetCount(key, daily).ToString();
        }
    }

    protected override void OnExitAnimateEnd(BaseContext context)
    {
        SetActive(false);
    }

    public void OnBtnCloseClicked()
    {
        UIPopSelf(UIType.MissionView);
    }
}
