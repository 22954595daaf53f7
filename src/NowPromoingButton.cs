using System;
using Pelvavik;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Home button shown while a pack offer runs: it counts the offer down and reopens it.
/// </summary>
public class NowPromoingButton : MonoBehaviour
{
    [SerializeField]
    private CountDownMono countDown;

    private IAPConfig.DiscountType type;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => ContextManager.Instance.Push(new PromotionsActivityContent(type)));
    }

    public void NowPromoingEntry()
    {
        foreach (IAPConfig.IAPItem item in IAPConfig.shop_DiscountItemList)
        {
            // An offer runs until the end time DiscountLogic saved for it, unless its pack was bought.
            TimeSpan left = DateTimeManager.Instance.GetTimeSpanFromNowToPrefs(DateTimeManager.KEY_DiscountDialog + item.discountType);
            if (left.TotalSeconds > 0 && !PlayerPrefs.HasKey(DateTimeManager.KEY_TimeOfLastBuyOfDiscount + item.discountType + item.id))
            {
                type = item.discountType;
                gameObject.SetActive(true);
                countDown.StartDown(left, NowPromoingEntry, DateTimeManager.FormatType.MMSS);
                return;
            }
        }
        gameObject.SetActive(false);
    }
}
