/*
 * Runs a launch-time patch: it fetches a level config and a server config over HTTP, saves
 * whichever arrived, downloads any level section files not yet present, and reports the outcome
 * once through the callback given to Initialize. Initialize must run first; it loads the stored
 * config versions and calls BeginUpdate. Each config reply bumps ContextHttpCount, whose setter
 * queues _onContextHttpCountChanged on the main thread. That handler fails on any recorded error,
 * or after both replies moves on to tryUpdateLevelConfig, whose downloads report back one by one
 * until the last saves and finishes. A realtime timeout coroutine guards both phases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Pelvavik.Analytics;
using Pelvavik;
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;

namespace Pelvavik
{
    /// <summary>
    /// Pairs a section to download with the game it belongs to; downLoadList entries are matched
    /// and removed by ResponseSection.Url.
    /// </summary>
    public class TaskSection
    {
        public ResponseSection ResponseSection;
        public ResponseGameInfo ResponseGameInfo;

        public TaskSection(ResponseSection responseSection, ResponseGameInfo responseGameInfo)
        {
            ResponseSection = responseSection;
            ResponseGameInfo = responseGameInfo;
        }
    }

    public class PatchManager : BaseMonoSingleton<PatchManager>
    {
        /// <summary>
        /// Reason strings passed to CallPatchFinished: ErrorTimeout1 for the config request phase,
        /// ErrorTimeout2 for the download phase, ErrorNoInternet when unreachable at start,
        /// ErrorServerError for section download failures; they end up in PatchReason and the
        /// analytics Reason.
        /// </summary>
        public const string ErrorTimeout1 = ("Timeout1");
        public const string ErrorTimeout2 = ("Timeout2");
        public const string ErrorNoInternet = ("NoInternet ");
        public const string ErrorServerError = ("Server Error");

        /// <summary>
        /// Set only by CallPatchFinished and only while the finished callback is still present, so
        /// they hold the first reported outcome.
        /// </summary>
        public static enPatchState EnPatchState { get; private set; }

        public static string PatchReason { get; private set; }

        /// <summary>
        /// Fills the first placeholder of the level config URL in GetGameConfigUrl.
        /// </summary>
        public static string Version = "0";
        /// <summary>
        /// The time parameter is concatenated when the static fields initialize, so every request
        /// in a run carries the same timestamp; the numbered placeholders are filled by
        /// GetGameConfigUrl and GetServerConfigUrl.
        /// </summary>
        public static string TestLevelDataUrl = "http://test.puzzle-service.example/api/puzzlebox/gameconfig_v2?pv={0}&dv={1}&did={2}&time=" + DateTime.Now.ToUnixTime();
        public static string OnlineLevelDataUrl = "http://www.puzzle-service.example/api/puzzlebox/gameconfig_v2?pv={0}&dv={1}&did={2}&time=" + DateTime.Now.ToUnixTime();
        public static string TestServerconfigUrl = "http://test.puzzle-service.example/api/puzzlebox/settings_v3?platform={0}&did={1}&version={2}&time=" + DateTime.Now.ToUnixTime();
        public static string OnlineServerconfigUrl = "http://www.puzzle-service.example/api/puzzlebox/settings_v3?platform={0}&did={1}&version={2}&time=" + DateTime.Now.ToUnixTime();

        #region Private Member

        /// <summary>
        /// Counts finished config requests, successful or not. The setter captures the new value in
        /// a main-thread action, so _onContextHttpCountChanged sees the count as of that increment
        /// even if several replies land before the queue runs.
        /// </summary>
        private int ContextHttpCount
        {
            get { return mHttpCount; }
            set
            {
                mHttpCount = value;
                if (onContextHttpCountChanged != null)
                {
                    UnityMainThreadDispatcher.EnqueueAction(() => { onContextHttpCountChanged(value); });
                }
            }
        }

        private int mHttpCount = 0;
        /// <summary>
        /// Incremented by any failed or unparsable config reply; one error is enough for the next
        /// count change to fail the patch.
        /// </summary>
        private int mHttpErrorCount = 0;
        private Action<int> onContextHttpCountChanged;
        /// <summary>
        /// Handle of the running _timeOutCall; StopTimeOutCoroutine clears it so a new timeout can
        /// replace it.
        /// </summary>
        private Coroutine timeOutCoroutine;

        /// <summary>
        /// Total section downloads queued, used as the denominator of the launch progress bar.
        /// </summary>
        private int downLoadCount = 0;
        /// <summary>
        /// Cleared after its first invocation in CallPatchFinished, so the caller is notified only
        /// once.
        /// </summary>
        private Action<ResponseGames, ResponseGames> onPatchFinished;

        private bool UseLog = false;
        private bool DevMode = false;
        private bool IsTest;

        /// <summary>
        /// Config loaded from the pb_game resource in CallPatchFinished; when that resource is
        /// missing or empty it keeps its previous value, null on the first call.
        /// </summary>
        private ResponseGames games;
        /// <summary>
        /// Matches the two requests sent by BeginUpdate.
        /// </summary>
        private readonly int fixedHttpCount = 2;
        private string errorMsg = string.Empty;
        private List<TaskSection> downLoadList = new List<TaskSection>();
        /// <summary>
        /// Pending replies that saveToFile persists; mTempGameConfig is set only when the reply
        /// lists at least one game.
        /// </summary>
        private ResponseGames mTempGameConfig;
        private ServerData mTempServerConfig;
        private ConfigVersion mConfigVersion;
        private InnerSectionFileList mInnerSectionFileList;

        #endregion

        #region 公开接口

        /// <summary>
        /// Flags and stored versions are set before BeginUpdate because the request URLs embed
        /// those versions. A null onFinished is logged but the patch still runs; it then sets no
        /// state and only sends analytics.
        /// </summary>
        public void Initialize(Action<ResponseGames, ResponseGames> onFinished, bool isTest, bool useLog = false, bool devMode = false)
        {
            UseLog = useLog;
            DevMode = devMode;
            IsTest = isTest;

            mConfigVersion = ConfigVersion.GetConfigVersion();
            mInnerSectionFileList = new InnerSectionFileList().Initialize();

            if (onFinished == null)
            {
                LogUtil.LogError("未设置完成的回调！！！");
            }
            onPatchFinished = onFinished;
            onContextHttpCountChanged = this._onContextHttpCountChanged;
            BeginUpdate();
        }

        protected override void onAwake()
        {
          
        }

        #endregion

        #region PrivateFunction

        /// <summary>
        /// A missing version file gives 0 for both configs, and that 0 is what the request URL
        /// carries.
        /// </summary>
        private int GetGameConfigVersion()
        {
            return mConfigVersion == null ? 0 : mConfigVersion.GameConfigVersion;
        }

        private int GetServerConfigVersion()
        {
            return mConfigVersion == null ? 0 : mConfigVersion.ServerConfigVersion;
        }

        /// <summary>
        /// The level config URL gets Version, the stored level config version and the lower-cased
        /// device id; the server config URL below uses Platform, the device id as is and its own
        /// version.
        /// </summary>
        private string GetGameConfigUrl(int versionCode)
        {
            return string.Format(IsTest ? TestLevelDataUrl : OnlineLevelDataUrl, Version, versionCode, SystemInfo.deviceUniqueIdentifier.ToLower());
        }

        public string  GetServerConfigUrl(int version)
        {
            return string.Format(IsTest ? TestServerconfigUrl : OnlineServerconfigUrl,Platform, SystemInfo.deviceUniqueIdentifier, version);
        }

        /// <summary>
        /// Requests the server config with a fixed version argument and only logs the reply text or
        /// the error.
        /// </summary>
        IEnumerator GetUri()
        {
            var url = string.Format(IsTest ? TestServerconfigUrl : OnlineServerconfigUrl, Platform, SystemInfo.deviceUniqueIdentifier, 5);
            Console.OutputLog("Uri: " + url);
            WWW www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                Console.OutputLog(www.text);
            }
            else
            {

                Console.OutputLog(www.error);
            }
        }

        /// <summary>
        /// Logs on every read; iPhone maps to 2, Android and every other platform to 1.
        /// </summary>
        private static int Platform
        {
            get
            {
                Debug.Log("当前使用的平台Enum是：" + Application.platform.ToString());
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                        return 2;
                    case RuntimePlatform.Android:
                        return 1;
                    default:
                        return 1;
                }
            }
        }

        #endregion 

        /// <summary>
        /// Does nothing when no timeout is running.
        /// </summary>
        private void StopTimeOutCoroutine()
        {
            if (timeOutCoroutine == null)
            {
                return;
            }
            MonoSingleton<PatchManager>.Instance.StopCoroutine(timeOutCoroutine);
            timeOutCoroutine = null;
        }

        /// <summary>
        /// Ends the patch in either state. It stops the timeout first so a late timer cannot report
        /// again, reloads the game config from the pb_game resource, publishes state and reason,
        /// and hands the same ResponseGames to both callback parameters. The analytics event is
        /// sent on every call, with Reason only on failure, even after the callback has been
        /// consumed.
        /// </summary>
        private void CallPatchFinished(enPatchState enPatchState, string reason = null)
        {
            StopTimeOutCoroutine();

            LogUtil.Log("CallPatchFinished 1");
            if (onPatchFinished != null)
            {
                LogUtil.Log("CallPatchFinished 2");
                var bytes = MonoSingleton<ResourceLoader>.Instance.LoadConfig("pb_game");
                if (bytes!=null && bytes.Length>0)
                {
                    games = ProtobufHelper.DeserializeObject<ResponseGames>(bytes);
                }         
           
                EnPatchState = enPatchState;
                PatchReason = reason;

                var json = JsonHelper.SerializeObject(games);
                onPatchFinished(games, games);
                onPatchFinished = null;
            }

            var parameters = new Dictionary<string, object>()
            {
                {"State", enPatchState.ToString()}
            };
            if (enPatchState == global::enPatchState.Failed)
            {
                parameters.Add("Reason", reason);
            }
            PbAnalytics.LogAppEvent(enFirebase.LoadingSucceed, parameters);
        }
      
        /// <summary>
        /// Runs on the main thread after each count change. An error wins over completion: with one
        /// failed reply the patch fails at once, without waiting for the other. Saving still runs
        /// so a server config that did arrive is kept. Only with no errors and both replies in
        /// (count 2) do section downloads start.
        /// </summary>
        private void _onContextHttpCountChanged(int count)
        {
            if (mHttpErrorCount > 0)
            {
                LogUtil.LogError("[TestInfo]更新失败!!"+errorMsg);
                // A level config is kept only once its sections are downloaded, which a failed
                // patch never starts.
                mTempGameConfig = null;
                saveToFile();
                CallPatchFinished(enPatchState.Failed, errorMsg);
            } 
            else if (count == fixedHttpCount)
            {
                tryUpdateLevelConfig();
            }
        }

        /// <summary>
        /// The timeout starts before the requests so its 4 realtime seconds cover both; both go out
        /// together and may reply in either order.
        /// </summary>
        private void BeginUpdate()
        {
          if (NetManager.netWorkReachable)
          {
              timeOutCall(4,ErrorTimeout1);
            
              NetManager.Get(GetGameConfigUrl(GetGameConfigVersion()), onGameConfigResponseSuccess, onGameConfigResponseError);
            
              NetManager.Get(GetServerConfigUrl(GetServerConfigVersion()), onServerConfigResponseSuccess, onServerConfigResponseError);
          }
          else
          {
              CallPatchFinished(enPatchState.Failed, ErrorNoInternet);
          }

        }

        /// <summary>
        /// A null reply or one whose code is not 200 is logged and returns without counting an
        /// error, so the patch continues with no new level config; the finally still counts the
        /// reply. Only an exception while parsing or reading it counts as an error.
        /// </summary>
        private void onGameConfigResponseSuccess(string url, byte[] data)
        {
            try
            {
                var text = GetString(data);

                if (UseLog)
                {
                    LogUtil.Log("<color=green>[TestInfo]response levelConfig:" + url + "\n" + text + "</color>");
                }

                ResponseData responseData = JsonHelper.DeserializeObject<ResponseData>(text);
                if (responseData == null || (!responseData.Code.Equals(200)))
                {
                    LogUtil.LogError(string.Format("[TestInfo]server error:onGameConfigResponseSuccess:{0}-{1}", responseData == null, responseData == null ? -1 : responseData.Code));
                    return;
                }
                // An empty or absent games list leaves mTempGameConfig null, so saveToFile keeps
                // the stored level config.
                if ((responseData.Games != null) && (responseData.Games.games.Count > 0))
                {
                    mTempGameConfig = responseData.Games;
                    if (UseLog)
                    {
                        LogUtil.LogError("[TestInfo]need upgrade level config!!" + (responseData.Games != null));
                    }
                }
            }
            catch (Exception ex)
            {
                mHttpErrorCount++;
                errorMsg = "onGameConfigResponseSuccess -- Server Error 1";
                LogUtil.LogError(ex);
            }
            finally
            {
                ContextHttpCount++;
            }
        }

        private static string GetString(byte[] data)
        {
            return System.Text.Encoding.UTF8.GetString(data);
        }

        /// <summary>
        /// The error count goes up before the count change is queued, so the check in
        /// _onContextHttpCountChanged sees this failure.
        /// </summary>
        private void onGameConfigResponseError(string url, string error)
        {
            errorMsg = "onGameConfigResponseError -- Server Error";
            mHttpErrorCount++;

            ContextHttpCount++;
            if (UseLog)
            {
                LogUtil.LogError("[TestInfo] onGameConfigResponseError -- response levelConfig:" + url + "\n" + error);
            }
        }

        /// <summary>
        /// No response code is checked here; any reply with a non-null data object replaces the
        /// server config, anything else keeps the stored one.
        /// </summary>
        private void onServerConfigResponseSuccess(string url, byte[] data)
        {
            try
            {
                var text = System.Text.Encoding.UTF8.GetString(data);

                if (UseLog)
                {
                    LogUtil.Log("<color=red>[TestInfo]response serverConfig:" + url + "\n" + text + "</color>");
                }

                ServerConfigResponse serverConfig = JsonHelper.DeserializeObject<ServerConfigResponse>(text);
                if (serverConfig != null && serverConfig.data != null)
                {
                    LogUtil.Log("[TestInfo]收到云端配置数据:" + url + "\n" + text);
                    mTempServerConfig = serverConfig.data;
                }
                else
                {
                    LogUtil.Log("[TestInfo]" + text);
                    LogUtil.Log("[TestInfo]不需要更新云端配置:" + GetServerConfigVersion());
                }
            }
            catch (Exception ex)
            {
                mHttpErrorCount++;
                errorMsg = "onServerConfigResponseSuccess -- Server Error 2";
                LogUtil.LogError(ex);
            }
            finally
            {
                ContextHttpCount++;
            }
        }

        private void onServerConfigResponseError(string url, string error)
        {
            errorMsg = "onServerConfigResponseError -- Server Error";
            mHttpErrorCount++;

            ContextHttpCount++;
            LogUtil.LogError("onServerConfigResponseError -- response serverConfig:" + url + "\n" + error);
        }

        /// <summary>
        /// Restarts the timeout for the download phase, so all section files must arrive within 4
        /// realtime seconds. A section is queued only when its file is absent on disk (the resource
        /// path in the editor, the cache path on device) and not listed in mInnerSectionFileList.
        /// On device a URL shared by several games is queued once; the editor branch adds without
        /// that check. With nothing to fetch the patch saves and succeeds at once.
        /// </summary>
        void tryUpdateLevelConfig()
        {
            try
            {
                timeOutCall(4, ErrorTimeout2);
                if (mTempGameConfig != null)
                {
                    foreach (var responseGameInfo in mTempGameConfig.games)
                    {
                        foreach (var section in responseGameInfo.Sections)
                        {
                            var fileName = PathHelper.GetFileNameFromUrl(section.Url);
                            var exist = mInnerSectionFileList.ExitsFile(fileName);
                            if (Application.isEditor)
                            {
                                var fullPath = PathHelper.GetResFullNameFromUrl(section.Url);
                                if (!File.Exists(fullPath)&&!exist)
                                {
                                    downLoadList.Add(new TaskSection(section, responseGameInfo));
                                }
                            }
                            else
                            {

                                var fullName = PathHelper.GetCacheFullNameFromUrl(section.Url);
                                if (File.Exists(fullName)|| exist)
                                {
                                    continue;
                                }

                                if (downLoadList.Find(s => s.ResponseSection.Url == section.Url)==null)
                                {
                                    downLoadList.Add(new TaskSection(section, responseGameInfo));
                                }

                            }
                        }
                    }

                    // downLoadCount is fixed here; progress is then derived from how many entries
                    // remain in downLoadList.
                    if (downLoadList.Count > 0)
                    {
                 
                        downLoadCount = downLoadList.Count;
                        foreach (var d in downLoadList)
                        {
                        
                            MonoSingleton<DownLoadManager>.Instance.AddDownLoad(d.ResponseSection.Url, OnDownLoadSectionFileSuccess, OnDownLoadSectionFileFailured);
                        }
                    }
                    else
                    {
                        LogUtil.LogError("[TestInfo]没有需要下载的Section文件！");
                        saveToFile();
                        CallPatchFinished(enPatchState.Success);
                    }
                }
                else
                {
                    LogUtil.LogError("[TestInfo]没有需要下载的关卡数据");

                    saveToFile();
                    CallPatchFinished(enPatchState.Success);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes the body as text to the same path the queue check used, never overwriting an
        /// existing file, then removes every entry with this URL. When the list empties it saves
        /// the configs and reports success; any exception reports failure with ErrorServerError.
        /// </summary>
        private void OnDownLoadSectionFileSuccess(string url,WWW www)
        {
            if (UseLog)
            {
                LogUtil.Log("OnDownLoadSectionFileSuccess:" + url);
            }

            try
            {
                // An unknown URL skips the write but still reaches the remove and completion
                // checks.
                var d = downLoadList.Find(s => s.ResponseSection.Url == url);
                if (d != null)
                {
                    string text = www.text;
                    if (Application.isEditor)
                    {
                        var fullPath = PathHelper.GetResFullNameFromUrl(d.ResponseSection.Url);

                        if (!File.Exists(fullPath))
                        {
                            if (UseLog)
                            {
                                LogUtil.Log("OnDownLoadSectionFileSuccess 写入文件:" + fullPath);
                            }
                            FileHelper.WriteAllText(fullPath, text);
                        }
                    }
                    else
                    {

                        var fullName = PathHelper.GetCacheFullNameFromUrl(d.ResponseSection.Url);

                        if (!File.Exists(fullName))
                        {
                            if (UseLog)
                            {
                                LogUtil.Log("OnDownLoadSectionFileSuccess 写入文件:" + fullName);
                            }
                            FileHelper.WriteAllText(fullName, text);
                        }

                    }



                }

                int count = downLoadList.RemoveAll(s => s.ResponseSection.Url == url);
                if (count > 0)
                {
                    
                    if (downLoadCount > 0)
                    {
                        // Maps completion into the 30–50 range of the launch bar. E.g. total 4
                        // with 1 left: label "3/4", value Lerp(30, 50, 0.75) = 45.
                        LauncherView.SetProgress(string.Format("{0}/{1}", downLoadCount - downLoadList.Count, downLoadCount), Mathf.RoundToInt(Mathf.Lerp(30f, 50f, (downLoadCount - downLoadList.Count) * 1f / downLoadCount)));
                    }
                    if (UseLog)
                    {
                        LogUtil.Log("OnDownLoadSectionFileSuccess: remove " + count);
                    }
                }
                if (downLoadList.Count <= 0)
                {
                    if (UseLog)
                    {
                        LogUtil.Log("[TestInfo]关卡数据下载完成！");
                    }
                    // Saving comes before CallPatchFinished, so the files are written when the
                    // callback runs.
                    saveToFile();
                    CallPatchFinished(enPatchState.Success);
                }
            }
            catch (Exception ex)
            {
                CallPatchFinished(enPatchState.Failed, ErrorServerError);
                LogUtil.LogError(ex);
            }
        }

        /// <summary>
        /// One failed section fails the whole patch: the remaining queued downloads are cancelled
        /// and saveToFile is not called, so the stored version numbers stay as they were.
        /// </summary>
        private void OnDownLoadSectionFileFailured(string url,string error)
        {

            LogError("OnDownLoadSectionFileFailure:" + url + "  " + error);

            foreach (var d in downLoadList)
            {
                MonoSingleton<DownLoadManager>.Instance.CancelDownload(d.ResponseSection.Url);
            }
            CallPatchFinished(enPatchState.Failed, ErrorServerError);
        }

        /// <summary>
        /// Replaces any running timeout with a new one, so each phase gets its own limit.
        /// </summary>
        private void timeOutCall(float timeOut,string typeofTimeOut)
        {
            StopTimeOutCoroutine();
            timeOutCoroutine = MonoSingleton<PatchManager>.Instance.StartCoroutine(_timeOutCall(timeOut, typeofTimeOut));
        }

        /// <summary>
        /// WaitForSecondsRealtime ignores Time.timeScale, so a paused game still times out.
        /// </summary>
        IEnumerator _timeOutCall(float timeOut,string typeOfTimeOut)
        {
            
            yield return new WaitForSecondsRealtime(timeOut);
            if (UseLog)
            {
                LogUtil.LogError("web rquest timeout!!!" + typeOfTimeOut);
            }
            CallPatchFinished(enPatchState.Failed, typeOfTimeOut);
            StopTimeOutCoroutine();
        }
        
        /// <summary>
        /// Persists pending configs, then the version file. The server config goes to the editor
        /// resource path or the device cache path, and the level config likewise, with the editor
        /// also recording its sections in mInnerSectionFileList. Versions come from the saved
        /// payloads and are written only when something changed. Exceptions are logged and
        /// swallowed, so the caller still goes on to report the result.
        /// </summary>
        private void saveToFile()
        {
            try
            {
                if (mConfigVersion == null)
                {
                   mConfigVersion = new ConfigVersion();
                }

                bool needReCreateConfig = false;
                
                if (mTempServerConfig != null)
                {
                    LogUtil.Log("[TestInfo]数据更新-游戏配置" + mConfigVersion);
                    var ServerArray = ProtobufHelper.SerializeObject(mTempServerConfig);
                    FileHelper.WriteAllBytes(Application.isEditor ? PathHelper.PB_RES_DATA_FILEPATH_WITHEXTENSION : PathHelper.PB_CACHE_DATA_FILEPATH, ServerArray);
                    mConfigVersion.ServerConfigVersion = mTempServerConfig.version;
                    needReCreateConfig = true;
                }
                else
                {
                    LogUtil.Log("[TestInfo]无需更新-游戏配置"+mConfigVersion);
                }
                
                if (mTempGameConfig != null)
                {
                    LogUtil.Log("[TestInfo]数据更新-关卡配置"+mConfigVersion);
                    var datas = ProtobufHelper.SerializeObject(mTempGameConfig);
                
                    
                    if (Application.isEditor)
                    {
                        FileHelper.WriteAllBytes(PathHelper.PB_RES_GAME_FILENAME_WITHEXTENSION, datas);
                        mInnerSectionFileList.Save(mTempGameConfig);
                    }
                    else
                    {
                        FileHelper.WriteAllBytes(PathHelper.PB_CACHE_GAME_DATA_FILEPATH, datas);
                    }
                    mConfigVersion.GameConfigVersion = mTempGameConfig.Version;
                    needReCreateConfig = true;
                }
                else
                {
                    LogUtil.Log("[TestInfo]无需更新-关卡配置"+mConfigVersion);
                }
                
                if (needReCreateConfig)
                {
                    mConfigVersion.Save();
                    LogUtil.Log("[TestInfo]数据更新完成"+mConfigVersion);
                }
                else
                {
                    LogUtil.Log("[TestInfo]不需要重新写入配置文件"+mConfigVersion);
                }
                
            }
            catch (Exception e)
            {
                LogUtil.LogError("[TestInfo]"+e);
            }
        }

    }

}
