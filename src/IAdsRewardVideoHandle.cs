/*
 * Single rewarded video contract: load, show (which returns a bool) and destroy; the completion
 * callback receives a string, while close and click receive nothing.
 */
using UnityEngine;
using System;

interface IAdsRewardVideoHandle
{
    bool IsRewardVideoLoaded();
    Action OnRewardVideoClose { get; set; }
    Action<string> OnRewardVideoComplete { get; set; }
    Action OnRewardVideoClicked { get; set; }
    void LoadRewardedVideo();
    bool ShowRewardVideo();
    void DestoryRewardVideo();
}
