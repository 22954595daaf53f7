// Stand-in for the Fyber offer-wall controller (not available here): it reports itself not initialised, so AdsManager's offer-wall calls stop there.
using System;

public class FyberAdsController : IOfferWallInterface
{
    public bool IsInit
    {
        get { return false; }
    }

    public Action<bool, ErrorForOfferWall> OnRequestOfferWalled { get; set; }
    public Action OnOfferWallShow { get; set; }
    public Action<bool, string> OnOfferWallClose { get; set; }
    public Action<VirtualCurrencyForOfferWall, ErrorForOfferWall> OnRequestRewarded { get; set; }

    public void Init()
    {
    }

    public bool IsRequesting()
    {
        return false;
    }

    public void RequestOfferWall()
    {
    }

    public bool IsReadyForOfferWall()
    {
        return false;
    }

    public void ShowOfferWall()
    {
    }

    public void RequestReward()
    {
    }
}
