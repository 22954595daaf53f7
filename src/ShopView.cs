using Pelvavik;

public class ShopView : BaseView
{
    /// <summary>
    /// Set by IAPManager when the player starts a purchase.
    /// </summary>
    public static bool hasUserAction;
}
