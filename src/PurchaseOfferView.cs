using Pelvavik;
using UnityEngine.Purchasing;

/// <summary>
/// A screen offering store products, bought as PromotionsActivityView buys: IAPManager grants the
/// goods, and a purchase closes the offer while it is showing (the shop lists its items again instead).
/// </summary>
public abstract class PurchaseOfferView : AnimateView
{
    private void OnEnable()
    {
        IAPManager.instance.RegisterPurchaseEvent(OnPurchaseSuccess);
    }

    private void OnDisable()
    {
        if (IAPManager.instance != null)
        {
            IAPManager.instance.UnRegisterPurchaseEvent(OnPurchaseSuccess);
        }
    }

    protected override void OnExitAnimateEnd(BaseContext context)
    {
        SetActive(false);
    }

    protected void Buy(string productID)
    {
        IAPManager.instance.PurchaseButtonClick(productID, IAPPage.Promotion, IAPFrom.promotion);
    }

    protected virtual void OnPurchaseSuccess(Product product)
    {
        OnClose();
    }

    public abstract void OnClose();
}
