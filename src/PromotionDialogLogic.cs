/*
 * Shows an in-house ad promotion on the home screen to players who have not bought ad removal
 * while the server's inner-ads switch is on, at most once before GetToTatalDays from the last show
 * reaches 1.
 */
using Pelvavik;
using UnityEngine;

public class PromotionDialogLogic : BaseMonoSingleton<PromotionDialogLogic>, IDiaplayDialog
{

    public bool NeedShow()
    {
        return !GameData.HasBoughtNoAd()
               && MonoSingleton<ServerConfig>.GetInstance().GetServerData().adsettings.IsInnerAdsSwitchOn()
               && PelvavikSceneManager.IsHome()
               && ContextManager.Instance.IsTargetContext(new HomeContext()) 
               && !IsTodayShow();
    }


    public bool Show()
    {
        if (NeedShow())
        {
            // If the promotion is not loaded yet, this call only starts loading and still returns
            // true without storing a show time, so a later call can show it.
            if (!PromotionUtil.instance.IsLoaded())
            {
                PromotionUtil.instance.load();
            }
            else
            {
                HPrefs.SetValue<System.DateTime>("PUZZLEBOX_LAST_PROMOTION_SHOWTIME",System.DateTime.Now);
                PromotionUtil.instance.Show();
            }
            return true;
        }

        return false;
    }
    
    private bool IsTodayShow()
    {
        if (!HPrefs.HasKey("PUZZLEBOX_LAST_PROMOTION_SHOWTIME"))
        {
            return false;
        }
        if (System.DateTime.Now.GetToTatalDays(HPrefs.GetValue<System.DateTime>("PUZZLEBOX_LAST_PROMOTION_SHOWTIME",System.DateTime.Now.AddDays(-1))) >= 1)
        {
            return false;
        }
        
        return true;
    }
}
