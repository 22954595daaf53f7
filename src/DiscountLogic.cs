/*
 * Decides whether any of four offers is due (a timed discount, a running promotion, a video-ad
 * promo and a no-ads offer) and shows the first due one in that order. NeedShow ORs the four
 * checks, while Show walks them in sequence and stores a show time for the one it pushes, which
 * spaces later offers out.
 */
using UnityEngine;
using Pelvavik;
using System.Collections.Generic;
using System;

public class DiscountLogic : BaseMonoSingleton<DiscountLogic>,IDiaplayDialog {

    /// <summary>
    /// Holds the value of GamePlayTime at the last discount shown; it lives only on this instance
    /// and starts at 0.
    /// </summary>
    public int lastShowTime;

	public bool NeedShow()
	{
		bool needShow = false;
		// Compound |= evaluates every check, not stopping at the first true one.
		needShow |= NeedShowDiscount();
	    needShow |= PromotionsActivityContent.NowPromotion().Count > 0;
	    needShow |= VideoADPromoView_3Context.NeedShow();
	    needShow |= NoAdsContent.NeedShowView();
	    
	    return needShow;
	}

    /// <summary>
    /// 优惠限定
    ///  1.非购买用户
    /// 	2.拥有限定金币弹出条件
    ///  3.离上次弹出时间大于弹出间隔时间
    ///  4.不是引导关卡
    /// </summary>
    /// <returns></returns>
    private bool NeedShowDiscount()
    {
        // Example: with DISCOUNT_INTERVAL_TIME 900, TodayOnlineTime 1000 and lastShowTime 0, both
        // time checks pass, since 1000 >= 900 and 1000 - 0 > 900.
        return !GameData.IsRechargeUser
               && GameData.IsCoinTipUser
               && GameData.TodayOnlineTime >= LocalGlobalSetting.DISCOUNT_INTERVAL_TIME
               && GameData.TodayOnlineTime - lastShowTime > LocalGlobalSetting.DISCOUNT_INTERVAL_TIME
               && PelvavikSceneManager.IsGame()
               && !LevelManager.isGuideLevel()
               && !IsDateIntervalShow();
    }

    /// <summary>
    /// Returns true, which blocks the discount, only when a show time is stored and GetToTatalDays
    /// from it is under 2.
    /// </summary>
    private bool IsDateIntervalShow()
    {
        if (!HPrefs.HasKey("PUZZLEBOX_LAST_DISCOUNTVIEW_SHOWTIME"))
        {
            return false;
        }
        if (System.DateTime.Now.GetToTatalDays(HPrefs.GetValue<System.DateTime>("PUZZLEBOX_LAST_DISCOUNTVIEW_SHOWTIME",System.DateTime.Now.AddDays(-1))) >= 2)
        {
            return false;
        }
        
        return true;
    }

    public bool Show()
    {
        if (NeedShowDiscount())
        {
            ContextManager.Instance.Push(new DiscountContext());
            lastShowTime = GameData.GamePlayTime;
            HPrefs.SetValue<System.DateTime>("PUZZLEBOX_LAST_DISCOUNTVIEW_SHOWTIME",System.DateTime.Now);
            return true;
        } 
        List<IAPConfig.DiscountType> discounts = PromotionsActivityContent.NowPromotion();
        if (discounts.Count > 0)
        {
            // This reuses the discount show-time key, so a recent discount holds the promotion
            // back.
            if (System.DateTime.Now.GetToTatalDays(HPrefs.GetValue<System.DateTime>("PUZZLEBOX_LAST_DISCOUNTVIEW_SHOWTIME",System.DateTime.Now.AddDays(2))) >= 2)
            {
                DateTimeManager.Instance.SaveTime("KEY_DiscountDialog" + discounts[0],1.5f);
                DateTimeManager.Instance.SaveTime("KEY_DiscountDialog", 0);
                ContextManager.Instance.Push(new PromotionsActivityContent(discounts[0]));
                return true;
            }
        }
	    // Reached only when neither the discount nor a promotion was pushed.
	    if (VideoADPromoView_3Context.NeedShow())
	    {
            ContextManager.Instance.Push(new VideoADPromoView_3Context());
            DateTimeManager.Instance.SaveTime("KEY_VideoADPromoLastDate",0);
            return true;
        }

	    if (NoAdsContent.NeedShowView())
	    {
	        DateTimeManager.Instance.SaveTime("KEY_NoAdDialogLastDate",0);
	        ContextManager.Instance.Push(new NoAdsContent());
	        return true;
	    }
        return false;
    }
}
