/*
 * A BaseContext built with UIType.DiscountView and nothing of its own.
 */
using Pelvavik;

public class DiscountContext : BaseContext
{
    public DiscountContext() : base(UIType.DiscountView)
    {
    }
}
