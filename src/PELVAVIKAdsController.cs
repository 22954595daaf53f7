/*
 * Connects the game to an Android ad adapter held in an AndroidJavaObject. Requests go out as
 * JSON-serialized Protocol_ID and Protocol_CallBackStr objects. The adapter is given this
 * GameObject's name and the names of the public On* methods so it can report back with a JSON
 * string. Interstitial, reward-video and banner loads each have an isLoading flag and a retry
 * Timer, and all of them wait on initSuccessed, which only a Controller load success sets.
 * Callbacks update these flags, re-request ads after a close or failure, forward events to the
 * public Action fields, and send load timings to Firebase and Umeng when upAnalytics is set.
 */
using UnityEngine;
using System;
using PELVAVIK_Ads;
using Umeng;
using Firebase.Analytics;
using System.Collections.Generic;

public class PELVAVIKAdsController : MonoBehaviour, IAdsInterstitialHandle, IAdsRewardVideoHandle, IAdsBannerHandle {

    /// <summary>
    /// Created in Awake; IsLoaded, HideBanner, ReshowBanner, RemoveBanner and OnDestroy return
    /// early while it is null.
    /// </summary>
    AndroidJavaObject _ajc;

    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened controller.
    /// </summary>
    public static PELVAVIKAdsController instance;

    /// <summary>
    /// Every analytics helper below returns immediately while this is false.
    /// </summary>
    private bool upAnalytics;

    public Action onRewardVideoClose;

    public Action<bool> onBannerLoadResult;

    public Action onBannerRemoved;

    public Action onBannerClicked;


    public Action<string> onRewardVideoComplete;

    public Action onInterstitialClosed;

    public Action onInterstitialClicked;

    public Action onRewardVideoClicked;
    

    /// <summary>
    /// Time.realtimeSinceStartup at the moment the last request of that type was sent; the
    /// analytics helpers subtract it to get the load duration and then reset it to 0.
    /// </summary>
    private float interstitialTime;
    private float videoTime;

    /// <summary>
    /// Each flag is true from a sent load request until that type's success or failure callback,
    /// and it makes the matching load method refuse another request.
    /// </summary>
    bool isLoadingInterstitial;
    bool isLoadingRewardVideo;
    bool isLoadingBanner;

    /// <summary>
    /// Pending retries; each load method cancels its own timer before trying, so a direct call
    /// replaces a queued retry.
    /// </summary>
    Timer interstitialTimer;
    Timer rewardVideoTimer;
    Timer bannerTimer;

    /// <summary>
    /// Set by ShowRewardVideo; OnAdClosed runs the close listener and reload only while it is set.
    /// </summary>
    bool rewardShowed;
    /// <summary>
    /// Set on a standard banner load success and cleared by RemoveBanner; only the load that finds
    /// it false shows the banner automatically.
    /// </summary>
    bool bannerLoadSuccessed;
    bool bannerShowing;

    /// <summary>
    /// Kind of banner used by the last sent ShowBanner request; while true, HideBanner and
    /// ReshowBanner do nothing and IsBannerLoadSuccessed returns false.
    /// </summary>
    bool isUseNativeBanner;

    /// <summary>
    /// Becomes true only on a Controller load success; until then every load method reschedules
    /// itself every 5 seconds.
    /// </summary>
    bool initSuccessed;

    /// <summary>
    /// Runs setup in Awake so the adapter exists before any Start method in the same scene asks for
    /// ads.
    /// </summary>
    void Awake() {
        instance = this;
        InitInterface();
    }

