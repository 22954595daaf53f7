/*
 * Shows banner, native banner, interstitial and reward-video ads as local UI prefabs, and callers
 * drive it through the four ad handle interfaces. Awake sets the static instance and loads the
 * four prefabs. Each Load method instantiates its prefab once, keeps it across scene loads, and
 * wires its click and close buttons to the interface callbacks. Show, Hide and Reshow only toggle
 * the active state of the object already created. The Destroy methods remove it and clear the
 * reference, so the next Load builds a new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EditorAdsController : MonoBehaviour, IAdsInterstitialHandle, IAdsRewardVideoHandle, IAdsBannerHandle, IAdsNativeBannerHandle
{
    private const int BannerCount = 2;
    public GameObject banner;
    public GameObject nativeBanner;
    public GameObject interstitial;
    public GameObject rewardVideo;

    private GameObject m_banner;
    private GameObject m_nativeBanner;
    private GameObject m_interstitial;
    private GameObject m_rewardVideo;

    Action<bool> IAdsBannerHandle.OnBannerLoadResult
    {
        get; set;
    }

    Action IAdsBannerHandle.OnBannerRemoved
    {
        get; set;
    }

    Action IAdsBannerHandle.OnBannerClicked
    {
        get; set;
    }

    Action IAdsRewardVideoHandle.OnRewardVideoClose
    {
        get; set;
    }

    Action<string> IAdsRewardVideoHandle.OnRewardVideoComplete
    {
        get; set;
    }

    Action IAdsRewardVideoHandle.OnRewardVideoClicked
    {
        get; set;
    }

    Action IAdsInterstitialHandle.OnInterstitialClosed
    {
        get; set;
    }

    Action IAdsInterstitialHandle.OnInterstitialClicked
    {
        get; set;
    }

    Action<bool, int> IAdsNativeBannerHandle.OnNativeBannerLoadResult
    {
        get; set;
    }

    Action<int> IAdsNativeBannerHandle.OnNativeBannerRemoved
    {
        get; set;
    }

    Action<int> IAdsNativeBannerHandle.OnNativeBannerClicked
    {
        get; set;
    }

    public static EditorAdsController instance;

    void Awake()
    {
        // The most recent Awake wins if more than one controller exists.
        instance = this;

        // These loads overwrite whatever was assigned to the public fields in the inspector, so
        // the Resources paths decide which prefabs are used.
        banner = Resources.Load<GameObject>("Prefabs/EditorAdsDisplay/BannerDisplay_0");
        nativeBanner = Resources.Load<GameObject>("Prefabs/EditorAdsDisplay/BannerDisplay_1");
        interstitial = Resources.Load<GameObject>("Prefabs/EditorAdsDisplay/InterstitialDisplay");
        rewardVideo = Resources.Load<GameObject>("Prefabs/EditorAdsDisplay/VideoDisplay");

    }

    /// <summary>
    /// OnBannerRemoved fires only when a banner exists, and before it is destroyed. The reference
    /// is cleared either way, so IsBannerLoaded then returns false.
    /// </summary>
    void IAdsBannerHandle.DestoryBanner()
    {
        if (m_banner != null)
        {
            (this as IAdsBannerHandle).OnBannerRemoved();
            Destroy(m_banner);
        }
        m_banner = null;

    }

    void IAdsInterstitialHandle.DestoryInterstitial()
    {
        if (m_interstitial != null)
        {
            Destroy(m_interstitial);
        }
        m_interstitial = null;

    }

    void IAdsRewardVideoHandle.DestoryRewardVideo()
    {
        if (m_rewardVideo != null)
        {
            Destroy(m_rewardVideo);
        }
        m_rewardVideo = null;
    }

    void IAdsBannerHandle.HideBanner()
    {
        if (m_banner != null)
        {
            m_banner.SetActive(false);
        }
    }

    void IAdsBannerHandle.ReshowBanner()
    {
        if (m_banner != null)
        {
            m_banner.SetActive(true);
        }
    }

    /// <summary>
    /// Loaded means instantiated, so a hidden banner still counts as loaded.
    /// </summary>
    bool IAdsBannerHandle.IsBannerLoaded()
    {
        return m_banner != null;
    }

    /// <summary>
    /// activeSelf reads only the object's own flag and ignores the state of any parent.
    /// </summary>
    bool IAdsBannerHandle.IsBannerShowing()
    {
        if (m_banner != null)
        {
            return m_banner.activeSelf;
        }
        return false;
    }

    bool IAdsInterstitialHandle.IsInterstitialLoaded()
    {
        return m_interstitial != null;
    }

    bool IAdsRewardVideoHandle.IsRewardVideoLoaded()
    {
        return m_rewardVideo != null;
    }

    /// <summary>
    /// The first call instantiates the banner, wires its click and reports a successful load. Later
    /// calls only reactivate it, so OnBannerLoadResult fires once per created banner.
    /// </summary>
    void IAdsBannerHandle.LoadAndShowBanner()
    {
        if (m_banner == null)
        {
            m_banner = Instantiate(banner);
            // The object survives scene changes, so it stays until one of the Destroy methods
            // removes it.
            DontDestroyOnLoad(m_banner);
            var btn = m_banner.GetComponent<Button>();
            btn.onClick.AddListener(() => { (this as IAdsBannerHandle).OnBannerClicked(); Application.OpenURL("http://www.baidu.com/"); });
            (this as IAdsBannerHandle).OnBannerLoadResult(true);
        }
        m_banner.SetActive(true);
     }
    /// <summary>
    /// The interstitial is created hidden, and ShowInterstitial activates it. The close button only
    /// hides it, so it stays loaded and can be shown again without reloading.
    /// </summary>
    void IAdsInterstitialHandle.LoadInterstitial()
    {
        if (m_interstitial == null)
        {
            m_interstitial = Instantiate(interstitial);
            DontDestroyOnLoad(m_interstitial);

            var btn = m_interstitial.GetComponent<Button>();
            btn.onClick.AddListener(() => { (this as IAdsInterstitialHandle).OnInterstitialClicked(); Application.OpenURL("http://www.baidu.com/"); });

            // The lookup path is relative to the instantiated root. If the child is renamed, Find
            // returns null and the GetComponent call fails.
            var closeBtn = m_interstitial.transform.Find("InterstitialDisplay/bg/Close").GetComponent<Button>();
            closeBtn.onClick.AddListener(() => { (this as IAdsInterstitialHandle).OnInterstitialClosed(); m_interstitial.SetActive(false); });
            m_interstitial.SetActive(false);
        }
    }

    /// <summary>
    /// Closing stops the countdown before OnRewardVideoClose runs. A video closed before the
    /// countdown ends therefore never reports completion.
    /// </summary>
    void IAdsRewardVideoHandle.LoadRewardedVideo()
    {
        if (m_rewardVideo == null)
        {
            m_rewardVideo = Instantiate(rewardVideo);
            DontDestroyOnLoad(m_rewardVideo);
            var btn = m_rewardVideo.GetComponent<Button>();
            btn.onClick.AddListener(() => { (this as IAdsRewardVideoHandle).OnRewardVideoClicked(); Application.OpenURL("http://www.baidu.com/"); });
            var closeBtn = m_rewardVideo.transform.Find("VideoDisplay/bg/Close").GetComponent<Button>();
            closeBtn.onClick.AddListener(() => {
                // This stops every coroutine on this component, and CountDown is the only one
                // started here.
                StopAllCoroutines();
                (this as IAdsRewardVideoHandle).OnRewardVideoClose();
                m_rewardVideo.SetActive(false);
            });
            m_rewardVideo.SetActive(false);
        }
    }



    /// <summary>
    /// Returns false without loading anything when LoadInterstitial has not created the object.
    /// </summary>
    bool IAdsInterstitialHandle.ShowInterstitial()
    {
        if (m_interstitial == null)
        {
            return false;
        }

        m_interstitial.SetActive(true);
        return true;
    }

    bool IAdsRewardVideoHandle.ShowRewardVideo()
    {
        if (m_rewardVideo == null)
        {
            return false;
        }
        // The countdown is started on every show and is stopped by the close button. Showing again
        // before closing replaces the running countdown, so the reward is reported once.
        StopAllCoroutines();
        // The argument is in seconds, so the video must stay open for 20 seconds to earn the
        // reward.
        StartCoroutine(CountDown(20));
        m_rewardVideo.SetActive(true);

        return true;
    }

    /// <summary>
    /// The slider counts up from 0 by one each second. With times 20 it takes 20 one-second waits
    /// to reach 20, then passes "EditorADS" to OnRewardVideoComplete.
    /// </summary>
    IEnumerator CountDown(int times)
    {
        var slider = m_rewardVideo.transform.Find("Slider").GetComponent<Slider>();
        slider.value = 0;
        slider.minValue = 0;
        slider.maxValue = times;
        while (slider.value < slider.maxValue)
        {
            yield return new WaitForSeconds(1);
            slider.value++;
        }

        (this as IAdsRewardVideoHandle).OnRewardVideoComplete("EditorADS");
    }

    /// <summary>
    /// The index does not select an object here. One native banner object answers for every index.
    /// </summary>
    bool IAdsNativeBannerHandle.IsNativeBannerLoaded(int index)
    {
        return m_nativeBanner != null;
    }

    /// <summary>
    /// The click handler keeps the index from the call that created the object, even when later
    /// calls pass another index.
    /// </summary>
    void IAdsNativeBannerHandle.LoadNativeBanner(int index)
    {
        if (m_nativeBanner == null)
        {
            m_nativeBanner = Instantiate(nativeBanner);
            DontDestroyOnLoad(m_nativeBanner);
            var btn = m_nativeBanner.GetComponent<Button>();
            btn.onClick.AddListener(() => { (this as IAdsNativeBannerHandle).OnNativeBannerClicked(index); Application.OpenURL("http://www.baidu.com/"); });

            (this as IAdsNativeBannerHandle).OnNativeBannerLoadResult(true, index);
        }
        // The object is hidden even when it already existed, so a repeated load hides a showing
        // native banner until ReshowNativeBanner is called.
        m_nativeBanner.SetActive(false);
    }

    void IAdsNativeBannerHandle.HideNativeBanner(int index)
    {
        if (m_nativeBanner != null)
        {
            m_nativeBanner.SetActive(false);
        }
    }

    void IAdsNativeBannerHandle.ReshowNativeBanner(int index)
    {
        if (m_nativeBanner != null)
        {
            m_nativeBanner.SetActive(true);
        }
    }

    bool IAdsNativeBannerHandle.IsNativeBannerShowing(int index)
    {
        if (m_nativeBanner != null)
        {
            return m_nativeBanner.activeSelf;
        }
        return false;
    }
}
