/*
 * Carries where the shop was opened from; ShopView passes it to every item for its purchase call.
 */
using Pelvavik;

public class ShopContext : BaseContext
{
    public IAPFrom iAPFrom;

    public ShopContext(IAPFrom iAPFrom) : base(UIType.ShopView)
    {
        this.iAPFrom = iAPFrom;
    }
}