    void InitInterface() {
        // onCreate receives the ids first, then initInterface registers the callbacks.
        _ajc = new AndroidJavaObject("com.pelvavik.hawksdk.PELVAVIK_ADS_Adapter");
        // The cast requires LocalData's idConfig to be a PelvavikIDConfig; any other runtime type
        // throws InvalidCastException.
        PelvavikIDConfig idc = (PelvavikIDConfig)LocalData.Instance.idConfig;
        PELVAVIK_Ads.Protocol_ID id = new Protocol_ID() {
            app_key = idc.app_key, banner_ad_unitid = idc.banner_ad_unitid, native_banner_ad_unitid = idc.native_banner_ad_unitid,
            reward_ad_unitid = idc.reward_ad_unitid, intersitial_ad_unitid = idc.intersitial_ad_unitid,
            testDeviceID_FaceBook = "YOUR_FACEBOOK_TEST_DEVICE_ID", testDeviceID_ADMob = "YOUR_ADMOB_TEST_DEVICE_ID", app_package = idc.app_package,
            openDebugMode = idc.openDebugMode
        };
        _ajc.Call("onCreate", JsonHelper.SerializeObject(id));


        // Each string must equal a public method name on this class and gameObjectName must be
        // this object's name, so renaming either side silently stops those callbacks.
        PELVAVIK_Ads.Protocol_CallBackStr call = new PELVAVIK_Ads.Protocol_CallBackStr() {
            gameObjectName = this.name, penetrate = "BANNER",
            onAdLoadSuccess = "OnAdLoadSuccess",
            onAdLoadFailed = "OnAdLoadFailed",
            onAdShow = "OnAdShow",
            onAdClicked = "OnAdClicked",
            onAdClosed = "OnAdClosed",
            onAdShowFinish = "OnAdShowFinish",
            onAdOpen = "OnAdOpen"
        };
        _ajc.Call("initInterface", JsonHelper.SerializeObject(call));

    }

    /// <summary>
    /// Returns false before the adapter exists; otherwise the adapter answers for the given type's
    /// int Value.
    /// </summary>
    public bool IsLoaded(ADS_Type _type) {
        if (_ajc == null) {
            return false;
        }
        PELVAVIK_Ads.Protocol_CallBackStr call = new Protocol_CallBackStr() {
            ad_type = _type.Value
        };
        return _ajc.Call<bool>("isLoaded", JsonHelper.SerializeObject(call));
    }

    /// <summary>
    /// Load, Show and both Destroy overloads send the type's int Value plus an optional penetrate
    /// string; the callback handlers switch on the ad_type they receive against the ADS_Type
    /// constants.
    /// </summary>
    void Load(ADS_Type _type, string penetrate = "") {
        PELVAVIK_Ads.Protocol_CallBackStr call = new Protocol_CallBackStr() {
            ad_type = _type.Value, penetrate = penetrate
        };
        LogUtil.Log("加载类型 - " + _type.Value);
        _ajc.Call("LoadAd", JsonHelper.SerializeObject(call));
    }

    void Show(ADS_Type _type, string penetrate = "") {
        PELVAVIK_Ads.Protocol_CallBackStr call = new Protocol_CallBackStr() {
            ad_type = _type.Value, penetrate = penetrate
        };
        _ajc.Call("Show", JsonHelper.SerializeObject(call));
    }

    void Destroy(ADS_Type _type, string penetrate = "")
    {
        PELVAVIK_Ads.Protocol_CallBackStr call = new Protocol_CallBackStr()
        {
            ad_type = _type.Value,
            penetrate = penetrate
        };
        _ajc.Call("Destroy", JsonHelper.SerializeObject(call));
    }

    void Destroy()
    {
        _ajc.Call("DestroyAll");
    }

    /// <summary>
    /// Nothing calls this.
    /// </summary>
    string GetKeyAndID() {
        string result = string.Empty;

        result+= "YOUR_KEY_1" + "___" ;
        result+= "YOUR_KEY_2" + "___" ;
        result+= "YOUR_KEY_3" + "___" ;
        result+= "YOUR_KEY_4" + "___" ;
        result+= "YOUR_KEY_5" + "___";
        result+= "YOUR_KEY_6";
        
        return result;
    }


