/*
 * A BaseContext built with UIType.FaceboolFollowView and nothing of its own.
 */
using Pelvavik;

public class FaceboolFollowContext : BaseContext
{
    public FaceboolFollowContext() : base(UIType.FaceboolFollowView)
    {
    }
}
