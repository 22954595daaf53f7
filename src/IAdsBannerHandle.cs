/*
 * Banner ad contract: load and show, hide, reshow and destroy, with callbacks for the load result,
 * removal and click, and queries for loaded and showing state.
 */
using UnityEngine;
using System;

interface IAdsBannerHandle
{
    Action<bool> OnBannerLoadResult { get; set; }
    Action OnBannerRemoved { get; set; }
    Action OnBannerClicked { get; set; }
    bool IsBannerLoaded();
    void LoadAndShowBanner();
    void HideBanner();
    void ReshowBanner();
    bool IsBannerShowing();
    void DestoryBanner();
}
