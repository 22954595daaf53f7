using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One product in the shop: title, description, price, the hot, best and highlight marks, the
/// original price of a discounted item and the time left of a timed discount. Buy starts the
/// purchase.
/// </summary>
public class ShopItem : BaseShopAnimItem
{
    [SerializeField]
    private Text txtTitle;
    [SerializeField]
    private Text txtDesc;
    [SerializeField]
    private Text txtPrice;
    [SerializeField]
    private Text txtOriginalPrice;
    [SerializeField]
    private GameObject imgHot;
    [SerializeField]
    private GameObject imgBest;
    [SerializeField]
    private GameObject imgHighlight;
    [SerializeField]
    private CountDownMono countDown;

    private string id;

    public void SetItem(IAPConfig.IAPItem item)
    {
        id = item.id;
        txtTitle.text = item.GetTitle();
        txtDesc.text = item.GetDesc();
        txtPrice.text = IAPConfig.GetLocalizedPrice(item.id);
        imgHot.SetActive(IAPConfig.HasTagHot(item.id));
        imgBest.SetActive(IAPConfig.HasTagBest(item.id));
        imgHighlight.SetActive(IAPConfig.ShouldHighlight(item.id));
        txtOriginalPrice.gameObject.SetActive(item.originalPrice > 0);
        txtOriginalPrice.text = IAPConfig.GetLocalizedPrice(item.originalPrice);
        TimeSpan left = IAPManager.DiscountTime(item.discountType);
        countDown.gameObject.SetActive(left > TimeSpan.Zero);
        if (left > TimeSpan.Zero)
        {
            countDown.StartDown(left, null, DateTimeManager.FormatType.HHMMSS);
        }
    }

    public void OnBtnBuyClicked()
    {
        IAPManager.instance.PurchaseButtonClick(id, IAPPage.Shop, iAPFrom);
    }
}
