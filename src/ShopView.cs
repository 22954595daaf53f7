using Pelvavik;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// The coin shop: the player's coins and one item per product of IAPManager.GetShopIAPItems; the
/// list is rebuilt after a purchase. Restore asks the store for earlier purchases.
/// </summary>
public class ShopView : AnimateView
{
    /// <summary>
    /// Set by IAPManager when the player starts a purchase.
    /// </summary>
    public static bool hasUserAction;

    [SerializeField]
    private Text txtCoin;
    [SerializeField]
    private Transform content;
    [SerializeField]
    private ShopItem itemPrefab;

    private ShopContext context;

    /// <summary>
    /// Registered while the shop shows, as PromotionsActivityView does.
    /// </summary>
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

    public override void OnEnter(BaseContext context)
    {
        this.context = context as ShopContext;
        base.OnEnter(context);
        Refresh();
    }

    protected override void OnExitAnimateEnd(BaseContext context)
    {
        SetActive(false);
    }

    private void Refresh()
    {
        txtCoin.text = GameData.GetPlayerData().Coin.ToString();
        foreach (Transform old in content)
        {
            old.SetParent(null);
            Destroy(old.gameObject);
        }
        foreach (IAPConfig.IAPItem iapItem in IAPManager.GetShopIAPItems())
        {
            ShopItem item = Instantiate(itemPrefab, content);
            item.name = iapItem.id;
            item.SetFrom(context.iAPFrom);
            item.SetItem(iapItem);
            item.StartEnterAnim(0);
        }
    }

    /// <summary>
    /// IAPManager has granted the goods by then.
    /// </summary>
    private void OnPurchaseSuccess(Product product)
    {
        Refresh();
    }

    public void OnBtnRestoreClicked()
    {
        IAPManager.instance.RestoreButtonClick();
    }

    public void OnBtnCloseClicked()
    {
        UIPopSelf(UIType.ShopView);
    }
}