    /// <summary>
    /// The adapter calls this with a JSON Protocol_CallBackStr. A Controller success unblocks all
    /// load methods, and type values outside these cases are ignored.
    /// </summary>
    public void OnAdLoadSuccess(string callBackStr) {

        Protocol_CallBackStr call = JsonHelper.DeserializeObject<Protocol_CallBackStr>(callBackStr);

        switch (call.ad_type) {
            case ADS_Type.Controller_val:
                initSuccessed = true;
                break;
            case ADS_Type.Interstitial_val:

                isLoadingInterstitial = false;

                LogUtil.LogError("[TestInfo] 插页广告加载成功: PELVAVIK_Ads");

                OnInterstitialLoadSuccessAnalytics();

                break;
            case ADS_Type.RewardVideo_val:

                isLoadingRewardVideo = false;

                LogUtil.LogError("[TestInfo] 视频广告加载成功: PELVAVIK_Ads");

                OnRewardVideoLoadSuccessAnalytics();

                break;
            case ADS_Type.Banner_val:


                LogUtil.LogError("[TestInfo] banner广告加载成功:PELVAVIK_Ads");

                // Only the first standard banner success after startup or after RemoveBanner is
                // shown, at BOTTOM; later successes only update flags and notify.
                if (!bannerLoadSuccessed) {
                    Show(ADS_Type.Banner, "BOTTOM");
                    bannerShowing = true;
                }
                bannerLoadSuccessed = true;
                isLoadingBanner = false;

                if (onBannerLoadResult != null) {
                    onBannerLoadResult(true);
                }

                OnBannerLoadSuccessAnalytics();

                break;
            // A native banner success marks the banner as showing without a Show call here and
            // leaves bannerLoadSuccessed unchanged.
            case ADS_Type.Native_Banner_val:

                LogUtil.LogError("[TestInfo] Native banner广告加载成功:PELVAVIK_Ads");
                bannerShowing = true;
                isLoadingBanner = false;

                if (onBannerLoadResult != null)
                {
                    onBannerLoadResult(true);
                }

                OnBannerLoadSuccessAnalytics();

                break;
        }

    }

    /// <summary>
    /// For each failed type this clears the loading flag so the scheduled retry is not refused,
    /// logs penetrate as the error code, and usually schedules a retry 10 seconds later.
    /// </summary>
    public void OnAdLoadFailed(string callBackStr) {


        Protocol_CallBackStr call = JsonHelper.DeserializeObject<Protocol_CallBackStr>(callBackStr);

        switch (call.ad_type) {
            // After a Controller failure, load methods keep rescheduling every 5 seconds.
            case ADS_Type.Controller_val:
                initSuccessed = false;
                break;
            case ADS_Type.Interstitial_val:

                LogUtil.LogError("[TestInfo] 插页广告加载失败: ErrorCode: " + call.penetrate);

                isLoadingInterstitial = false;

                interstitialTimer = Timer.Register(10, () => {
                    LoadInterstitial();
                });



                OnInterstitialLoadFailedAnalytics(call.penetrate);
                break;
            case ADS_Type.RewardVideo_val:

                LogUtil.LogError("[TestInfo] 视频广告加载失败: ErrorCode: " + call.penetrate);

                isLoadingRewardVideo = false;

                rewardVideoTimer = Timer.Register(10, () => {
                    LoadRewardedVideo();
                });


                OnRewardVideoLoadFailedAnalytics(call.penetrate);
                break;
            case ADS_Type.Banner_val:

                LogUtil.LogError("[TestInfo] banner广告加载失败:" + call.penetrate);

                isLoadingBanner = false;

                if(onBannerLoadResult!=null){
                    onBannerLoadResult(false);
                }

                // The retry calls ShowBanner with its defaults, so it requests a standard banner
                // with index 0.
                bannerTimer = Timer.Register(10, () => {
                    ShowBanner();
                });



                break;
            case ADS_Type.Native_Banner_val:

                LogUtil.LogError("[TestInfo] NativeBanner广告加载失败:" + call.penetrate);

                isLoadingBanner = false;

                if (onBannerLoadResult != null)
                {
                    onBannerLoadResult(false);
                }

                // A native banner retry is scheduled only when the error code string is "0"; that
                // retry requests a native banner with index 0.
                if (call.penetrate.Equals("0"))
                {
                    bannerTimer = Timer.Register(10, () =>
                    {
                        ShowBanner(true);

                    });
                }


                break;
        }

    }

    /// <summary>
    /// Only banner shows are handled, and only by logging.
    /// </summary>
    public void OnAdShow(string callBackStr) {
        Protocol_CallBackStr call = JsonHelper.DeserializeObject<Protocol_CallBackStr>(callBackStr);

        switch(call.ad_type)
        {
            case ADS_Type.Banner_val:
                AndroidLogE.E("banner被展示");
                break;
        }

    }

