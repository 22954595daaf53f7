using System.Collections.Generic;
using Pelvavik;

/// <summary>
/// A dialog whose action is a reward video, by SlotView's convention: the video events are heard
/// while the dialog is open, and OnVideoWatched runs when a video started here closes after it was
/// watched to the end. A video closed early grants nothing.
/// </summary>
public abstract class RewardVideoView : AnimateView
{
    private bool videoWatched;

    protected abstract string VideoFrom { get; }

    protected abstract void OnVideoWatched();

    public override void OnEnter(BaseContext context)
    {
        AdsManager.Instance.onRewardVideoComplete += OnVideoCompleted;
        AdsManager.Instance.onRewardVideoClose += OnVideoClosed;
        SetActive(true);
        base.OnEnter(context);
    }

    public override void OnExit(BaseContext context)
    {
        AdsManager.Instance.onRewardVideoComplete -= OnVideoCompleted;
        AdsManager.Instance.onRewardVideoClose -= OnVideoClosed;
        base.OnExit(context);
    }

    protected override void OnExitAnimateEnd(BaseContext context)
    {
        SetActive(false);
    }

    public void OnBtnWatchClicked()
    {
        if (AdsManager.Instance.isRewardVideoReady())
        {
            videoWatched = false;
            Dictionary<string, object> keyValues = new Dictionary<string, object>();
            keyValues.Add("From", VideoFrom);
            keyValues.Add("State", "ready");
            PbAnalytics.LogAppEvent(enFirebase.video_click, keyValues);
            AdsManager.Instance.showRewardVideo(VideoFrom);
        }
        else
        {
            Toast.showToast(MultiUtils.GetString("str_Videoisloadi"));
        }
    }

    private void OnVideoCompleted(string from)
    {
        if (VideoFrom.Equals(from))
        {
            videoWatched = true;
        }
    }

    private void OnVideoClosed(string from)
    {
        if (VideoFrom.Equals(from) && videoWatched)
        {
            videoWatched = false;
            TaskDataDailyVideo.update();
            OnVideoWatched();
        }
    }
}
