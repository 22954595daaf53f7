/*
 * Keeps the catalogue of game types and their sections from two sources, a bundled set and an
 * optional downloaded cache set, and serves each section's encrypted level data as text or parsed
 * objects. Initialize must run first: it stores both sets and builds the Blowfish cipher. GetGames
 * chooses between the sets by Version, filters and memoizes the list, and every lookup and count
 * helper reads through it. GetSectionStr loads a section from the downloaded file, falling back to
 * the bundled TextAsset, decrypts it and keeps it in cacheSections; GetSectionObject adds a second
 * cache of parsed objects on top.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Pelvavik;
using UnityEngine;


/// <summary>
/// 游戏资源配置管理模块
/// </summary>

namespace Pelvavik
{
    public class GameConfig : Singleton<GameConfig>
    {
        /// <summary>
        /// Set only by Initialize; the ResGames getter refuses to run until it is true.
        /// </summary>
        private bool isInitialized = false;
        private bool UseLog;
        private string bf_iv;
        private KeyCode bf_key;

        /// <summary>
        /// _resGames is the bundled set and _cacheGames the downloaded one; _contextGames memoizes
        /// GetGames, and nothing in this class resets it, so the first result stays even after
        /// CacheGames or Initialize replaces a set.
        /// </summary>
        private ResponseGames _resGames; //仓库
        private ResponseGames _cacheGames; //缓存
        private List<ResponseGameInfo> _contextGames; //内容

        /// <summary>
        /// Built in Initialize from the ASCII bytes of key and iv; both section loaders decrypt
        /// with it in CBC mode.
        /// </summary>
        private BlowFish blowFish;

        #region 仓库（只读数据）

        private ResponseGames ResGames
        {
            get
            {
                // Throws rather than returning null, so any member that touches ResGames fails
                // loudly before Initialize or when no bundled set was supplied.
                if (!isInitialized)
                    throw new Exception("游戏配置没有初始化");

                if (_resGames == null)
                    throw new Exception("游戏关卡数据为空!!!");
                return _resGames;
            }
            set { _resGames = value; }
        }
        #endregion

        #region 缓存（用于热更获取&写入数据）

        public ResponseGames CacheGames
        {
            get { return _cacheGames; }
            set { _cacheGames = value; } //only set when update config
        }
        #endregion

        #region 初始化

        /// <summary>
        /// Must run before any lookup. A second call swaps both sets and the cipher but leaves
        /// _contextGames, cacheSections and cacheObject untouched.
        /// </summary>
        public void Initialize(ResponseGames resGames, ResponseGames cacheGames, string iv, string key, bool useLog = false)
        {
            ResGames = resGames;
            CacheGames = cacheGames;
            isInitialized = true;
            UseLog = useLog;

            blowFish = new BlowFish(Encoding.ASCII.GetBytes(key)) {IV = Encoding.ASCII.GetBytes(iv)};
        }

        #endregion

        #region 判断资源是否已初始化

        public static bool IsInitialized
        {
            get
            {
                // Reads _resGames directly instead of ResGames so that this check never throws;
                // true when initialized with at least one set.
                return Instance.isInitialized && (Instance.CacheGames != null || Instance._resGames != null);
            }
        }

        #endregion

        #region Games

        public static List<ResponseGameInfo> GetGames()
        {
            if (Instance._contextGames != null)
                return Instance._contextGames;
            
            List<ResponseGameInfo> games = null;
            // Every path reads ResGames, whose getter throws without a bundled set. The cache wins
            // only when strictly newer: bundled 3 and cache 4 picks the cache, while equal
            // versions pick the bundled set.
            if (Instance.CacheGames != null && Instance.ResGames != null)
            {
                games = Instance.ResGames.Version < Instance.CacheGames.Version ? Instance.CacheGames.games : Instance.ResGames.games;
            }
            else if (Instance.CacheGames == null)
            {
                games = Instance.ResGames.games;
            }
            else if (Instance.ResGames == null)
            {
                games = Instance.CacheGames.games;
            }

            // FindAll returns a new list holding only entries whose game type passes
            // IsValidGameType; that list is memoized and handed to every later caller.
            games = games.FindAll(s => s.IsValidGameType());

            Instance._contextGames = games;
            return games;
        }
        #endregion

        #region 获取玩法信息

        public static ResponseGameInfo GetGameInfo(GameType gameType)
        {
            var games = GetGames();
            if (games == null)
            {
                LogUtil.LogError("获取gameInfo失败！！！");
            }
            // Returns the first game whose EGameType matches, or null; HasGame and the section
            // helpers depend on that null for unknown types.
            return games.Find(s => s.EGameType == gameType);
        }

        public static bool HasGame(GameType gameType)
        {
            return GetGameInfo(gameType) != null;
        }

        #endregion

        #region 获取玩法名称

        /// <summary>
        /// Unknown game types give the literal "UNKNOWN" rather than null.
        /// </summary>
        public static string GetLocalDisplayName(GameType gameType)
        {
            var game = GetGameInfo(gameType);
            return game != null ? game.GetName() : "UNKNOWN";
        }

        #endregion

        #region Sections

        /// <summary>
        /// 获取玩法类型的section List
        /// </summary>
        /// <param name="gameType"></param>
        /// <returns></returns>
        public static List<ResponseSection> GetSections(GameType gameType)
        {
            var gameInfo = GetGameInfo(gameType);
            // Returns an empty list for an unknown game, so callers can use Count and indexers
            // without a null check.
            return gameInfo == null ? new List<ResponseSection>() : gameInfo.Sections;
        }

        /// <summary>
        /// 获取玩法下的section；
        /// </summary>
        /// <param name="gameType"></param>
        /// <param name="sectionId"></param>
        /// <returns></returns>
        public static ResponseSection GetSection(GameType gameType, int sectionId)
        {
            var gameInfo = GetGameInfo(gameType);
            return gameInfo == null ? null : gameInfo.Sections.Find(s => s.Id == sectionId);
        }


        /// <summary>
        /// 判断section是不是玩法的最后一个节点
        /// </summary>
        /// <param name="gameType"></param>
        /// <param name="sectionId"></param>
        /// <returns></returns>
        public static bool IsLastSection(GameType gameType, int sectionId)
        {
            // Compares against the final entry in list order; an empty or unknown game gives
            // false.
            List<ResponseSection> sections = GetSections(gameType);
            ResponseSection lastSection = sections.Count > 0 ? sections[sections.Count - 1] : null;
            return lastSection != null && lastSection.Id == sectionId;
        }

        /// <summary>
        /// 判断关卡是不是节点内的最后一关
        /// </summary>
        /// <param name="gameType"></param>
        /// <param name="sectionId"></param>
        /// <param name="levelId"></param>
        /// <returns></returns>
        public static bool IsLastLevelInSection(GameType gameType, int sectionId, int levelId)
        {
            var sections = GetSections(gameType);
            if (sections.Count <= 0) return false;
            var section = sections.Find(s => s.Id == sectionId);
            // levelId is zero-based: with a section Count of 10, levelId 9 is the last level.
            return section != null && section.Count == levelId + 1;
        }

        /// <summary>
        /// 获取下一个sectionId
        /// </summary>
        /// <param name="gameType"></param>
        /// <param name="sectionId"></param>
        /// <returns>-1:无效的，其他：正常sectionId</returns>
        public static int GetNextSectionId(GameType gameType, int sectionId)
        {
            List<ResponseSection> sections = GetSections(gameType);
            // An id not in the list gives FindIndex -1 and thus next index 0, returning the first
            // section's id; an empty list returns -1.
            int sectionIndex = sections.FindIndex(s => s.Id == sectionId);
            int nextIndex = sectionIndex + 1;
            if (nextIndex >= sections.Count)
                return -1;
            else
                return sections[nextIndex].Id;
        }
        

        #endregion

        #region section关卡数据 string/object

        /// <summary>
        /// Parsed section objects, keyed by game type name plus section id and shared across every
        /// T.
        /// </summary>
        private readonly Dictionary<string, object> cacheObject = new Dictionary<string, object>();
        /// <summary>
        /// 获取SectionObject数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="gameType"></param>
        /// <param name="sectionId"></param>
        /// <param name="strToObject"></param>
        /// <returns></returns>
        public static T GetSectionObject<T>(GameType gameType, int sectionId, SectionStringToObject strToObject) where T : new()
        {
            // Key example: CHALLENGE and section 12 give "CHALLENGE12". The key ignores T, so a
            // later call with another T for the same section gets the cached object and the cast
            // can throw.
            var key = gameType.ToString() +  sectionId;
            var sectionObject = Instance.cacheObject.TryGet(key);
            if (sectionObject != null)
                return (T) sectionObject;
            
            var data = GetSectionStr(gameType, sectionId);
            // Empty data returns default(T) without caching, so the next call tries to load again.
            if (string.IsNullOrEmpty(data))
            {
                LogUtil.LogError("GetSectionObject failure:" + gameType.ToString() + "-" + sectionId);
                return default(T);
            }
            // strToObject turns the decrypted text into the object; its result is cached as
            // returned and must be castable to T.
            sectionObject = strToObject(data);
            Instance.cacheObject.TryAdd(key, sectionObject);
            return (T)sectionObject;
        }
        /// <summary>
        /// 获取SectionStr数据
        /// </summary>
        /// <param name="gameType"></param>
        /// <param name="sectionId"></param>
        /// <returns></returns>
        public static string GetSectionStr(GameType gameType, int sectionId)
        {
            LogUtil.Log(string.Format("GetSectionStr：{0}-{1}", gameType, sectionId));
            // Evaluating ResGames throws when not initialized or without a bundled set; this
            // happens outside the try, so the exception reaches the caller.
            if (Instance.ResGames == null)
            {
                throw new Exception("resGame sections config!!");
            }
            string text = string.Empty;
            try
            {
                // The downloaded cache file is tried first so hot-updated level data overrides the
                // bundled copy; the bundled TextAsset is the fallback.
                text = Instance._GetSectionFromCache(gameType, sectionId);
                if (string.IsNullOrEmpty(text))
                {
                    text = Instance._GetSectionFromResource(gameType, sectionId);
                }
                if (string.IsNullOrEmpty(text))
                {
                    LogUtil.LogError(string.Format("get sectionstr failured {0}-{1}", gameType, sectionId));
                }
            }
            catch (Exception ex)
            {
                // Other errors end here and yield empty text. A cached file that fails to decrypt
                // gives empty text above, so the resource fallback is still tried.
                LogUtil.LogError(string.Format("GetSectionStr：{0}-{1}-{2}", gameType, sectionId, ex));
            }
            return text;
        }

        /// <summary>
        /// Decrypted section text, keyed by full cache path for downloaded files and by bare file
        /// name for bundled ones, so both copies of a section can be held at once.
        /// </summary>
        private readonly Dictionary<string, string> cacheSections = new Dictionary<string, string>(); //关卡数据缓存
        private bool _HasCached(string sectionName)
        {
            return cacheSections.ContainsKey(sectionName);
        }
        private string _GetSectionFromCache(GameType gameType, int sectionId)
        {
            string text = string.Empty;
            // GetSection resolves through GetGames, so the URL comes from whichever set GetGames
            // chose; an unknown section makes this line throw.
            var url = GetSection(gameType, sectionId).Url;
            var fileName = PathHelper.GetCacheFullNameFromUrl(url);
            if (_HasCached(fileName))
            {
                text = cacheSections[fileName];
            }
            else
            {
                try
                {
                    // A missing file returns empty without caching, so a file downloaded later is
                    // still picked up.
                    if (!File.Exists(fileName))
                    {
                        return text;
                    }
                    text = File.ReadAllText(fileName);
                    // Stored text is Base64; decoding it, Blowfish CBC decryption and UTF-8
                    // decoding give the plain text, and NUL characters are removed before caching.
                    text = Encoding.UTF8.GetString(blowFish.Decrypt_CBC(Convert.FromBase64String(text)));
                    text = text.Replace("\0", string.Empty);
                    cacheSections[fileName] = text;
                }
                catch (Exception ex)
                {
                    LogUtil.LogError("ex:" + ex + "  " + text);
                    // Empty text after logging, so that GetSectionStr falls back to the resource.
                    text = string.Empty;
                }
            }

            if (UseLog)
                LogUtil.Log("_GetSectionFromCache:" + fileName + " " + text);

            return text;
        }
        private string _GetSectionFromResource(GameType gameType, int sectionId)
        {
            // Looks the section up in the bundled set only; a section present only in a newer
            // downloaded set makes this chain throw, and GetSectionStr's catch turns that into
            // empty text.
            var section = ResGames.games.Find(s => s.EGameType == gameType).Sections.Find(s => s.Id == sectionId);
            // The URL's file name without extension serves both as the Resources path and as the
            // cache key.
            var name = PathHelper.GetFileNameWithoutExtensionFromUrl(section.Url);
            if (_HasCached(name))
            {
                return cacheSections[name];
            }
            if (UseLog)
                LogUtil.Log("_GetSectionFromResource:" + name);

            var textAsset = Resources.Load<TextAsset>(name);
            // Unity's object truth test fails for a missing asset, which logs and returns empty
            // without caching.
            if (!textAsset)
            {
                LogUtil.LogError("[_GetSectionFromResource]获取section数据失败:" + name);
            }
            else
            {
                string text = string.Empty;
                try
                {
                    text = textAsset.text;
                    // Same Base64, Blowfish CBC and NUL-stripping steps as the cache-file path.
                    text = Encoding.UTF8.GetString(blowFish.Decrypt_CBC(Convert.FromBase64String(text)));
                    text = text.Replace("\0", string.Empty);
                    cacheSections[name] = text;
                }
                catch (Exception ex)
                {
                    LogUtil.LogError("ex:" + ex + "  " + text);
                    // Text that failed to decode is not section data.
                    text = string.Empty;
                }

                return text;
            }

            return string.Empty;
        }

        #endregion


        #region 玩法关卡数量


        /// <summary>
        /// 获取gameType玩法关卡总数量
        /// </summary>
        /// <param name="gameType"></param>
        /// <returns></returns>
        public static int GetLevelsCount(GameType gameType)
        {
            var games = GetGames();
            if (games == null)
                return 0;
            var game = games.Find(s => s.EGameType == gameType);
            if (game == null)
                return 0;
            var count = 0;
            // Sums Count over every section: counts 10, 15 and 5 give 30. An unknown game gives 0.
            foreach (var section in game.Sections)
            {
                count += section.Count;
            }
            return count;
        }

        /// <summary>
        /// 获取gameType的sectionid的关卡总数量
        /// </summary>
        /// <param name="gameType"></param>
        /// <param name="sectionId"></param>
        /// <returns></returns>
        public static int GetLevelsCount(GameType gameType, int sectionId)
        {
            var games = GetGames();
            if (games == null)
                return 0;
            var game = games.Find(s => s.EGameType == gameType);
            if (game == null)
                return 0;
            // Returns the Count of the first section with that id; 0 when the game or section is
            // unknown.
            foreach (var section in game.Sections)
            {
                if (section.Id == sectionId)
                    return section.Count;
            }
            return 0;
        }

        #endregion

        #region 获取玩法section数量及首关信息

        /// <summary>
        /// 获取gameType玩法Section总数量
        /// </summary>
        /// <param name="gameType"></param>
        /// <returns></returns>
        public static int GetSectionsCount(GameType gameType)
        {
            var games = GetGames();
            if (games == null)
                return 0;
            var game = games.Find(s => s.EGameType == gameType);
            // Counts every entry in Sections; 0 for an unknown game.
            return game == null ? 0 : game.Sections.Count;
        }

        public static ResponseSection GetFirstSection(GameType gameType)
        {
            var sections = GetSections(gameType);
            // First in list order, or null when the game is unknown or has no sections.
            if (sections.Count > 0)
                return sections[0];

            return null;
        }

        /// <summary>
        /// 判断sectionId是不是有效
        /// </summary>
        /// <param name="gameType"></param>
        /// <param name="sectionId"></param>
        /// <returns></returns>
        public static bool IsValidSectionId(GameType gameType, int sectionId)
        {
            var games = GetGames();
            if (games == null)
                return false;

            // Resolved again through GetGameInfo; the error is logged only when the game exists
            // but lacks the section.
            var game = GetGameInfo(gameType);
            if (game == null)
                return false;
            var section = game.GetSection(sectionId);
            if (section != null)
                return true;
            LogUtil.LogError(string.Format("failed to verify section information:{0}-{1}", gameType, sectionId));
            return false;
        }

        #endregion

        #region 正规节点和拓展节点
        /// <summary>
        /// 获取所有正规节点
        /// </summary>
        /// <param name="gameType"></param>
        /// <returns></returns>
        public static List<ResponseSection> GetNormalSections(GameType gameType)
        {
            // Unknown game types give an empty list, never null, so callers can iterate directly.
            var game = GetGameInfo(gameType);
            return game == null ? new List<ResponseSection>() : game.GetSections(false);
        }
        /// <summary>
        /// 获取所有拓展节点
        /// </summary>
        /// <param name="gameType"></param>
        /// <returns></returns>
        public static List<ResponseSection> GetExtendSections(GameType gameType)
        {
            var game = GetGameInfo(gameType);
            return game == null ? new List<ResponseSection>() : game.GetSections(true);
        }
        /// <summary>
        /// 是否有拓展节点
        /// </summary>
        /// <param name="gameType"></param>
        /// <returns></returns>
        public static bool HasExtendSections(GameType gameType)
        {
            var game = GetGameInfo(gameType);
            // False for an unknown game as well as for one whose GetSections(true) is empty.
            return game != null && game.GetSections(true).Count > 0;
        }
        #endregion
    }
}
