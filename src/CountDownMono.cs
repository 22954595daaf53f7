/*
 * Runs a countdown on a Text: StartDown fixes an end time on the real-time clock and shows the
 * first value at once. Update then redraws every frame until the time runs out, and invokes the
 * callback once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the time left on its Text every frame and calls back once when it reaches zero. It stops
/// when disabled.
/// </summary>
public class CountDownMono : MonoBehaviour
{
    [SerializeField]
    private Text text;

    private float mEndTime;
    private Action mOnEnd;
    private DateTimeManager.FormatType mFormatType;
    private bool mRunning;

    public void StartDown(TimeSpan time, Action onEnd, DateTimeManager.FormatType formatType = DateTimeManager.FormatType.SS)
    {
        // realtimeSinceStartup ignores Time.timeScale, so a paused game does not slow the
        // countdown.
        mEndTime = Time.realtimeSinceStartup + (float)time.TotalSeconds;
        mOnEnd = onEnd;
        mFormatType = formatType;
        mRunning = true;
        // Rounded up and floored at zero: 2.3 seconds left shows as 3, and 0 appears only at the
        // end.
        Show(TimeSpan.FromSeconds(Mathf.Max(0f, Mathf.Ceil((float)time.TotalSeconds))));
    }

    public void Stop()
    {
        mRunning = false;
    }

    private void OnDisable()
    {
        // Re-enabling does not resume; StartDown must be called again.
        Stop();
    }

    private void Update()
    {
        if (!mRunning)
        {
            return;
        }
        float left = mEndTime - Time.realtimeSinceStartup;
        Show(TimeSpan.FromSeconds(Mathf.Max(0f, Mathf.Ceil(left))));
        if (left <= 0f)
        {
            // Cleared before the callback, so the callback fires once and may start a new
            // countdown itself.
            mRunning = false;
            if (mOnEnd != null)
            {
                mOnEnd();
            }
        }
    }

    private void Show(TimeSpan time)
    {
        if (text == null)
        {
            // Without a serialized Text, the one on the same object is looked up.
            text = GetComponent<Text>();
        }
        if (text != null)
        {
            text.text = DateTimeManager.Instance.FormatTime(time, mFormatType);
        }
    }
}
