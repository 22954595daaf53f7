/*
 * AutoScroll stores the target and callback, starts the reel and a sound loop, and schedules
 * BeginOver after spinTime unless autoOver is false, in which case the caller must call BeginOver.
 * Over then ends the spin, scrolls to the target over stopTime and reports the index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FancyScrollView;
using UnityEngine;

/// <summary>
/// One slot reel: spins its SlotScrollView and lands on the target reward, by itself after
/// spinTime or when BeginOver is called, then reports the index.
/// </summary>
public class SlotComponent : MonoBehaviour
{
    [SerializeField]
    private SlotScrollView scrollView;
    [SerializeField]
    private float spinTime = 1.5f;
    [SerializeField]
    private float stopTime = 0.6f;

    private int targetIdx;
    private Action<int> onStopped;
    private bool useAudio;

    public void InitUI(List<TimeRewardItem> rewards)
    {
        scrollView.UpdateData(rewards.ConvertAll(r => new SlotScrollData { RewardStr = r.rewardStr }));
    }

    public void AutoScroll(int targetIdx, Action<int> onStopped, bool autoOver = true)
    {
        this.targetIdx = targetIdx;
        this.onStopped = onStopped;
        // Clearing coroutines and invokes first means a pending stop from an earlier spin cannot
        // fire the new callback during this one.
        StopAllCoroutines();
        CancelInvoke();
        useAudio = true;
        scrollView.BeginSpin(true);
        StartCoroutine(SpinAudio());
        if (autoOver)
        {
            Invoke("BeginOver", spinTime);
        }
    }

    public void BeginOver()
    {
        StartCoroutine(Over());
    }

    public void SetUseAudio(bool useAudio)
    {
        this.useAudio = useAudio;
    }

    IEnumerator SpinAudio()
    {
        while (scrollView.IsSpin)
        {
            if (useAudio)
            {
                AudioManager.PlayOneShot(eAudioId.slotmachine_uniform_01);
            }
            // Ticks four times a second until the reel stops; SetUseAudio can mute it mid-spin.
            yield return new WaitForSeconds(0.25f);
        }
    }

    IEnumerator Over()
    {
        scrollView.BeginSpin(false);
        scrollView.GetComponent<ScrollPositionController>().ScrollTo(targetIdx, stopTime);
        yield return new WaitForSeconds(stopTime);
        // AutoScroll must have set onStopped before BeginOver runs.
        onStopped(targetIdx);
    }
}