    /// <summary>
    /// Forwards clicks to the matching Action when one is set; native banner clicks are not
    /// forwarded.
    /// </summary>
    public void OnAdClicked(string callBackStr) {

        Protocol_CallBackStr call = JsonHelper.DeserializeObject<Protocol_CallBackStr>(callBackStr);
        
        switch(call.ad_type)
        {
            case ADS_Type.Interstitial_val:
                if(onInterstitialClicked != null)
                {
                    onInterstitialClicked();
                }
                break;
            case ADS_Type.RewardVideo_val:
                if (onRewardVideoClicked != null)
                {
                    onRewardVideoClicked();
                }
                break;
            case ADS_Type.Banner_val:
                if (onBannerClicked != null)
                {
                    onBannerClicked();
                }
                break;
        }
    }

    public void OnAdClosed(string callBackStr) {
 
        Protocol_CallBackStr call = JsonHelper.DeserializeObject<Protocol_CallBackStr>(callBackStr);

        switch (call.ad_type) {
            // Listeners are notified first, and then the next interstitial load starts.
            case ADS_Type.Interstitial_val:

                if (onInterstitialClosed != null) {
                    onInterstitialClosed();
                }

                LoadInterstitial();

                break;
            case ADS_Type.RewardVideo_val:

                AndroidLogE.E("获取到关闭结果");

                // When rewardShowed is false the close is only logged: no listener is called and
                // no reload starts.
                if (rewardShowed) {

                    // Cleared before the listener runs, so a repeated close report for the same
                    // showing falls through to logging only.
                    rewardShowed = false;

                    if (onRewardVideoClose != null) {
                        AndroidLogE.E("开始调用关闭回调");
                        onRewardVideoClose();
                        AndroidLogE.E("结束调用关闭回调");
                    }

                    LoadRewardedVideo();

                    LogUtil.LogError("[TestInfo] 视频广告关闭回调");

                }

                AndroidLogE.E("已执行关闭结果");

                break;
            case ADS_Type.Banner_val:

                break;
            case ADS_Type.Native_Banner_val:

                break;
        }


    }

    /// <summary>
    /// The reward is reported here, separately from the close in OnAdClosed; listeners receive the
    /// literal string PELVAVIK_Ads.
    /// </summary>
    public void OnAdShowFinish(string callBackStr) {

        Protocol_CallBackStr call = JsonHelper.DeserializeObject<Protocol_CallBackStr>(callBackStr);

        switch (call.ad_type) {
            case ADS_Type.Interstitial_val:

                break;
            case ADS_Type.RewardVideo_val:

                if (onRewardVideoComplete != null) {
                    onRewardVideoComplete("PELVAVIK_Ads");
                }

                LogUtil.LogError("[TestInfo] 视频广告奖励回调");

                break;
            case ADS_Type.Banner_val:

                break;
            case ADS_Type.Native_Banner_val:

                break;
        }
    }

    /// <summary>
    /// Registered as the onAdOpen callback; it takes no action.
    /// </summary>
    public void OnAdOpen(string callBackStr){

    }

    /// <summary>
    /// Runs checks in order: already loading returns; a pending retry is cancelled; no network
    /// retries in 10 s; not initialized retries in 5 s. Otherwise it stamps interstitialTime, sends
    /// the request and sets the loading flag. The flag is set only on that last path, so both retry
    /// paths leave it false and the timer's own call is not refused.
    /// </summary>
    public void LoadInterstitial() {

        if (isLoadingInterstitial) {
            LogUtil.LogError("[TestInfo] 插页广告不加载:正在进行广告加载，不能重复发起请求");
            return;
        }

        if (interstitialTimer != null) {
            interstitialTimer.Cancel();
            interstitialTimer = null;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable) {

            LogUtil.LogError("[TestInfo] 插页广告不加载:无网络");

            interstitialTimer = Timer.Register(10, () => {
                LoadInterstitial();
            });

            return;
        }

        if (initSuccessed) {
            interstitialTime = Time.realtimeSinceStartup;
            Load(ADS_Type.Interstitial);
        } else {
            interstitialTimer = Timer.Register(5, () => {
                LoadInterstitial();
            });
            return;
        }

        isLoadingInterstitial = true;

    }

