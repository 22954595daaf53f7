using Pelvavik;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// The coin shop: the player's coins and one item per product of IAPManager.GetShopIAPItems; the
/// list is rebuilt after a purchase. Restore asks the store for earlier purchases.
/// </summary>
public class ShopView : PurchaseOfferView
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

    public override void OnEnter(BaseContext context)
    {
        this.context = context as ShopContext;
        base.OnEnter(context);
        Refresh();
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
    protected override void OnPurchaseSuccess(Product product)
    {
        Refresh();
    }

    public void OnBtnRestoreClicked()
    {
        IAPManager.instance.RestoreButtonClick();
    }

    public override void OnClose()
    {
        UIPopSelf(UIType.ShopView);
    }
}
