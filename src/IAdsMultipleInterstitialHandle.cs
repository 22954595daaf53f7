/*
 * Same interstitial contract as the single version, except every call and callback carries an int
 * index choosing which interstitial it concerns.
 */
using UnityEngine;
using System;

interface IAdsMultipleInterstitialHandle
{
    bool IsInterstitialLoaded(int index);
    Action<int> OnInterstitialClosed { get; set; }
    Action<int> OnInterstitialClicked { get; set; }
    void LoadInterstitial(int index);
    bool ShowInterstitial(int index);
    void DestoryInterstitial(int index);
}
