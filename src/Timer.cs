using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls back once after a delay, or every interval when looped, until cancelled. Game time follows
/// Time.time; otherwise real time is used. A timer with a context MonoBehaviour stops when that
/// object is destroyed. Timers are ticked by a hidden object that survives scene loads.
/// </summary>
public class Timer
{
    private static readonly List<Timer> sTimers = new List<Timer>();

    private static TimerUpdater sUpdater;

    private readonly float mDuration;
    private readonly Action mCallback;
    private readonly Action mOnComplete;
    private readonly bool mIsLooped;
    private readonly bool mUseGameTime;
    private readonly MonoBehaviour mContext;
    private readonly bool mHasContext;
    private float mStartTime;
    private float mPauseTime;
    private bool mIsCancelled;

    public bool isPaused { get; private set; }

    private Timer(float duration, Action callback, Action onComplete, bool isLooped, bool useGameTime, MonoBehaviour context)
    {
        mDuration = duration;
        mCallback = callback;
        mOnComplete = onComplete;
        mIsLooped = isLooped;
        mUseGameTime = useGameTime;
        mContext = context;
        mHasContext = context != null;
        mStartTime = Now;
    }

    private float Now
    {
        get { return mUseGameTime ? Time.time : Time.realtimeSinceStartup; }
    }

    public static Timer Register(float duration, Action callback, Action onComplete = null, bool isLooped = false, bool useGameTime = false, MonoBehaviour context = null)
    {
        if (sUpdater == null)
        {
            GameObject go = new GameObject("TimerUpdater");
            UnityEngine.Object.DontDestroyOnLoad(go);
            sUpdater = go.AddComponent<TimerUpdater>();
        }
        Timer timer = new Timer(duration, callback, onComplete, isLooped, useGameTime, context);
        sTimers.Add(timer);
        return timer;
    }

    public void Cancel()
    {
        mIsCancelled = true;
    }

    public void Pause()
    {
        if (!isPaused)
        {
            isPaused = true;
            mPauseTime = Now;
        }
    }

    public void Resume()
    {
        if (isPaused)
        {
            isPaused = false;
            mStartTime += Now - mPauseTime;
        }
    }

    /// <summary>
    /// Returns true once the timer is finished or cancelled.
    /// </summary>
    private bool Tick()
    {
        if (mIsCancelled || (mHasContext && mContext == null))
        {
            return true;
        }
        if (isPaused || Now - mStartTime < mDuration)
        {
            return false;
        }
        try
        {
            mCallback();
            if (!mIsLooped && mOnComplete != null)
            {
                mOnComplete();
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        mStartTime = Now;
        return !mIsLooped || mIsCancelled;
    }

    private class TimerUpdater : MonoBehaviour
    {
        private void Update()
        {
            // Timers registered by a callback start ticking next frame.
            foreach (Timer timer in sTimers.ToArray())
            {
                if (timer.Tick())
                {
                    sTimers.Remove(timer);
                }
            }
        }
    }
}
