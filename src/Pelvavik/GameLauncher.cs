/*
 * Runs the startup chain through callbacks. The Start coroutine sets up SDKs, core singletons and
 * stored version state, then hands control to PatchManager, which calls onStart. onStart
 * initializes game configuration and asks ServerConfig for server data; its callback,
 * onInitDataConfig, loads player data, dialogs, lock state and ads, then enters the home screen.
 * LauncherView progress rises from 5 to 100 along the way. The upgrade flags computed in Start are
 * kept in fields and read only in onInitDataConfig, after GameData is loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AppsflyerPlugin;
using AppsflyerSDK;
using MiniJSON;
using Firebase.Analytics;
using UnityEngine;

namespace Pelvavik
{
    public class GameLauncher : BaseMonoSingleton<GameLauncher>
    {
        /// <summary>
        /// Passed unchanged to GameConfig.Initialize together with the game lists.
        /// </summary>
        [SerializeField]
        private string iv;

        [SerializeField]
        private string key;

        public GameObject debugViewPrefab;

        /// <summary>
        /// Set in Start when the stored version differs from Application.version, which includes a
        /// first install, and read in onInitDataConfig.
        /// </summary>
        bool isUpgradeVersion;
        string fromVersion;
        string toVersion;

        GameLauncherConfig clientConfig;

        IEnumerator Start()
        {
            // Needs GameLauncherConfigCtl's Awake to have set its Instance before this Start runs.
            clientConfig = GameLauncherConfigCtl.Instance.gameLauncherConfig;

            LauncherView.Instance.SetActive(true);

            Input.multiTouchEnabled = false;
            ClientVersion.IsTestClient = clientConfig.isTest;

            LauncherView.SetProgress("初始化Fb", 5, 0.2f);
            yield return null;
            // The predicate returns true on its first evaluation, so the SDK setup runs exactly
            // once. Any exception is logged and reported, and the launch goes on.
            yield return new WaitUntil(
                ()=>
                {
                    try
                    {
                        FBAnalytics.enGameChannel = clientConfig.gameChannel;
                        FBAnalytics.init(()=>{
                            PbAnalytics.LogAppEvent(enFirebase.on_begin_loading, new Dictionary<string, object>(){
                                {"isTest", ClientVersion.IsTestClient.ToString()}
                            });
                        });

                        string appKey = string.Empty;
                        appKey = string.Empty;
                        Umeng.Analytics.StartWithAppKeyAndChannelId(appKey,clientConfig.gameChannel.ToString());

                        if(clientConfig.isTest){
                            LogUtil.LogError("[TestInfo] GA device info:"+Umeng.Analytics.GetDeviceInfo());
                        }
                    }
                    catch (Exception e)
                    {
                        LogUtil.LogException(e);
                        ReportError.Report("GameLauncher.InitSdk:" + e.Message);
                    }
                    return true;
                }
            );



            Umeng.Analytics.Event("load_start");
            // UIManager, ContextManager and HUIEventManager are created here, before anything
            // later in the chain uses them.
            Singleton<UIManager>.Create();

            Singleton<ContextManager>.Create();

            Singleton<HUIEventManager>.Create();

            PromotionUtil.instance.init (Application.productName, Application.platform == RuntimePlatform.IPhonePlayer ? "2" : "1");

            LauncherView.SetProgress("基础库", 10, 0.2f);
            MonoSingleton<NetManager>.Instance.Initialize(clientConfig.httpTimeOut);
            Singleton<ReportError>.Instance.Initialize(clientConfig.isTest);
            MonoSingleton<DownLoadManager>.Instance.Initialize(clientConfig.maxDownloads, clientConfig.maxErrorDownloads, clientConfig.useLog);
            ConfigVersion.Initialize();

            // Both stored values are read before the possible wipe below, so the later checks
            // still compare against the previous install.
            string versionCode = HPrefs.GetValue<string>("VersionCode");
            bool appIsTest = HPrefs.GetValue<bool>("AppIsTest");
            if( !HPrefs.HasKey("PelvavikPuzzleBox") ){
                HPrefs.SetValue<int>("PelvavikPuzzleBox", 123321);
                if(clientConfig.useLog)
                    LogUtil.LogError("new player!!");
            }
            // test服和正式服切换，将testId重置，帐号不同，原始数据会导致登录错误
            if( appIsTest != clientConfig.isTest){
                LogUtil.LogError("[TestInfo]test版本切换,清除所有数据");
                PlayerPrefs.DeleteAll();
            }

            bool isNew = string.IsNullOrEmpty(versionCode);
            // Example: stored 1.2.0 and app 1.3.0 rewrites the version and test files and prefs,
            // and marks an upgrade from 1.2.0 to 1.3.0. A first install, with no stored code, is
            // also marked as an upgrade, from the missing value.
            if(isNew || versionCode != Application.version || appIsTest != clientConfig.isTest ){
                FileHelper.WriteAllText(PathHelper.VERSION_FILEPATH, Application.version);
                FileHelper.WriteAllText(PathHelper.APP_IS_TEST_FILEPATH, clientConfig.isTest? "1":"0");
                HPrefs.SetValue<bool>("AppIsTest", clientConfig.isTest);
                HPrefs.SetValue<string>("VersionCode", Application.version);

                // 版本变化
                if( appIsTest != clientConfig.isTest){
                    onBeforeApplicationUpgrade(versionCode, Application.version);
                }
                if( versionCode != Application.version ){
                    isUpgradeVersion = true;
                    fromVersion = versionCode;
                    toVersion = Application.version;
                    ClientVersion.SetUpgrade(isUpgradeVersion, fromVersion, toVersion);
                }
            }

            LauncherView.SetProgress("初始化语言库", 20, 0.2f);
            MonoSingleton<LanguagesManager>.Instance.Initialize();
            yield return null;

            LauncherView.SetProgress("预加载资源", 25, 0.2f);
            // preload
            yield return StartCoroutine(Singleton<UIManager>.Instance.PreLoadObject<GameObject>(UIType.HomeView));

            LauncherView.SetProgress("开始更新", 30, 0.2f);
            // PatchManager resumes the chain by calling onStart with the fresh and cached game
            // lists. Start itself goes on with the lines below.
            MonoSingleton<PatchManager>.Instance.Initialize(onStart, clientConfig.isTest, clientConfig.useLog, clientConfig.devMode);

            if(clientConfig.isTest)
            {
                GameObject go = Instantiate(debugViewPrefab);
                DebugView debugView = go.GetComponent<DebugView>();
                debugView.SetTestServer(clientConfig.isTest);
                debugView.SetDevMode(clientConfig.devMode);
            }

            // AppsFlyer is set up from LocalData's id config as the last step of Start.
            AppsFlyer.setAppID(LocalData.Instance.idConfig.app_package);
            AppsFlyer.init(LocalData.Instance.idConfig.appsFlyer_key,"AppsFlyerTrackerCallbacks");

        }

        void onStart(ResponseGames resGames, ResponseGames cacheGames)
        {
            LauncherView.SetProgress("初始化游戏配置", 50, 0.2f);
            Singleton<GlobalGameController>.Instance.Initialize(clientConfig.globalGameConfig);
            Singleton<GameConfig>.Instance.Initialize(resGames, cacheGames, iv, key, clientConfig.useLog);

            LauncherView.SetProgress("初始化云端配置", 60, 0.2f);
            MonoSingleton<ServerConfig>.GetInstance().Initialize(clientConfig.isTest, (serverData) => {
                onInitDataConfig(resGames, cacheGames, serverData);
            }, clientConfig.useLog);
        }

        void onInitDataConfig(ResponseGames resGames, ResponseGames cacheGames, ServerData serverData)
        {
            // Either game list is enough. With both lists null, or with no server data, the launch
            // stops here and the home screen is never entered.
            if (resGames == null && cacheGames == null)
            {
                PelvavikLog.LogError("游戏启动失败，没有合适的关卡配置数据");
                return;
            }

            if (serverData == null)
            {
                PelvavikLog.LogError("进入游戏失败，没有合适的游戏配置数据!!");
                return;
            }

            LauncherView.SetProgress("初始化历史数据", 70, 0.2f);
            // 先初始化历史数据，不然要和新端互通，让历史数据过来也挺麻烦的
            GameData.Instance.Initialize( serverData ); 
            MonoSingleton<ChallengeController>.Instance.Init();

            if(isUpgradeVersion){
                onAfterApplicationUpgrage(fromVersion, toVersion);
            }

            // The dialog logic receives these five providers in this order.
            MonoSingleton<DialogLogic>.Instance.Initialize(new IDiaplayDialog[]{
                    MonoSingleton<NewFeaturesLogic>.Instance,
                    MonoSingleton<UnlockGameLogic>.Instance,
                    MonoSingleton<NewPlayerRewardLogic>.Instance,
                    MonoSingleton<GamePlayTimeLogic>.Instance,
                    MonoSingleton<DiscountLogic>.Instance
                } );
            MonoSingleton<NewPlayerRewardLogic>.Instance.Initialize( serverData.newPlayerReward.GetRewards() );
            MonoSingleton<LocalNotificationManager>.Instance.Initialize();


            PbAnalytics.LogAppEvent(enFirebase.on_end_loading, new Dictionary<string, object>(){
                {"isTest", ClientVersion.IsTestClient.ToString()}
            });

            // At 100 percent the home scene is loaded, then the launcher view is hidden and
            // HomeContext is pushed.
            LauncherView.SetProgress("进入游戏", 100, 0.2f, () =>
            {
                PelvavikSceneManager.DelayLoadToHome(0, false, () => {
                    LauncherView.Instance.SetActive(false);
                    Singleton<ContextManager>.Instance.Push(new HomeContext());
                });
            });

            MonoSingleton<GameLockData>.Instance.updateLockState();
            // The daily and play-time timers start only after player data is loaded.
            MonoSingleton<TaskManager>.GetInstance().startDailyTimer();
            MonoSingleton<TaskManager>.GetInstance().starGameTimeCounter();

            // In-house promotions load only when the server's ad settings enable them.
            if( MonoSingleton<ServerConfig>.GetInstance().GetServerData().adsettings.IsInnerAdsSwitchOn() ){
                PromotionUtil.instance.load ();
            }

            AdsManager.Instance.loadInterstitial(0,true);
            AdsManager.Instance.loadRewardVideo(0);
            AdsManager.Instance.LoadBanner();

            // see test case 3710
            TextAsset adchannel= Resources.Load<TextAsset>("UpChannel");
            if(adchannel!=null && !adchannel.text.Trim().Split(' ')[0].Equals("不上报") )
            {
                AndroidLogE.E("下载渠道来自小米");
                AppsFlyer.trackRichEvent(adchannel.text.Trim().Split(' ')[0],new Dictionary<string, string>());

            }
        }


        void onBeforeApplicationUpgrade(string from, string to)
        {
            // Both version arguments are unused; all cache files are deleted.
            FileHelper.DeleteAllCacheFiles();
        }


        void onAfterApplicationUpgrage(string fromVersion, string toVersion)
        {
            // Upgrades from 1.3.0 or 1.3.1 swap the stored data of NUMBERLINK and SUDOKU, logging
            // GameData as JSON before and after.
            if( fromVersion == "1.3.0" || fromVersion == "1.3.1")
            {
                // 13特殊处理
                LogUtil.LogError("SectionDataProgress0:"+JsonHelper.SerializeObject(GameData.Instance));
                GameData.SwapGameData(GameType.NUMBERLINK, GameType.SUDOKU);
                LogUtil.LogError("SectionDataProgress1:"+JsonHelper.SerializeObject(GameData.Instance));
            }
        }

    }
}
