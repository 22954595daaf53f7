/*
 * Rewarded video contract keyed by an int index: completion passes a string together with the
 * index, while close and click pass only the index.
 */
using UnityEngine;
using System;

interface IAdsMultipleRewardVideoHandle
{
    bool IsRewardVideoLoaded(int index);
    Action<int> OnRewardVideoClose { get; set; }
    Action<string,int> OnRewardVideoComplete { get; set; }
    Action<int> OnRewardVideoClicked { get; set; }
    void LoadRewardedVideo(int index);
    bool ShowRewardVideo(int index);
    void DestoryRewardVideo(int index);
}
