/*
 * Native banner contract keyed by an int index: load, hide, reshow and query state per index; the
 * load result arrives as a success flag plus the index.
 */
using UnityEngine;
using System;

interface IAdsNativeBannerHandle
{
    bool IsNativeBannerLoaded(int index);
    Action<bool,int> OnNativeBannerLoadResult { get; set; }
    Action<int> OnNativeBannerRemoved { get; set; }
    Action<int> OnNativeBannerClicked { get; set; }
    void LoadNativeBanner(int index);
    void HideNativeBanner(int index);
    void ReshowNativeBanner(int index);
    bool IsNativeBannerShowing(int index);
}
