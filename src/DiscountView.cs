using Pelvavik;
using UnityEngine.UI;

/// <summary>
/// Limited offer of the discounted 240-coin pack (IAPConfig.ID_240_COIN_DISCOUNT) with its
/// original price.
/// </summary>
public class DiscountView : PurchaseOfferView
{
    public Text txtTitle;
    public Text txtDesc;
    public Text txtPrice;
    public Text txtOriginalPrice;

    public override void OnEnter(BaseContext context)
    {
        IAPConfig.IAPItem item = IAPConfig.GetDiscountItemByID(IAPConfig.ID_240_COIN_DISCOUNT);
        txtTitle.text = item.GetTitle();
        txtDesc.text = item.GetDesc();
        txtPrice.text = IAPConfig.GetLocalizedPrice(item.id);
        txtOriginalPrice.text = IAPConfig.GetLocalizedPrice(item.originalPrice);
        SetActive(true);
        base.OnEnter(context);
    }

    public void OnBtnBuyClicked()
    {
        PbAnalytics.LogAppEvent(enFirebase.POPUP_discount, "click", "buy");
        Buy(IAPConfig.ID_240_COIN_DISCOUNT);
    }

    /// <summary>
    /// Also reached by a purchase, so the close event is logged then too, as PromotionsActivityView
    /// logs it.
    /// </summary>
    public override void OnClose()
    {
        PbAnalytics.LogAppEvent(enFirebase.POPUP_discount, "click", "close");
        UIPopSelf(UIType.DiscountView);
    }
}
