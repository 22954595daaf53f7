/*
 * Shows a rate-us popup whose context only names its UI type. Both buttons log the click, update
 * GamePlayTimeLogic and pop the view.
 */
using UnityEngine;
using Pelvavik;

public class RateusContext : BaseContext
{
    public RateusContext() : base(UIType.RateusView)
    {
    }
}

public class RateusView : AnimateView
{
    public override void OnEnter(BaseContext context)
    {
        SetActive(true);
        base.OnEnter(context);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    protected override void OnExitAnimateEnd(BaseContext context)
    {
        SetActive(false);
    }

    public void OnBtnCloseClicked()
    {
        PbAnalytics.LogAppEvent(enFirebase.POPUP_rateus, "click", "close");
        // Closing resets the single-game play time, while rating goes through DoRateUs instead.
        MonoSingleton<GamePlayTimeLogic>.Instance.ResetSingleGamePlayTime();
        UIPopSelf(UIType.RateusView);
    }


    public void OnBtnRateusClicked()
    {
        PbAnalytics.LogAppEvent(enFirebase.POPUP_rateus, "click", "rate");
        MonoSingleton<GamePlayTimeLogic>.Instance.DoRateUs();
        UIPopSelf(UIType.RateusView);
    }
}
