using System.Collections.Generic;
using Pelvavik;
using UnityEngine;

public class PromotionsActivityContent : BaseContext
{
    public IAPConfig.DiscountType type;

    public PromotionsActivityContent(IAPConfig.DiscountType type) : base(UIType.PromotionsActivityView)
    {
        this.type = type;
    }

    /// <summary>
    /// Pack offers not made yet, smallest first. DiscountLogic makes one only 2 days or more after
    /// a discount view (PUZZLEBOX_LAST_DISCOUNTVIEW_SHOWTIME), saves each offer's end time under
    /// KEY_DiscountDialog+type and the start under KEY_DiscountDialog: one new offer a day at most.
    /// </summary>
    public static List<IAPConfig.DiscountType> NowPromotion()
    {
        List<IAPConfig.DiscountType> types = new List<IAPConfig.DiscountType>();
        if (!HPrefs.HasKey("PUZZLEBOX_LAST_DISCOUNTVIEW_SHOWTIME")
            || System.DateTime.Now.GetToTatalDays(HPrefs.GetValue<System.DateTime>("PUZZLEBOX_LAST_DISCOUNTVIEW_SHOWTIME")) < 2
            || DateTimeManager.Instance.IsToDay(DateTimeManager.KEY_DiscountDialog))
        {
            return types;
        }
        for (IAPConfig.DiscountType t = IAPConfig.DiscountType.Dialog_240__0_99; t <= IAPConfig.DiscountType.Dialog_3120__9_99; t++)
        {
            if (!PlayerPrefs.HasKey(DateTimeManager.KEY_DiscountDialog + t))
            {
                types.Add(t);
            }
        }
        return types;
    }
}
