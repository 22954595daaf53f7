/*
 * Counts play time with a looping timer started in Start and offers the rate-us dialog once enough
 * single-session play has built up. Each tick updates the stored total play time, the rate-us
 * counter and today's online time, which other dialog checks read through GameData; pausing and
 * resuming the app pauses and resumes the timer.
 */
using System;
using Pelvavik;
using UnityEngine;

public class GamePlayTimeLogic : BaseMonoSingleton<GamePlayTimeLogic>,IDiaplayDialog
{
    private Timer gameTimeTimer;
    private Timer singleGameTimeTimer;

    private static int singleTime = 0;

    public static int SingleTime
    {
	    get { return GamePlayTimeLogic.singleTime; }
	    private set { GamePlayTimeLogic.singleTime = value; }
    }

    private void Start()
    {
	    // Per tick: total play time is saved as one more than its current value,
	    // SingleGamePlayTime grows only while IsRateus is false, and TodayOnlineTime restarts at 0
	    // once GetToTatalDays from TodayOnlineMoment reaches 1.
	    gameTimeTimer = Timer.Register(1, () =>
	    {

		    SingleTime++;
		    
		    HPrefs.SetValue<int>("PUZZLEBOX_GAMEDATA_PLAYTIME", GameData.GamePlayTime + 1);
		    if (!GameData.IsRateus)
		    {
			    GameData.SingleGamePlayTime ++;
		    }

		    if (System.DateTime.Now.GetToTatalDays(GameData.TodayOnlineMoment) >= 1)
		    {
			    GameData.TodayOnlineTime = 0;
			    GameData.TodayOnlineMoment = System.DateTime.Now;
		    }
		    GameData.TodayOnlineTime ++;
		    

	    }, null, true);
    }

    public void ResetSingleGamePlayTime()
    {
	    GameData.SingleGamePlayTime = 0;
    }

    private void PauseSingleGamePlayTime()
    {
	    if(singleGameTimeTimer != null)singleGameTimeTimer.Pause();
    }

    private void OnApplicationPause(bool pause)
    {
        if (gameTimeTimer != null) {
            if (pause) {
                gameTimeTimer.Pause();
            } else {
                gameTimeTimer.Resume();
            }
        }
        
        if (singleGameTimeTimer != null) {
            if (pause) {
                singleGameTimeTimer.Pause();
            } else {
                singleGameTimeTimer.Resume();
            }
        }
    }
    
    private void OnApplicationFocus(bool focus)
    {
        GameData.GetPlayerActiveData().UpdateLastOnlineTime();
    }
    
    private void CancelSingleGamePlayTimer()
    {
        if(singleGameTimeTimer != null)singleGameTimeTimer.Cancel();
    }

    /// <summary>
    /// Once IsRateus is set the tick stops adding to SingleGamePlayTime, so after the reset to 0
    /// the rate-us dialog is not offered again.
    /// </summary>
    public void DoRateUs()
    {
	    CancelSingleGamePlayTimer();
	    GameData.IsRateus = true;
	    GameData.SingleGamePlayTime = 0;
        
        Application.OpenURL(LocalGlobalSetting.RATEUS_URL);
    }

    public bool Show()
    {
        // Checks only play time and scene; the three-day gap is enforced in NeedShow, which
        // DialogLogic calls before Show.
        if (GameData.SingleGamePlayTime >= LocalGlobalSetting.RATEUS_INTERVAL_TIME && PelvavikSceneManager.IsGame())
        {
            ContextManager.Instance.Push(new HavingFunContext());
            return true;
        }

        return false;
    }

    public bool NeedShow()
    {
        bool needShow = true;
        needShow &= GameData.SingleGamePlayTime >= LocalGlobalSetting.RATEUS_INTERVAL_TIME ;
        needShow &= PelvavikSceneManager.IsGame();
        // With no stored date, one is saved and the gap check is skipped; once three days pass and
        // the other checks hold, the date is saved again, so asking restarts the gap.
        if (PlayerPrefs.HasKey("KEY_HavingFunLastDate"))
        {
            bool isIntervalPassed = DateTimeManager.Instance.GetTimeSpanFromPrefsToNow("KEY_HavingFunLastDate").TotalDays >= 3;
            if (isIntervalPassed && needShow)
            {
                DateTimeManager.Instance.SaveTime("KEY_HavingFunLastDate", 0);
            }
            needShow &= isIntervalPassed;
        }
        else
        {
            DateTimeManager.Instance.SaveTime("KEY_HavingFunLastDate",0);
        }
        return needShow;
    }


}
