/*
 * Queues URL downloads in mWaiting and moves them into mRunning as slots free up. Each running
 * task gets its own coroutine, which retries on error and then calls back. CancelDownload removes
 * a task from both lists. A coroutine that finds its task gone after a request stops without
 * calling back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads files in the order they were added, a few at a time. A failed download is retried
/// up to the retry count before its fail callback runs; a cancelled one calls back nothing.
/// </summary>
public class DownLoadManager : MonoSingleton<DownLoadManager>
{
    private class DownLoadTask
    {
        public string url;
        public Action<string, WWW> onSuccess;
        public Action<string, string> onFail;
        public int errors;
    }

    private readonly List<DownLoadTask> mWaiting = new List<DownLoadTask>();

    private readonly List<DownLoadTask> mRunning = new List<DownLoadTask>();

    /// <summary>
    /// Used until Initialize is called, which keeps at least one slot.
    /// </summary>
    private int mMaxParallel = 3;

    private int mMaxRetries = 3;

    private bool mUseLog;

    public void Initialize(int maxParallel, int maxRetries, bool useLog)
    {
        mMaxParallel = Mathf.Max(1, maxParallel);
        // Values below zero allow no retries.
        mMaxRetries = maxRetries;
        mUseLog = useLog;
    }

    public void AddDownLoad(string url, Action<string, WWW> onSuccess, Action<string, string> onFail)
    {
        mWaiting.Add(new DownLoadTask { url = url, onSuccess = onSuccess, onFail = onFail });
        StartNext();
    }

    public void CancelDownload(string url)
    {
        // Every task with this URL is dropped. A running request still finishes but is then
        // ignored.
        mWaiting.RemoveAll(t => t.url == url);
        mRunning.RemoveAll(t => t.url == url);
    }

    private void StartNext()
    {
        // First in, first out: the oldest waiting task starts as soon as a slot is free.
        while (mRunning.Count < mMaxParallel && mWaiting.Count > 0)
        {
            DownLoadTask task = mWaiting[0];
            mWaiting.RemoveAt(0);
            mRunning.Add(task);
            StartCoroutine(DownLoad(task));
        }
    }

    private IEnumerator DownLoad(DownLoadTask task)
    {
        while (true)
        {
            WWW www = new WWW(task.url);
            yield return www;
            if (!mRunning.Contains(task))
            {
                yield break;
            }
            bool ok = string.IsNullOrEmpty(www.error);
            // Post-increment: with mMaxRetries 3, failures at errors 0, 1 and 2 retry, so a URL
            // gets four attempts before onFail.
            if (!ok && task.errors++ < mMaxRetries)
            {
                continue;
            }
            if (mUseLog)
            {
                LogUtil.Log("[DownLoadManager] " + task.url + " " + (ok ? "done" : www.error));
            }
            // Removed before the callback, so a callback that adds a download finds the slot free,
            // and StartNext then fills any free slots.
            mRunning.Remove(task);
            if (ok)
            {
                task.onSuccess(task.url, www);
            }
            else
            {
                task.onFail(task.url, www.error);
            }
            StartNext();
            yield break;
        }
    }
}
