using Pelvavik;

/// <summary>
/// The video-ad promo: a panel and its close; nothing in the code names its content or reward.
/// </summary>
public class VideoADPromoView_3 : AnimateView
{
    public override void OnEnter(BaseContext context)
    {
        SetActive(true);
        base.OnEnter(context);
    }

    protected override void OnExitAnimateEnd(BaseContext context)
    {
        SetActive(false);
    }

    public void OnClose()
    {
        UIPopSelf(UIType.VideoADPromoView_3);
    }
}
