/*
 * Single interstitial ad contract: load, show (which returns a bool) and destroy, with callbacks
 * for close and click.
 */
using UnityEngine;
using System;

interface IAdsInterstitialHandle
{
    bool IsInterstitialLoaded();
    Action OnInterstitialClosed { get; set; }
    Action OnInterstitialClicked { get; set; }
    void LoadInterstitial();
    bool ShowInterstitial();
    void DestoryInterstitial();
}
