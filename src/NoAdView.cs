/*
 * Fills in the title and ad-removal price on entry. Buying goes through the base Buy with the
 * ad-removal product id.
 */
using Pelvavik;
using UnityEngine.UI;

/// <summary>
/// Offer to buy ad removal at its store price.
/// </summary>
public class NoAdView : PurchaseOfferView
{
    public Text txtTitle;
    public Text txtPrice;

    public override void OnEnter(BaseContext context)
    {
        txtTitle.text = MultiUtils.GetString("str_RemoveAds");
        txtPrice.text = IAPConfig.GetLocalizedPrice(IAPConfig.ID_REMOVE_AD);
        SetActive(true);
        base.OnEnter(context);
    }

    public void OnBtnBuyClicked()
    {
        Buy(IAPConfig.ID_REMOVE_AD);
    }

    /// <summary>
    /// Pops this view's own type from the stack.
    /// </summary>
    public override void OnClose()
    {
        UIPopSelf(UIType.NoAdsView);
    }
}