    /// <summary>
    /// Follows the same sequence as LoadInterstitial, using the reward-video flag, timer and
    /// videoTime.
    /// </summary>
    public void LoadRewardedVideo() {

        if (isLoadingRewardVideo) {
            LogUtil.LogError("[TestInfo] 视频广告不加载：正在加载视频广告");
            return;
        }

        if (rewardVideoTimer != null) {
            rewardVideoTimer.Cancel();
            rewardVideoTimer = null;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable) {

            LogUtil.LogError("[TestInfo] 视频广告不加载：无网络");

            rewardVideoTimer = Timer.Register(10, () => {
                LoadRewardedVideo();
            });

            return;
        }

        if (initSuccessed) {
            videoTime = Time.realtimeSinceStartup;
            Load(ADS_Type.RewardVideo);
        } else {
            rewardVideoTimer = Timer.Register(5, () => {
                LoadRewardedVideo();
            });
            return;
        }
        isLoadingRewardVideo = true;
    }

    /// <summary>
    /// Returns false without starting a load when nothing is ready; OnAdClosed starts the next load
    /// after each video shown here.
    /// </summary>
    public bool ShowRewardVideo() {
        if (IsLoaded(ADS_Type.RewardVideo)) {

            rewardShowed = true;

            Show(ADS_Type.RewardVideo);

            LogUtil.LogWarning("[TestInfo] 视频广告显示:PELVAVIK_Ads");

            return true;

        }

        return false;

    }

    /// <summary>
    /// Shows only if the adapter reports an interstitial loaded; OnAdClosed queues the next load.
    /// </summary>
    public bool ShowInterstitial() {
        if (IsLoaded(ADS_Type.Interstitial)) {

            Show(ADS_Type.Interstitial);

            LogUtil.LogWarning("[TestInfo] 插页广告显示:PELVAVIK_Ads");

            return true;
           

        }

        return false;
    }

    /// <summary>
    /// Requests a banner load rather than showing one; display happens in OnAdLoadSuccess. Its
    /// checks match LoadInterstitial, and its retries pass the same arguments. A native request
    /// sends index as penetrate and a standard one sends "0".
    /// </summary>
    public void ShowBanner(bool isUseNativeAd = false, int index = 0) {

        if (isLoadingBanner) {
            LogUtil.LogError("[TestInfo] banner广告不加载:正在加载banner广告");
            return;
        }

        if (bannerTimer != null) {
            bannerTimer.Cancel();
            bannerTimer = null;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable) {

            LogUtil.LogError("[TestInfo] banner广告不加载:无网络");

            bannerTimer = Timer.Register(10, () => {
                ShowBanner(isUseNativeAd, index);
            });

            return;
        }

        // isUseNativeBanner is updated only further down, so this check uses the previous
        // request's kind. For example, after a loaded standard banner, a native request returns
        // here, while after a native request nothing is blocked.
        if (IsBannerLoadSuccessed()) {
            return;
        }

        if (!initSuccessed) {
            bannerTimer = Timer.Register(5, () => {
                ShowBanner(isUseNativeAd, index);
            });
            return;
        }

        // Recorded only when a request is actually sent.
        isUseNativeBanner = isUseNativeAd;

        if (isUseNativeAd)
        {
            Load(ADS_Type.Native_Banner,  index + "");
        }
        else{
            Load(ADS_Type.Banner, 0.ToString());
        }


        isLoadingBanner = true;

    }

    /// <summary>
    /// Hides a showing standard banner through the adapter's pause call; native banners and already
    /// hidden banners are left alone.
    /// </summary>
    public void HideBanner() {

        if (isUseNativeBanner) {
            return;
        }

        if (_ajc == null || !bannerShowing) {
            return;
        }
        
        AndroidLogE.E("pause - true");

        bannerShowing = false;

        _ajc.Call("pause");
    }

    /// <summary>
    /// Mirror of HideBanner: resumes a hidden standard banner and marks it showing.
    /// </summary>
    public void ReshowBanner() {

        if (isUseNativeBanner)
        {
            return;
        }

        if (_ajc == null || bannerShowing) {
            return;
        }

        AndroidLogE.E("pause - false");
        
        bannerShowing = true;

        _ajc.Call("resume");

    }

    /// <summary>
    /// Always false while native banners are in use, so the ShowBanner guard never stops a request
    /// after a native one.
    /// </summary>
    public bool IsBannerLoadSuccessed() {

        if (isUseNativeBanner) {
            return false;
        }

        return bannerLoadSuccessed;

    }

