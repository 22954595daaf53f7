/*
 * Get and PostForm build a request and run Send as a coroutine on the singleton, which is created
 * on first use. Send applies the current timeout, waits for the request to finish and then routes
 * the result to one callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// HTTP GET and form POST through UnityWebRequest. Exactly one of the callbacks is called, on the
/// main thread, with the request url.
/// </summary>
public class NetManager : MonoSingleton<NetManager>
{
    /// <summary>
    /// Seconds allowed per request until Initialize sets another value.
    /// </summary>
    private int mTimeOut = 10;

    public static bool netWorkReachable
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }

    public void Initialize(int timeOutSec)
    {
        mTimeOut = timeOutSec;
    }

    public static void Get(string url, Action<string, byte[]> onSuccess, Action<string, string> onError)
    {
        Instance.StartCoroutine(Instance.Send(url, UnityWebRequest.Get(url), onSuccess, onError));
    }

    public static void PostForm(string url, Dictionary<string, string> fields, Action<string, byte[]> onSuccess, Action<string, string> onError)
    {
        // Each dictionary entry becomes one string field of the form body.
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> field in fields)
        {
            form.AddField(field.Key, field.Value);
        }
        Instance.StartCoroutine(Instance.Send(url, UnityWebRequest.Post(url, form), onSuccess, onError));
    }

    private IEnumerator Send(string url, UnityWebRequest request, Action<string, byte[]> onSuccess, Action<string, string> onError)
    {
        request.timeout = mTimeOut;
        yield return request.Send();
        // A failure flagged either way goes to onError with the error text.
        if (request.isError || !string.IsNullOrEmpty(request.error))
        {
            if (onError != null)
            {
                onError(url, request.error);
            }
        }
        else if (onSuccess != null)
        {
            // Success passes the raw response bytes; decoding them is left to the caller.
            onSuccess(url, request.downloadHandler.data);
        }
    }
}
