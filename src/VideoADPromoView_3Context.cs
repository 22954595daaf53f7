using Pelvavik;
using UnityEngine;

public class VideoADPromoView_3Context : BaseContext
{
    public VideoADPromoView_3Context() : base(UIType.VideoADPromoView_3)
    {
    }

    /// <summary>
    /// LocalData's two gaps, in seconds: since the last rewarded video ended and since this promo last showed.
    /// </summary>
    public static bool NeedShow()
    {
        LocalData data = LocalData.Instance;
        DateTimeManager time = DateTimeManager.Instance;
        return (time.Now - GameData.LastAdForRewardVideo).TotalSeconds >= data.VideoADPromo_LastRewardAdInterval
            && (!PlayerPrefs.HasKey(DateTimeManager.KEY_VideoADPromoLastDate)
                || time.GetTimeSpanFromPrefsToNow(DateTimeManager.KEY_VideoADPromoLastDate).TotalSeconds >= data.VideoADPromo_LastShowInterval);
    }
}
