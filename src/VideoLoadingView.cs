using Pelvavik;

/// <summary>
/// Shown while a rewarded video loads; the caller polls for LOADING_TIMEOUT seconds, then pops it.
/// </summary>
public class VideoLoadingView : AnimateView
{
    public const int LOADING_TIMEOUT = 5;

    private VideoLoadingContext mContext;

    public override void OnEnter(BaseContext context)
    {
        mContext = context as VideoLoadingContext;
        SetActive(true);
        base.OnEnter(context);
    }

    protected override void OnExitAnimateEnd(BaseContext context)
    {
        SetActive(false);
        base.OnExitAnimateEnd(context);
    }

    public void OnClose()
    {
        UIPopSelf(UIType.VideoLoadingView);
        if (mContext.onClosed != null)
        {
            mContext.onClosed();
        }
    }
}
