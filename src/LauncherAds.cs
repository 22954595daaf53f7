/*
 * Shows a launch interstitial during a countdown and then opens the GameLauncher scene. Awake asks
 * AdsManager to load interstitial slot 1. The CountDown coroutine then updates the text every Inv
 * seconds. As soon as the ad is ready, it shows the ad and waits for the close event to load the
 * scene; otherwise it loads the scene when time runs out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LauncherAds : MonoBehaviour {
    [Header("加载中UI文本组件")]
    public Text text;
    [Header("启动倒计时")]
    public float S = 4.5f;
    [Header("倒计时的显示间隔")]
    public float Inv = 0.5f;

    bool addEvent=false;

    private void Awake()
    {
        MonoSingleton<UnityMainThreadDispatcher>.Instance.Initialize();
        AdsManager.Instance.unPauseFromVideo = true;
        AdsManager.Instance.loadInterstitial(1, false);
    }
    // Use this for initialization
    void Start () {
        StartCoroutine(CountDown());
    }

    IEnumerator CountDown() {
        // With S = 4.5 and Inv = 0.5, i takes the values 4.5, 4.0 … 0.5, so there are nine ticks
        // and about 4.5 seconds of waiting.
        for (float i = S;i > 0; i-=Inv) {
            if (text != null) {
                text.text = i + "";
            }
            yield return new WaitForSeconds(Inv);

            if (AdsManager.Instance.isInterstitialReady(1)) {

                AdsManager.Instance.onInterstitialClose += OnAdsClose;
                // OnDestroy unsubscribes only when this flag is set.
                addEvent = true;

                AdsManager.Instance.showInterstitial(enInterstitial.launcher,false, 1, false);
                yield break;
            }
        }
        OnAdsClose(1);
    }

    public void OnAdsClose(int index ) {

        SceneManager.LoadScene("GameLauncher");

    }

    private void OnDestroy()
    {
        AdsManager.Instance.unPauseFromVideo = false;
        if (addEvent) {
            AdsManager.Instance.onInterstitialClose -= OnAdsClose;
        }
    }
}
