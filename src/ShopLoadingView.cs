/*
 * Shows a loading overlay for the shop; the static Show and Hide push and pop it through
 * ContextManager, so callers need no reference to the view.
 */
using Pelvavik;

public class ShopLoadingContext : BaseContext
{
    public ShopLoadingContext() : base(UIType.ShopLoadingView)
    {
    }
}

public class ShopLoadingView : BaseView
{
    public override void OnEnter(BaseContext context)
    {
        SetActive(true);
    }

    public override void OnExit(BaseContext context)
    {
        SetActive(false);
    }

    public static void Show()
    {
        Singleton<ContextManager>.Instance.Push(new ShopLoadingContext());        
    }

    public static void Hide()
    {
        Singleton<ContextManager>.Instance.Pop(UIType.ShopLoadingView, true);
    }
}