    /// <summary>
    /// Destroys whichever banner kind the last request used and notifies onBannerRemoved; it
    /// returns with nothing changed while the adapter is null.
    /// </summary>
    public void RemoveBanner(int index) {

        if (_ajc == null) {
            return;
        }

        // Clearing the flags lets the next ShowBanner load and show again; index is not used.
        bannerLoadSuccessed = false;
        bannerShowing = false;

        if (!isUseNativeBanner) {
            Destroy(ADS_Type.Banner);
        }
        else{
            Destroy(ADS_Type.Native_Banner);
        }
 
        if (onBannerRemoved != null) {
            onBannerRemoved();
        }
    }

    /// <summary>
    /// Calls DestroyAll on the adapter when this component is destroyed.
    /// </summary>
    public void OnDestroy() {
        if (_ajc == null) {
            return;
        }
        Destroy();
    }

    /// <summary>
    /// Logs a banner load to Firebase through PbAnalytics with a fixed Owner value and no timing.
    /// </summary>
    void OnBannerLoadSuccessAnalytics() {

        if (!upAnalytics) {
            return;
        }

        Dictionary<string, object> parameters = new Dictionary<string, object>() {
            {"Owner", "HAWK没有回调参数"}
        };

        PbAnalytics.LogAppEvent(enFirebase.ads_banner, parameters);

    }

    /// <summary>
    /// Sends one success record to Firebase, with object values and Time as a float, and the same
    /// record to Umeng, with string values and Time from ToString. For example, a request at 12.0 s
    /// and a success at 15.5 s give Time 3.5.
    /// </summary>
    void OnRewardVideoLoadSuccessAnalytics() {

        if (!upAnalytics) {
            return;
        }

        // videoTime is set when LoadRewardedVideo sends the request, so this is the load duration.
        float loadTime = Time.realtimeSinceStartup - videoTime;
        // After this reset, a callback with no new request measures from 0 and reports the full
        // time since startup.
        videoTime = 0;

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("Owner", "HAWK没有回调参数");
        parameters.Add("Type", "Video");
        parameters.Add("State", "Success");
        parameters.Add("Time", loadTime);
        PbAnalytics.LogAppEvent(enFirebase.ads_request, parameters);

        Dictionary<string, string> para = new Dictionary<string, string>();
        para.Add("Owner", "HAWK没有回调参数");
        para.Add("Type", "Video");
        para.Add("State", "Success");
        para.Add("Time", loadTime.ToString());
        Umeng.Analytics.Event("ads_request", para);
    }

    /// <summary>
    /// Interstitial version of the success record, timed from interstitialTime.
    /// </summary>
    void OnInterstitialLoadSuccessAnalytics() {

        if (!upAnalytics) {
            return;
        }

        float loadTime = Time.realtimeSinceStartup - interstitialTime;
        interstitialTime = 0;

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("Owner", "HAWK没有回调参数");
        parameters.Add("Type", "Interstitial");
        parameters.Add("State", "Success");
        parameters.Add("Time", loadTime);
        PbAnalytics.LogAppEvent(enFirebase.ads_request, parameters);

        Dictionary<string, string> para = new Dictionary<string, string>();
        para.Add("Owner", "HAWK没有回调参数");
        para.Add("Type", "Interstitial");
        para.Add("State", "Success");
        para.Add("Time", loadTime.ToString());
        Umeng.Analytics.Event("ads_request", para);
    }


    /// <summary>
    /// Failure records leave out Owner and put the adapter's error code into State, e.g. "PELVAVIK
    /// ErrorCode: 3" for code 3.
    /// </summary>
    void OnRewardVideoLoadFailedAnalytics(string code) {
        if (!upAnalytics) {
            return;
        }
        float loadTime = Time.realtimeSinceStartup - videoTime;
        videoTime = 0;

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("Type", "Video");
        parameters.Add("State", "PELVAVIK ErrorCode: " + code);
        parameters.Add("Time", loadTime);
        PbAnalytics.LogAppEvent(enFirebase.ads_request, parameters);

        Dictionary<string, string> para = new Dictionary<string, string>();
        para.Add("Type", "Video");
        para.Add("State", "PELVAVIK ErrorCode: " + code);
        para.Add("Time", loadTime.ToString());
        Umeng.Analytics.Event("ads_request", para);
    }

