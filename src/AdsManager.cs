/*
 * Acts as one persistent entry point for interstitial, reward video, banner, native banner and
 * offer wall ads. The static constructor creates its own GameObject, adds this component and an
 * offer wall controller. Awake then attaches the ad controller component and wires each handler
 * interface it implements to private callbacks. Public load and show methods check the no-ads
 * purchase, completed levels, server ad settings and time since the last ad before calling a
 * handler. Handler callbacks are passed on through the public Action fields, several of them
 * queued on UnityMainThreadDispatcher, while offer wall callbacks fire once. SceneStartTime,
 * pauseStartTime and unPauseFromVideo are shared between interstitial showing, reward completion
 * and app pause/resume to space out interstitials.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in the static constructor only after AddComponent returns, so code running inside
    /// this component's Awake still sees it null.
    /// </summary>
    public static AdsManager Instance;

    #region Interstitial
    /// <summary>
    /// Instance of the mask prefab, created on first use in DelayShowInterstital and kept across
    /// scene loads.
    /// </summary>
    private GameObject delayInterstitialMesk;
    #endregion

    #region banner
    const string AdsDisplayInterstitialTime = "AdsDisplayInterstitialTime";
    public Action onBannerRemovedEvent;
    /// <summary>
    /// Raised directly from the handler callback with the load outcome, without going through the
    /// main thread dispatcher.
    /// </summary>
    public Action<bool> onBannerLoadResultEvent;

    //原生广告事件
    public Action<int> onNativeBannerRemovedEvent;
    /// <summary>
    /// Receives the success flag and the native banner index described on LoadNativeBanner.
    /// </summary>
    public Action<bool, int> onNativeBannerLoadResultEvent;
    #endregion

    #region Reward Video
    /// <summary>
    /// Both reward listeners receive the from string stored by the last successful showRewardVideo,
    /// not a value from the ad handler.
    /// </summary>
    public Action<string> onRewardVideoClose;
    public Action<string> onRewardVideoComplete;
    /// <summary>
    /// Receives the ad index; closes reported by the single interstitial handler arrive as index 0.
    /// </summary>
    public Action<int> onInterstitialClose;
    /// <summary>
    /// Set from GamePlayTimeLogic.SingleTime when an interstitial starts or a reward completes, and
    /// from Time.realtimeSinceStartup on app pause; OnApplicationPause measures the resume gap
    /// against it.
    /// </summary>
    private float pauseStartTime;

    /// <summary>
    /// GamePlayTimeLogic.SingleTime when the last interstitial was started or reward video
    /// completed; it starts at 0, so the first interval is counted from that clock's zero.
    /// </summary>
    public float SceneStartTime { get; private set; }
    #endregion
    /// <summary>
    /// While true, OnApplicationPause keeps toggling the banner but skips pause timing, so a pause
    /// caused by a reward video does not lead to the wakeup interstitial.
    /// </summary>
    public bool unPauseFromVideo;
    private string videoFrom;
    private string interstitialFrom;
    public string gamepageInterstitialCondition;
    /// <summary>
    /// Counts interstitials that reached the show call in DelayShowInterstital, not confirmed
    /// displays; as a ushort it wraps to 0 after 65535 increments in unchecked arithmetic.
    /// </summary>
    private ushort interstitialShowCount;
    public ushort InterstitialShowCount
    {
        get { return interstitialShowCount; }
    }

    private IOfferWallInterface offerWall;
    /// <summary>
    /// The single and multiple variants can both be set if one component implements both
    /// interfaces. The ready checks test the single one first, while the interstitial load and show
    /// calls prefer the multiple one.
    /// </summary>
    private IAdsInterstitialHandle interstitialHandle;
    private IAdsMultipleInterstitialHandle multipleInterstitialHandle;
    private IAdsRewardVideoHandle rewardVideoHandle;
    private IAdsMultipleRewardVideoHandle multipleRewardVideoHandle;
    private IAdsBannerHandle bannerHandle;
    private IAdsNativeBannerHandle nativeBannerHandle;

    /// <summary>
    /// Runs on first use of the AdsManager type, so callers never need to place it in a scene.
    /// Awake runs inside AddComponent, before offerWall is assigned below.
    /// </summary>
    static AdsManager()
    {
        GameObject go = new GameObject("AdsManager");
        DontDestroyOnLoad(go);
        Instance = go.AddComponent<AdsManager>();
        Instance.offerWall = new FyberAdsController();
        // Init runs here, before Start subscribes to the offer wall events.
        Instance.offerWall.Init();
    }

    #region OfferWall
    /// <summary>
    /// Private one-shot listener lists: callers add to them, and the relay methods near the end
    /// invoke them and then set them to null.
    /// </summary>
    event Action<bool, ErrorForOfferWall> OnRequestOfferWalled;
    event Action OnOfferWallShow;
    event Action<bool, string> OnOfferWallClose;
    event Action<VirtualCurrencyForOfferWall, ErrorForOfferWall> OnRequestRewarded;
    #endregion

    /// <summary>
    /// InitInterface must run here, before any load or show call, because every ad type except the
    /// offer wall returns early or false while its handler field is null.
    /// </summary>
    void Awake()
    {
        //替换成mopub
        InitInterface<MopubController>();
    }

    /// <summary>
    /// Adds T if it is missing, then tests T against each handler interface in turn; one component
    /// can fill several fields, each pointing to the same component instance.
    /// </summary>
    private void InitInterface <T>() where T:MonoBehaviour
    {
        if (gameObject.GetComponent<T>() == null)
        {
            gameObject.AddComponent<T>();
        }
        if (typeof(IAdsInterstitialHandle).IsAssignableFrom(typeof(T)))
        {
            // The compiler picks the adHandle_ overload, with or without an index, that matches
            // each event's delegate type, which is why those handlers come in pairs.
            interstitialHandle = (IAdsInterstitialHandle)GetComponent<T>();
            interstitialHandle.OnInterstitialClosed += adHandle_OnInterstitialClosed;
            interstitialHandle.OnInterstitialClicked += adHandle_OnInterstitialClicked;
        }

        if (typeof(IAdsMultipleInterstitialHandle).IsAssignableFrom(typeof(T)))
        {
            multipleInterstitialHandle = (IAdsMultipleInterstitialHandle)GetComponent<T>();
            multipleInterstitialHandle.OnInterstitialClosed += adHandle_OnInterstitialClosed;
            multipleInterstitialHandle.OnInterstitialClicked += adHandle_OnInterstitialClicked;
        }

        if (typeof(IAdsRewardVideoHandle).IsAssignableFrom(typeof(T)))
        {
            rewardVideoHandle = (IAdsRewardVideoHandle)GetComponent<T>();
            rewardVideoHandle.OnRewardVideoClose += adHandle_OnRewardVideoClose;
            rewardVideoHandle.OnRewardVideoComplete += adHandle_OnRewardVideoComplete;
            rewardVideoHandle.OnRewardVideoClicked += adHandle_OnRewardVideoClicked;
        }

        if (typeof(IAdsMultipleRewardVideoHandle).IsAssignableFrom(typeof(T)))
        {
            multipleRewardVideoHandle = (IAdsMultipleRewardVideoHandle)GetComponent<T>();
            multipleRewardVideoHandle.OnRewardVideoClose += adHandle_OnRewardVideoClose;
            multipleRewardVideoHandle.OnRewardVideoComplete += adHandle_OnRewardVideoComplete;
            multipleRewardVideoHandle.OnRewardVideoClicked += adHandle_OnRewardVideoClicked;
        }
        
        if (typeof(IAdsBannerHandle).IsAssignableFrom(typeof(T)))
        {
            bannerHandle = (IAdsBannerHandle)GetComponent<T>();
            bannerHandle.OnBannerClicked += adHandle_OnBannerClicked;
            bannerHandle.OnBannerRemoved += onBannerRemoved;
            bannerHandle.OnBannerLoadResult += onBannerLoadResult;
        }

        //原生广告
        if (typeof(IAdsNativeBannerHandle).IsAssignableFrom(typeof(T)))
        {
            nativeBannerHandle = (IAdsNativeBannerHandle)GetComponent<T>();
            nativeBannerHandle.OnNativeBannerRemoved += onNativeBannerRemoved;
            nativeBannerHandle.OnNativeBannerLoadResult += onNativeBannerLoadResult;
        }

    }

    /// <summary>
    /// Subscribed here rather than in Awake because offerWall is still null while Awake runs inside
    /// the static constructor's AddComponent.
    /// </summary>
    void Start()
    {
        offerWall.OnRequestOfferWalled += offerWall_OnRequestOfferWalled;
        offerWall.OnOfferWallShow += offerWall_OnOfferWallShow;
        offerWall.OnOfferWallClose += offerWall_OnOfferWallClose;
        offerWall.OnRequestRewarded += offerWall_OnRequestRewarded;
    }

    /// <summary>
    /// Console command entry. The first argument picks banner, reward or interstitial; the second
    /// picks s (show), l (load) or i (print readiness).
    /// </summary>
    public static void HandleCommand(string[] args)
    {
        // Accepts exactly two arguments, or the single argument "b"; an empty array fails both
        // tests and returns before args[0] is read.
        if (args.Length != 2)
        {
            if (args.Length != 1 || args[0] != "b")
            {
                Console.OutputError("参数有误");
                return;
            }
        }


        switch (args[0])
        {
            case "b":
                // A lone "b" defaults to "s", so "b" and "b s" both run LoadBanner.
                switch (args.Length > 1 ? args[1] : "s")
                {
                    case "s":
                        Instance.LoadBanner();
                        break;
                    default:
                        Console.OutputError("参数2只能是 b r i");
                        break;
                }
                Console.OutputLog("处理结束");
                break;
            case "r":
                switch (args[1])
                {
                    case "s":
                        Instance.showRewardVideo("Console");
                        break;
                    case "l":
                        Instance.loadRewardVideo();
                        break;
                    case "i":
                        Console.OutputLog(Instance.isRewardVideoReady().ToString());
                        break;
                    default:
                        Console.OutputError("参数2只能是 b r i");
                        break;
                }
                Console.OutputLog("处理结束");
                break;
            case "i":
                switch (args[1])
                {
                    case "s":
                        // Passes the first page from the interval-ignore list, so the time check
                        // in showInterstitial is bypassed while the other limits still apply.
                        Instance.showInterstitial(LocalData.Instance.pageByIgnoreInterstitialServerIntervals[0], true, 0, true);
                        break;
                    case "l":
                        Instance.loadInterstitial(0, true);
                        break;
                    case "i":
                        Console.OutputLog(Instance.isInterstitialReady().ToString());
                        break;
                    default:
                        Console.OutputError("参数2只能是 b r i");
                        break;
                }
                Console.OutputLog("处理结束");
                break;
            default:
                Console.OutputError("参数1只能是 b r i");
                break;
        }
    }

    /// <summary>
    /// Unsubscribes everything that Awake and Start subscribed, so the handler and offer wall
    /// objects drop their references to this component.
    /// </summary>
    void OnDestroy()
    {
        CloseInterface<MopubController>();
        offerWall.OnRequestOfferWalled -= offerWall_OnRequestOfferWalled;
        offerWall.OnOfferWallShow -= offerWall_OnOfferWallShow;
        offerWall.OnOfferWallClose -= offerWall_OnOfferWallClose;
        offerWall.OnRequestRewarded -= offerWall_OnRequestRewarded;
    }
    /// <summary>
    /// Works from the assigned handler fields alone; the type argument is not used in the body.
    /// </summary>
    private void CloseInterface<T>() where T : MonoBehaviour
    {
        if(interstitialHandle != null)
        {
            interstitialHandle.OnInterstitialClosed -= adHandle_OnInterstitialClosed;
            interstitialHandle.OnInterstitialClicked -= adHandle_OnInterstitialClicked;
        }

        if(multipleInterstitialHandle!= null)
        {
            multipleInterstitialHandle.OnInterstitialClosed -= adHandle_OnInterstitialClosed;
            multipleInterstitialHandle.OnInterstitialClicked -= adHandle_OnInterstitialClicked;
        }

        if(rewardVideoHandle != null)
        {
            rewardVideoHandle.OnRewardVideoClose -= adHandle_OnRewardVideoClose;
            rewardVideoHandle.OnRewardVideoComplete -= adHandle_OnRewardVideoComplete;
            rewardVideoHandle.OnRewardVideoClicked -= adHandle_OnRewardVideoClicked;
        }

        if(multipleRewardVideoHandle != null)
        {
            multipleRewardVideoHandle.OnRewardVideoClose -= adHandle_OnRewardVideoClose;
            multipleRewardVideoHandle.OnRewardVideoComplete -= adHandle_OnRewardVideoComplete;
            multipleRewardVideoHandle.OnRewardVideoClicked -= adHandle_OnRewardVideoClicked;
        }

        if(bannerHandle != null)
        {
            bannerHandle.OnBannerClicked -= adHandle_OnBannerClicked;
            bannerHandle.OnBannerRemoved -= onBannerRemoved;
            bannerHandle.OnBannerLoadResult -= onBannerLoadResult;
        }

        if (nativeBannerHandle != null)
        {
            nativeBannerHandle.OnNativeBannerRemoved -= onNativeBannerRemoved;
            nativeBannerHandle.OnNativeBannerLoadResult -= onNativeBannerLoadResult;
        }


    }

    /// <summary>
    /// The index is used only when the multiple handler is the one checked; with a single handler
    /// it is ignored.
    /// </summary>
    public bool isInterstitialReady(int index = 0)
    {
        if (interstitialHandle != null)
        {
            return interstitialHandle.IsInterstitialLoaded();
        }
        if (multipleInterstitialHandle != null)
        {
            return multipleInterstitialHandle.IsInterstitialLoaded(index);
        }
        return false;
    }

    public bool isRewardVideoReady(int index = 0)
    {
        if (rewardVideoHandle != null)
        {
            return rewardVideoHandle.IsRewardVideoLoaded();
        }
        if (multipleRewardVideoHandle != null)
        {
            return multipleRewardVideoHandle.IsRewardVideoLoaded(index);
        }

        return false;
    }

    public bool isOfferWallReady()
    {
        return offerWall.IsReadyForOfferWall();
    }

    /// <summary>
    /// With useLimit false all gates are skipped and a load is always issued, even if an ad is
    /// already loaded.
    /// </summary>
    public void loadInterstitial(int index = 0, bool useLimit = true)
    {
        if (!useLimit)
        {
            if (multipleInterstitialHandle != null)
            {
                multipleInterstitialHandle.LoadInterstitial(index);
            }
            else
            {
                interstitialHandle.LoadInterstitial();
            }
            return;
        }
        // Gate order: no-ads purchase, already loaded, then the level requirement.
        if (GameData.HasBoughtNoAd())
        {
            LogUtil.LogError("[TestInfo] 插页广告不加载:已经购买去广告");
            return;
        }
        if (isInterstitialReady(index))
        {
            return;
        }
        // The +1 starts loading one level before showing is allowed: with adDisplayLevel 3 and 2
        // levels completed, 3 < 3 is false so it loads, while showInterstitial's 2 < 3 still
        // blocks display.
        if (GameData.GetAllCompletedLevels() + 1 < ServerConfig.GetInstance().ServerData.adsettings.adDisplayLevel)
        {
            LogUtil.LogError("[TestInfo] 插页广告不加载:未达到云端数据关卡要求");
            return;
        }
        if (multipleInterstitialHandle != null)
        {
            multipleInterstitialHandle.LoadInterstitial(index);
        }
        else
        {
            interstitialHandle.LoadInterstitial();
        }
    }

    /// <summary>
    /// Skips loading when ready. If both reward handlers are set, both load calls run.
    /// </summary>
    public void loadRewardVideo(int index = 0)
    {
        if (isRewardVideoReady(index))
        {
            return;
        }
        if (multipleRewardVideoHandle != null)
        {
            multipleRewardVideoHandle.LoadRewardedVideo(index);
        }
        if (rewardVideoHandle != null)
        {
            rewardVideoHandle.LoadRewardedVideo();
        }
    }
    /// <summary>
    /// The callback is added only when a request is actually sent; if the wall is not initialised
    /// or already ready it is never called.
    /// </summary>
    public void loadOfferWall(Action<bool, ErrorForOfferWall> callBack)
    {
        if (!offerWall.IsInit)
        {
            return;
        }
        if (isOfferWallReady())
        {
            return;
        }

        // Callbacks added before the result arrives pile up and all fire once on that result.
        OnRequestOfferWalled += callBack;
        offerWall.RequestOfferWall();
    }
    /// <summary>
    /// True when the server interval is -1 or has elapsed: with insertIntervalTime 60 and
    /// SceneStartTime 100, a time of 150 gives 50 &lt; 60, so false.
    /// </summary>
    public bool getSceneTimeConditionValue()
    {
        if (ServerConfig.GetInstance().ServerData.adsettings.insertIntervalTime != -1)
        {
            float nowTime = GamePlayTimeLogic.SingleTime;
            if (nowTime - SceneStartTime >= ServerConfig.GetInstance().ServerData.adsettings.insertIntervalTime)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// Returns true when the ad show has been scheduled, not when it has displayed; the actual show
    /// call happens later in DelayShowInterstital.
    /// </summary>
    public bool showInterstitial(enInterstitial from = enInterstitial.levelpage, bool showAdBreak = true, int index = 0, bool useLimit = true)
    {
        if (interstitialHandle == null && multipleInterstitialHandle == null)
        {
            return false;
        }
        // Stored before any gate, so it is updated even when the ad is then refused.
        interstitialFrom = from.ToString();
        // Without limits it shows at once: no mask, no timer reset and no interstitialShowCount
        // increment.
        if (!useLimit)
        {
            if (multipleInterstitialHandle != null)
            {
                return multipleInterstitialHandle.ShowInterstitial(index);
            }
            else
            {
                return interstitialHandle.ShowInterstitial();
            }
        }
        if (GameData.HasBoughtNoAd())
        {
            LogUtil.LogError("[TestInfo] 插页广告不显示:已经够买去广告");
            return false;
        }

        if (GameData.GetAllCompletedLevels() < ServerConfig.GetInstance().ServerData.adsettings.adDisplayLevel)
        {
            LogUtil.LogError("[TestInfo] 插页广告不显示:未满足云端数据关卡要求");
            return false;
        }

        // The launcher page skips the server scene list check but not the time check.
        if (from != enInterstitial.launcher && !ServerConfig.GetInstance().ServerData.adsettings.ContainScene(from.ToString()))
        {
            LogUtil.LogError("[TestInfo] 插页广告不显示:此页面不显示插页");
            return false;
        }
        if (!getSceneTimeConditionValue())
        {
            //检查是否是处于受限制的状态 
            bool ignoresInterval = false;
            // Any match in the ignore list lets this page through while the interval has not yet
            // passed.
            foreach (enInterstitial item in LocalData.Instance.pageByIgnoreInterstitialServerIntervals)
            {
                ignoresInterval |= (from == item);
            }
            if (!ignoresInterval)
            {
                LogUtil.LogError("[TestInfo] 插页广告不显示:此页面受时间限制,不显示");
                return false;
            }
        }
        if ((multipleInterstitialHandle != null && multipleInterstitialHandle.IsInterstitialLoaded(index))
            || (interstitialHandle != null && interstitialHandle.IsInterstitialLoaded()))
        {
            // Resetting SceneStartTime restarts the interval measured by
            // getSceneTimeConditionValue from this show.
            LevelManager.currentlevelCompleteCount = 0;
            pauseStartTime = GamePlayTimeLogic.SingleTime;
            SceneStartTime = GamePlayTimeLogic.SingleTime;
            StartCoroutine(DelayShowInterstital(showAdBreak, index));
            return true;
        }
        else
        {
            LogUtil.LogError("[TestInfo] 插页广告不显示:未加载完成-"+((Application.internetReachability == NetworkReachability.NotReachable)?"无网":"有网"));
            return false;
        }

    }
    /// <summary>
    /// With showAdBreak the mask is shown for 0.5 s before the ad. It is created once, survives
    /// scene loads, and is hidden again in adHandle_OnInterstitialClosed.
    /// </summary>
    private IEnumerator DelayShowInterstital(bool showAdBreak, int index = 0)
    {
        if (showAdBreak)
        {
            if (delayInterstitialMesk == null)
            {
                // The loaded prefab reference is replaced by its instance on the next line, so
                // later calls only toggle that one instance.
                delayInterstitialMesk = Resources.Load<GameObject>("Prefabs/DelayInterstitialMesk");
                delayInterstitialMesk = Instantiate(delayInterstitialMesk);
                DontDestroyOnLoad(delayInterstitialMesk);
            }
            delayInterstitialMesk.SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }
        // Incremented before the show call, whatever the handler returns.
        interstitialShowCount++;
        if (multipleInterstitialHandle != null)
        {
            multipleInterstitialHandle.ShowInterstitial(index);
        }
        else
        {
            interstitialHandle.ShowInterstitial();
        }
    }
    /// <summary>
    /// The single handler is checked first, and when it is set the multiple handler is never tried.
    /// </summary>
    public bool showRewardVideo(string from, int index = 0)
    {
        if (rewardVideoHandle != null)
        {
            if (rewardVideoHandle.IsRewardVideoLoaded())
            {
				// Stored before showing so the close and complete listeners receive this source.
				videoFrom = from;
                rewardVideoHandle.ShowRewardVideo();
                // Set here so the pause that comes with the video does not count toward the wakeup
                // interstitial.
                unPauseFromVideo = true;
                return true;
            }
            else
            {
                return false;
            }
        }
        if (multipleRewardVideoHandle != null)
        {
            if (multipleRewardVideoHandle.IsRewardVideoLoaded(index))
            {
				videoFrom = from;
                multipleRewardVideoHandle.ShowRewardVideo(index);
                unPauseFromVideo = true;
                return true;
            }
            else
            {
                return false;
            }
        }
       
        return false;
    }

    /// <summary>
    /// Both callbacks are added only if the wall is initialised and ready; otherwise neither is
    /// ever called.
    /// </summary>
    public void showOfferWall(Action onShow, Action<bool, string> onClose)
    {
        if (!offerWall.IsInit)
        {
            return;
        }

        if (!isOfferWallReady())
        {
            return;
        }

        OnOfferWallShow += onShow;
        OnOfferWallClose += onClose;

        offerWall.ShowOfferWall();
    }

    /// <summary>
    /// The callback is one-shot and fires on the next reward response from the offer wall.
    /// </summary>
    public void RequestOfferWallReward(Action<VirtualCurrencyForOfferWall, ErrorForOfferWall> onRewarded)
    {
        if (!offerWall.IsInit)
        {
            return;
        }

        OnRequestRewarded += onRewarded;

        offerWall.RequestReward();
    }

    /// <summary>
    /// -1 means a banner has not yet been requested, so the first LoadBanner always passes the
    /// throttle.
    /// </summary>
    float lastShowBannerTime = -1;

    //目前更改为加载和显示成一体的
    public void LoadBanner()
    {
        // Checks, in order, the handler, the no-ads purchase, completed levels against
        // bannerAdDisplayLevel, then a throttle; only the throttle branch updates
        // lastShowBannerTime.
        if (bannerHandle == null)
        {
            return;
        }

        if (GameData.HasBoughtNoAd())
        {
            LogUtil.LogError("[TestInfo] banner广告不显示:已经够买去广告");
            return;
        }
        {
           
            LogUtil.LogError("" + GameData.GetAllCompletedLevels() + " -- " + ServerConfig.GetInstance().ServerData.adsettings.bannerAdDisplayLevel);
            if (GameData.GetAllCompletedLevels() < ServerConfig.GetInstance().ServerData.adsettings.bannerAdDisplayLevel)
            {
                LogUtil.LogError("[TestInfo] banner广告不显示:未满足云端数据关卡要求\n" + GameData.GetAllCompletedLevels() + " -- " + ServerConfig.GetInstance().ServerData.adsettings.bannerAdDisplayLevel);
                return;
            }

            // Uses scaled Time.time: with an interval of 30 and the last request at 10, a call at
            // 35 gives 25, which is not above 30, so nothing happens.
            if (lastShowBannerTime == -1 || Time.time - lastShowBannerTime > LocalData.Instance.nativeBannerDisplayInterstitialTime)
            {
                lastShowBannerTime = Time.time;
                bannerHandle.LoadAndShowBanner();
            }
        }
    }

    /// <summary>
    /// Reports whether the banner is showing, not just whether it loaded.
    /// </summary>
    public bool IsBannerLoadSuccessed()
    {
        if (bannerHandle != null)
        {
           return bannerHandle.IsBannerShowing(); 
        }
        return false;
    }

    public void hideBanner()
    {
        if (bannerHandle != null)
        {
            bannerHandle.HideBanner();
        }
    }

    public void reshowBanner()
    {
        if (bannerHandle != null)
        {
            bannerHandle.ReshowBanner();
        }
    }

    public void removeBanner()
    {
        if (bannerHandle != null)
        {
            bannerHandle.DestoryBanner();

        }
    }

    /// <summary>
    /// 加载index种类型的原生banner广告
    /// </summary>
    /// <param name="index">0为地图banner广告 地图/编辑器用. 1为优化界面原生广告,详细界面用 2为gamescene原生广告 3为会议界面banner</param>
    public void LoadNativeBanner(int index)
    {
        // Order: handler present, no-ads purchase, then no reload while that index is already
        // showing.
        AndroidLogE.E("原生Load");
        if (nativeBannerHandle == null)
        {
            return;
        }
        AndroidLogE.E("原生Load去广告?");
        if (GameData.HasBoughtNoAd())
        {
            return;
        }
        AndroidLogE.E("原生Load在显示?");
        if (IsNativeBannerShowing(index))
        {
            return;
        }
        AndroidLogE.E("原生Load开始");
        nativeBannerHandle.LoadNativeBanner(index);
    }

    public bool IsNativeBannerShowing(int index)
    {
        if (nativeBannerHandle != null)
        {
            return nativeBannerHandle.IsNativeBannerShowing(index);
        }
        return false;
    }

    public void HideNativeBanner(int index)
    {
        if (nativeBannerHandle != null)
        {
            nativeBannerHandle.HideNativeBanner(index);
        }
    }

    public void ReshowNativeBanner(int index)
    {
        if (nativeBannerHandle != null)
        {
            nativeBannerHandle.ReshowNativeBanner(index);
        }
    }

    /// <summary>
    /// Click handlers take no action; both overloads exist to match the event types of the single
    /// and multiple handler interfaces.
    /// </summary>
    void adHandle_OnInterstitialClicked()
    {
    }
    void adHandle_OnInterstitialClicked(int index)
    {
    }
    void adHandle_OnRewardVideoClicked()
    {
    }
    void adHandle_OnRewardVideoClicked(int index)
    {
    }
    void adHandle_OnBannerClicked()
    {
    }

    /// <summary>
    /// Banner relays invoke their listeners directly on the handler's callback, unlike the
    /// interstitial and reward relays.
    /// </summary>
    void onBannerLoadResult(bool isSuccess)
    {
        if (onBannerLoadResultEvent != null)
        {
            onBannerLoadResultEvent(isSuccess);
        }
    }

    void onNativeBannerLoadResult(bool isSuccess, int index)
    {
        if (onNativeBannerLoadResultEvent != null)
        {
            onNativeBannerLoadResultEvent(isSuccess, index);
        }
    }

    void onBannerRemoved()
    {
        if (onBannerRemovedEvent != null)
        {
            onBannerRemovedEvent();
        }
    }

    void onNativeBannerRemoved(int index)
    {
        if (onNativeBannerRemovedEvent != null)
        {
            onNativeBannerRemovedEvent(index);
        }
    }

    /// <summary>
    /// Both the mask hide and the listener call are queued on UnityMainThreadDispatcher, so they
    /// run from its queue rather than inside this callback.
    /// </summary>
    void adHandle_OnInterstitialClosed(int index)
    {
        UnityMainThreadDispatcher.EnqueueAction(
            () =>
            {
                // The mask exists only after a show that used showAdBreak, hence the null check.
                if (delayInterstitialMesk != null)
                    delayInterstitialMesk.SetActive(false);
            });
        if (onInterstitialClose != null)
        {
            UnityMainThreadDispatcher.EnqueueAction(
                () =>
                {
                    onInterstitialClose(index);
                });
        }
    }
    /// <summary>
    /// Parameterless close events are reported as index 0.
    /// </summary>
    void adHandle_OnInterstitialClosed()
    {
        adHandle_OnInterstitialClosed(0);
    }
    void adHandle_OnRewardVideoClose()
    {
        adHandle_OnRewardVideoClose(0);
    }
    /// <summary>
    /// Every reward close calls Timer.Register with a delay of 3 before unPauseFromVideo is
    /// cleared, so the resume that follows the video still skips the wakeup check.
    /// </summary>
    void adHandle_OnRewardVideoClose(int index)
    {
        Timer.Register(3, () =>
        {
            unPauseFromVideo = false;
        });
        // The listener receives videoFrom as read when the queued action runs.
        if (onRewardVideoClose != null)
        {
            UnityMainThreadDispatcher.EnqueueAction(
                () =>
                {
                    onRewardVideoClose(videoFrom);
                });
        }
    }

    /// <summary>
    /// Besides notifying, it restarts the interstitial interval and records the reward time, so no
    /// interstitial is allowed until insertIntervalTime has passed again.
    /// </summary>
    void adHandle_OnRewardVideoComplete(string mediation)
    {
        unPauseFromVideo = true;//因为有的播放完毕关闭时会触发2次,导致 数据修改2次且引起混乱
        pauseStartTime = GamePlayTimeLogic.SingleTime;
        SceneStartTime = GamePlayTimeLogic.SingleTime;
        GameData.LastAdForRewardVideo = DateTimeManager.Instance.Now;
        if (onRewardVideoComplete != null)
        {
            UnityMainThreadDispatcher.EnqueueAction(
                () =>
                {
                    onRewardVideoComplete(videoFrom);
                });
        }
    }
    /// <summary>
    /// Same steps as the overload above; the index is not passed on to the listener.
    /// </summary>
    void adHandle_OnRewardVideoComplete(string mediation,int index)
    {
        unPauseFromVideo = true;//因为有的播放完毕关闭时会触发2次,导致 数据修改2次且引起混乱
        pauseStartTime = GamePlayTimeLogic.SingleTime;
        SceneStartTime = GamePlayTimeLogic.SingleTime;
        GameData.LastAdForRewardVideo = DateTimeManager.Instance.Now;
        if (onRewardVideoComplete != null)
        {
            UnityMainThreadDispatcher.EnqueueAction(
                () =>
                {
                    onRewardVideoComplete(videoFrom);
                });
        }
    }
    /// <summary>
    /// Relays the result to every callback added by loadOfferWall, then clears them so each is
    /// called once.
    /// </summary>
    void offerWall_OnRequestOfferWalled(bool isSuccess, ErrorForOfferWall error)
    {
        if (OnRequestOfferWalled != null)
        {
            OnRequestOfferWalled(isSuccess, error);
            OnRequestOfferWalled = null;
        }
    }

    /// <summary>
    /// Same one-shot pattern for showOfferWall's onShow.
    /// </summary>
    void offerWall_OnOfferWallShow()
    {
        if (OnOfferWallShow != null)
        {
            OnOfferWallShow();
            OnOfferWallShow = null;
        }
    }

    /// <summary>
    /// Same one-shot pattern for showOfferWall's onClose.
    /// </summary>
    void offerWall_OnOfferWallClose(bool isOk, string message)
    {

        if (OnOfferWallClose != null)
        {
            OnOfferWallClose(isOk, message);
            OnOfferWallClose = null;
        }
    }

    /// <summary>
    /// Same one-shot pattern for RequestOfferWallReward's callback.
    /// </summary>
    void offerWall_OnRequestRewarded(VirtualCurrencyForOfferWall virtualCurrency, ErrorForOfferWall error)
    {
        if (OnRequestRewarded != null)
        {
            OnRequestRewarded(virtualCurrency, error);
            OnRequestRewarded = null;
        }
    }

    /// <summary>
    /// The channel log and the banner hide/reshow run on every pause and resume, before the video
    /// check below can return.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        
        if (!pause)
        {//在资源还原后需要更新数据
            FBAnalytics.logAppChannel();
        }
        if (pause)
        {
            hideBanner();
        }
        else
        {
            reshowBanner();
		}

        // Pauses caused by a reward video are left out of the timing, so pauseStartTime keeps its
        // earlier value.
        if (unPauseFromVideo)
        {
            return;
        }
        if (pause)
        {
            pauseStartTime = Time.realtimeSinceStartup;
        }
        else
        {
            // Example: pauseInterval 30, paused at 100 s, resumed at 140 s gives 40 >= 30, so a
            // wakeup interstitial is scheduled.
            float delta = Time.realtimeSinceStartup - pauseStartTime;
            if (delta >= ServerConfig.GetInstance().ServerData.adsettings.pauseInterval)
            {
				// Delayed 0.5 with useGameTime false, and it still passes through every
				// showInterstitial limit, since useLimit stays true.
				Timer.Register(0.5f, () => showInterstitial(enInterstitial.wakeup), 
					onComplete: null,
					isLooped: false, 
					useGameTime: false, 
					context: null);
            }
        }
    }
}
