/*
 * Loads one promotion and shows it in a dialog. load fetches JSON from the given URL and keeps
 * only the first entry. It stores that entry's link in promotionUrl and its name in
 * PromotionUtil.instance.Gn, then asks PromotionImageLoader for the vertical image.
 * OnImageLoadFinish sets isLoaded and raises OnPromotionLoaded, or reports failure. Show needs
 * isLoaded: it builds the PromotionDialog prefab from Resources and clears the flag, so each
 * successful load allows one Show. The dialog's open and close callbacks are forwarded as
 * OnPromotionOpening and OnPromotionClosed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System;

public class PromotionResult
{
    public string code;
    public List<PromotionInfo> data;
}

[System.Serializable]
public class PromotionInfo
{
    public PromotionImage image;
    public string name;
    public string url;

}

[System.Serializable]
public class PromotionImage
{
    public string horizon;
    public string icon;
    public string vertical;
}

public class PromotionLoad
{
    public static int REQUEST_TIME_OUT = 5;
    public static int RETRY_COUNT = 3;

    private string promotionUrl;
    private MonoBehaviour monoBehaviour;

    public Action OnPromotionLoaded;
    public Action<string> OnPromotionFailedToLoad;
    public Action OnPromotionOpening;
    public Action OnPromotionClosed;

    private bool isLoaded = false;

    private Sprite promotionSprite;

    private PromotionDialog promotionDlg;

    public void load(MonoBehaviour monoBehaviour,string url)
    {
        // Reset so that Show does nothing until this new load finishes.
        isLoaded = false;
        this.monoBehaviour = monoBehaviour;
        monoBehaviour.StartCoroutine(doRequest(url));
    }

    private IEnumerator doRequest(string url)
    {
        int failCount = 0;
        // Only request errors and parse exceptions lead to another try. Success and the
        // empty-result cases below leave through break.
        while (failCount < RETRY_COUNT)
        {
            
            UnityWebRequest webRequest = UnityWebRequest.Get(url);
            webRequest.timeout = REQUEST_TIME_OUT;
            yield return webRequest.Send();


            if (webRequest != null)
            {
                if (webRequest.error != null)
                {
                    webRequest.Dispose();
                    failCount++;
                }
                else
                {
                    try
                    {
                        string jsonMessage = webRequest.downloadHandler.text;
                        PromotionResult result = JsonUtility.FromJson<PromotionResult>(jsonMessage);

                        if (result == null)
                        {
                            // Setting failCount to RETRY_COUNT ends the retries and makes the
                            // check after the loop report "load failed". Without it, a reply with
                            // no data would never be reported.
                            failCount = RETRY_COUNT;
                            break;
                        }

                        if (result.data == null || result.data.Count < 1)
                        {
                            failCount = RETRY_COUNT;
                            break;
                        }
                        promotionUrl = result.data[0].url;
                        PromotionUtil.instance.Gn = result.data[0].name;
                        // From here on, success or failure is reported by OnImageLoadFinish, not
                        // by this loop. The break below still runs the finally, so the request is
                        // disposed.
                        PromotionImageLoader.instance.loadImage(monoBehaviour, result.data[0].image.vertical, OnImageLoadFinish);
                        break;
                    }
                    catch (Exception e)
                    {
                        failCount++;
                    }
                    finally
                    {
                        webRequest.Dispose();
                    }
                }
                webRequest = null;
            }
        }
        // Also reached after three request errors in a row.
        if (failCount >= RETRY_COUNT)
        {
            //failed to load
            loadFailed("load failed");
        }
    }

    /// <summary>
    /// Passed to PromotionImageLoader. A null sprite, which the loader sends after its own retries
    /// run out, becomes a "load image failed" report.
    /// </summary>
    public void OnImageLoadFinish(string url,Sprite sprite)
    {
        if(sprite != null)
        {
            isLoaded = true;
            promotionSprite = sprite;

            if (this.OnPromotionLoaded != null)
            {
                OnPromotionLoaded();
            }
        }else
        {
            loadFailed("load image failed");
        }
    }

    private void loadFailed(string content)
    {
        isLoaded = false;

        if (this.OnPromotionFailedToLoad != null)
        {
            OnPromotionFailedToLoad(content);
        }
    }

    public bool IsLoaded()
    {
        return this.isLoaded;
    }

    public void Show()
    {
        if(isLoaded)
        {
            GameObject go = Resources.Load("PromotionDialog") as GameObject;
            // The dialog is placed at the host MonoBehaviour's position and rotation. That host is
            // set by load, so Show before any load does nothing only because isLoaded is still
            // false.
            promotionDlg = MonoBehaviour.Instantiate<GameObject>(go,monoBehaviour.transform.position, monoBehaviour.transform.rotation).GetComponent<PromotionDialog>();

            promotionDlg.OnShow = callbackShow;
            promotionDlg.OnHide = callbackHide;
            
            promotionDlg.show(promotionUrl,promotionSprite);
            // Cleared so the same loaded promotion cannot be shown twice. Another load is needed
            // first.
            isLoaded = false;
        }
    }

    public void Hide()
    {
        if(promotionDlg != null)
        {
            promotionDlg.close();
            // Dropped so a second Hide does nothing.
            promotionDlg = null;
        }
    }

    private void callbackShow()
    {
        if (this.OnPromotionOpening != null)
        {
            OnPromotionOpening();
        }
    }

    private void callbackHide()
    {
        if (this.OnPromotionClosed != null)
        {
            OnPromotionClosed();
        }
    }
}