    /// <summary>
    /// Interstitial failure record, built the same way from interstitialTime.
    /// </summary>
    void OnInterstitialLoadFailedAnalytics(string code) {

        if (!upAnalytics) {
            return;
        }

        float loadTime = Time.realtimeSinceStartup - interstitialTime;
        interstitialTime = 0;

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("Type", "Interstitial");
        parameters.Add("State", "PELVAVIK ErrorCode: " + code);
        parameters.Add("Time", loadTime);
        PbAnalytics.LogAppEvent(enFirebase.ads_request, parameters);

        Dictionary<string, string> para = new Dictionary<string, string>();
        para.Add("Type", "Interstitial");
        para.Add("State", "PELVAVIK ErrorCode: " + code);
        para.Add("Time", loadTime.ToString());
        Umeng.Analytics.Event("ads_request", para);
    }

    #region Interface IAdsInterstitialHandle
    /// <summary>
    /// These explicit interface properties read and write the same public Action fields, so
    /// assigning through the interface or through the field replaces the same single handler.
    /// </summary>
    Action IAdsInterstitialHandle.OnInterstitialClosed
    {
        get { return onInterstitialClosed; }
        set { onInterstitialClosed = value; }
    }

    Action IAdsInterstitialHandle.OnInterstitialClicked
    {
        get { return onInterstitialClicked; }
        set { onInterstitialClicked = value; }
    }
    #endregion

    #region Interface IAdsRewardVideoHandle
    Action IAdsRewardVideoHandle.OnRewardVideoClose
    {
        get { return onRewardVideoClose; }
        set { onRewardVideoClose = value; }
    }

    Action<string> IAdsRewardVideoHandle.OnRewardVideoComplete
    {
        get { return onRewardVideoComplete; }
        set { onRewardVideoComplete = value; }
    }

    Action IAdsRewardVideoHandle.OnRewardVideoClicked
    {
        get { return onRewardVideoClicked; }
        set { onRewardVideoClicked = value; }
    }
    #endregion

    #region Interface IAdsBannerHandle
    Action<bool> IAdsBannerHandle.OnBannerLoadResult
    {
        get { return onBannerLoadResult; }
        set { onBannerLoadResult = value; }
    }

    Action IAdsBannerHandle.OnBannerRemoved
    {
        get { return onBannerRemoved; }
        set { onBannerRemoved = value; }
    }

    Action IAdsBannerHandle.OnBannerClicked
    {
        get { return onBannerClicked; }
        set { onBannerClicked = value; }
    }
    #endregion

    #region Interface implementation
    /// <summary>
    /// The interface methods below forward to the public methods and helpers above.
    /// </summary>
    bool IAdsInterstitialHandle.IsInterstitialLoaded()
    {
        return IsLoaded(ADS_Type.Interstitial);
    }

    bool IAdsRewardVideoHandle.IsRewardVideoLoaded()
    {
        return IsLoaded(ADS_Type.RewardVideo);
    }

    /// <summary>
    /// Returns true without consulting the adapter or any banner flag.
    /// </summary>
    bool IAdsBannerHandle.IsBannerLoaded()
    {
        return true;
    }

    bool IAdsBannerHandle.IsBannerShowing()
    {
        return bannerShowing;
    }

    void IAdsInterstitialHandle.LoadInterstitial()
    {
        LoadInterstitial();
    }

    void IAdsRewardVideoHandle.LoadRewardedVideo()
    {
        LoadRewardedVideo();
    }

    /// <summary>
    /// The interface's load-and-show always requests a native banner with index 0.
    /// </summary>
    void IAdsBannerHandle.LoadAndShowBanner()
    {
        ShowBanner(true);
    }

    bool IAdsInterstitialHandle.ShowInterstitial()
    {
        return ShowInterstitial();
    }

    bool IAdsRewardVideoHandle.ShowRewardVideo()
    {
        return ShowRewardVideo();
    }

    void IAdsInterstitialHandle.DestoryInterstitial()
    {
        Destroy(ADS_Type.Interstitial);
    }

    void IAdsRewardVideoHandle.DestoryRewardVideo()
    {
        Destroy(ADS_Type.RewardVideo);
    }

    /// <summary>
    /// Goes through RemoveBanner, so it also clears the banner flags and fires onBannerRemoved.
    /// </summary>
    void IAdsBannerHandle.DestoryBanner()
    {
        RemoveBanner(0);
    }

    void IAdsBannerHandle.HideBanner()
    {
        HideBanner();
    }

    void IAdsBannerHandle.ReshowBanner()
    {
        ReshowBanner();
    }
    #endregion

}
