/*
 * Shows a timed discount popup for one of four coin packs. OnEnter takes the pack type from a
 * PromotionsActivityContent, fills in price, coin count, coin icon and bonus percent, and starts a
 * countdown toward a stored deadline. While enabled the view listens for purchase success. A
 * successful purchase, the end of the countdown or the close button each pop the view through
 * OnClose. The buy button maps the same pack type to a store product name and hands it to
 * IAPManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Pelvavik;
using UnityEngine.Purchasing;


public class PromotionsActivityView : AnimateView
{
    public Sprite[] coinSprites;
    public CountDownMono countDown;

    [Header("打折面板")]
    public GameObject m_PromotionPanel;
    public Text m_price;
    public Text m_coin;
    public Image m_coinImage;
    public Text m_PromotionNumber;
    /// <summary>
    /// Set by a cast in OnEnter and null if another context type is passed; SetContentUI and the
    /// buy button both read its type.
    /// </summary>
    private PromotionsActivityContent context;
    /// <summary>
    /// Remembers the panel shown last so SetContentUI can hide it before showing another.
    /// </summary>
    GameObject m_lastPanel;

    private void OnEnable()
    {
        // Paired with OnDisable so the purchase handler stays attached only while the view is
        // enabled.
        IAPManager.instance.RegisterPurchaseEvent(OnPurchaseSuccess);
    }

    private void OnDisable()
    {
        // Checks for a missing manager instance before unregistering.
        if (IAPManager.instance != null)
        {
            IAPManager.instance.UnRegisterPurchaseEvent(OnPurchaseSuccess);
        }
    }

    public override void OnEnter(BaseContext context)
    {
        this.context = context as PromotionsActivityContent;
        base.OnEnter(context);
        // Runs after base.OnEnter and reads the context stored above.
        SetContentUI();
        SetActive(true);
        AppsFlyer.trackRichEvent("Dialog_PromotionsActivity", new Dictionary<string, string>
        {
            {"opportunity", "Display" }
        });
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    protected override void OnExitAnimateEnd(BaseContext context)
    {
        SetActive(false);
        base.OnExitAnimateEnd(context);
    }

    void SetContentUI()
    {
        if (m_lastPanel)
            m_lastPanel.SetActive(false);

        // An unmatched type leaves every panel hidden and starts no countdown.
        switch (context.type)
        {
            case IAPConfig.DiscountType.Dialog_240__0_99:
                SetPromotionPanel(0.99f, 240, 5, IAPConfig.DiscountType.Dialog_240__0_99);
                break;
            case IAPConfig.DiscountType.Dialog_660__2_99:
                SetPromotionPanel(2.99f, 660, 6, IAPConfig.DiscountType.Dialog_660__2_99);
                break;
            case IAPConfig.DiscountType.Dialog_1440__4_99:
                SetPromotionPanel(4.99f, 1440, 5, IAPConfig.DiscountType.Dialog_1440__4_99);
                break;
            case IAPConfig.DiscountType.Dialog_3120__9_99:
                SetPromotionPanel(9.99f, 3120, 5, IAPConfig.DiscountType.Dialog_3120__9_99);
                break;

        }
    }
    void SetPromotionPanel(float price, int coin, float promotionNumber, IAPConfig.DiscountType discountType)
    {
        m_PromotionPanel.SetActive(true);
        m_lastPanel = m_PromotionPanel;
        m_price.text = IAPConfig.GetLocalizedPrice(price);
        m_coin.text = "" + coin;
        m_coinImage.sprite = GetSpriteByCoin(coin);
        m_coinImage.SetNativeSize();
        // A promotionNumber of 5 gives "50%\nfree", and 6 gives "60%\nfree".
        m_PromotionNumber.text = (promotionNumber * 10) + "%\nfree";
        // Counts down from now to the deadline stored under "KEY_DiscountDialog" plus the enum
        // name, for example "KEY_DiscountDialogDialog_240__0_99"; when it ends, OnCountDownEnd
        // closes the popup.
        countDown.StartDown(DateTimeManager.Instance.GetTimeSpanFromNowToPrefs("KEY_DiscountDialog" + discountType), OnCountDownEnd, DateTimeManager.FormatType.MMSS);
    }

    private void OnCountDownEnd()
    {
        OnClose();
    }

    /// <summary>
    /// The thresholds pick one of five sprites: 240 gives index 0, 660 index 1, 1440 index 2 and
    /// 3120 index 3, so index 4 is reached only at 3500 coins or more.
    /// </summary>
    Sprite GetSpriteByCoin(float coin)
    {
        if (coin < 300)
        {
            return coinSprites[0];
        }
        else if (coin < 800)
        {
            return coinSprites[1];
        }
        else if (coin < 1500)
        {
            return coinSprites[2];
        }
        else if (coin < 3500)
        {
            return coinSprites[3];
        }
        else
        {
            return coinSprites[4];
        }
    }

    public void OnBtnBuyItNowClicked()
    {
        PbAnalytics.LogAppEvent(enFirebase.POPUP_discount, "click", "buy");
        AppsFlyer.trackRichEvent("Dialog_PromotionsActivity",new Dictionary<string, string>{{"opportunity","OnClickBuy"}});
        // Stays empty for an unmatched type, and the check below then skips the purchase.
        string shopName = string.Empty;
        switch (context.type)
        {
            case IAPConfig.DiscountType.Dialog_240__0_99:
                shopName = "240_coins_sale_0_99";
                break;
            case IAPConfig.DiscountType.Dialog_660__2_99:
                shopName = "660_coins_sale_2_99";
                break;
            case IAPConfig.DiscountType.Dialog_1440__4_99:
                shopName = "1440_coins_sale_4_99";
                break;
            case IAPConfig.DiscountType.Dialog_3120__9_99:
                shopName = "3120_coins_sale_9_99";
                break;
        }

        if (string.IsNullOrEmpty(shopName)) return;

        // Success comes back through OnPurchaseSuccess, which OnEnable registers.
        IAPManager.instance.PurchaseButtonClick(shopName, IAPPage.Promotion, IAPFrom.promotion);
    }

    /// <summary>
    /// The product is not inspected, so any reported purchase closes the popup.
    /// </summary>
    private void OnPurchaseSuccess(Product product)
    {
        OnClose();
    }

    /// <summary>
    /// Shared by the close button, the countdown end and purchase success, so all three log a close
    /// click event.
    /// </summary>
    public void OnClose()
    {
        PbAnalytics.LogAppEvent(enFirebase.POPUP_discount, "click", "close");
        UIPopSelf(UIType.PromotionsActivityView);
    }
}
