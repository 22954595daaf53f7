/*
 * Static facade over the current puzzle game, section and level, shared by everything that starts,
 * finishes or advances a level. playGame sets gameType, currentSection and currentLevel before
 * anything reads them, because getCurrentSection and getManager are keyed on those fields. It
 * saves last-played data and hands loading to a per-type level manager that is created on first
 * use and cached. levelComplete records progress and sends the completion event and analytics, and
 * playNextLevel moves to the next level or section. Challenge mode runs through separate entry
 * points and ChallengeController.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using Pelvavik;

public class LevelManager {
	/// <summary>
	/// /当前游戏类型。
	/// </summary>
	public static GameType gameType = GameType.UNKNOW;
	/// <summary>
	/// 当前关卡Id.
	/// </summary>
	public static int currentSection = 0;
	/// <summary>
	/// 当前关关卡序号.
	/// </summary>
	public static int currentLevel = 0;
	public static string gameName;
	/// <summary>
	/// realtimeSinceStartup at level start; levelComplete subtracts it to get the play time in
	/// seconds.
	/// </summary>
	public static float gameStartTime = 0;
	/// <summary>
	/// Incremented once for each non-challenge completion, even when the progress steps throw.
	/// </summary>
	public static int currentlevelCompleteCount = 0;

	/// <summary>
	/// Set by playGame (false) and playGameForChallengeMode (true); when true, levelComplete hands
	/// off entirely to ChallengeController.
	/// </summary>
	public static bool isChallenge = false;

	#region 不同类型游戏的关卡管理器
	/// <summary>
	/// One manager per game type, created on first request and kept for the rest of the process.
	/// </summary>
	private static Dictionary<GameType,ILevelManager> managerCache = new Dictionary<GameType, ILevelManager>();
	/// <summary> 根据当前的游戏总类型 获取相对应的 对象 关卡管理器 <see cref="LevelManager"/> class.
	public static ILevelManager getManager()	{
		ILevelManager manager;
		if(!managerCache.TryGetValue(gameType, out manager)){
			manager = CreateLevelManager(gameType);
			managerCache.Add(gameType,manager);
		}
		return manager;
	}

	/// <summary>
	/// Any type not listed, such as UNKNOW, throws, so getManager must not be called before
	/// gameType is set to a playable game.
	/// </summary>
	private static ILevelManager CreateLevelManager(GameType gameType){
		if(gameType == GameType.FLOW){
			return new FlowLevelManager();
		}
		if(gameType == GameType.TANGRAM){
			return new TangramLevelManager();
		}
		if(gameType == GameType.ESCAPE){
			return new UmLevelManager();
		}
		if(gameType == GameType.PLUMBER){
			return new PlumberLevelManager();
		}
		if(gameType == GameType.UNROLLBALL){
			return new UnrollBallLevelManager(gameType);
		}
		if(gameType == GameType.BLOCKS){
			return new BlocksLevelManager();
		}
		if(gameType == GameType.FILL){
			return new FillLevelManager();
		}
		if(gameType == GameType.SUDOKU){
			return new SudokuLevelManager();
		}
		if(gameType == GameType.ONESTROKE){
			return new OneStrokeLevelManager();
		}
		if(gameType == GameType.NUMBERLINK){
			return new NumberLinkLevelManager(gameType);
		}
		if(gameType == GameType.DOTLINE){
			return new DotLineLevelManager(gameType);
		}
		if(gameType == GameType.KAMI){
			return new KamiLevelManager(gameType);
		}
		if(gameType == GameType.BLENDOKU){
			return new BlendokuLevelManager();
		}
		throw new Exception("该游戏不存在!");
	}
	#endregion

	/// <summary>
	/// Writes only when the level is at or beyond the completed count. Example: with a count of 5,
	/// replaying index 3 returns false without writing, while index 5 returns what
	/// SetLevelCompleted reports.
	/// </summary>
	private static bool setProgress(int sectionID, int levelIndex) {
		if (levelIndex >= getProgress(sectionID)) {
			return GameData.SetLevelCompleted(gameType,sectionID, levelIndex);
		} else {
			return false;
		}
	}

	public static int getProgress(int sectionID) {
		return GameData.GetCompletedSectionCount(gameType,sectionID);
	}

	public static Pelvavik.ResponseSection getCurrentSection() {
		List<Pelvavik.ResponseSection> sectionList = getSectionList();
		// Find returns null if no section has this id, and callers use the result directly.
		return sectionList.Find(s=>s.Id == currentSection);
	}

	/// <summary>
	/// Filled once per game type from GameConfig and never refreshed.
	/// </summary>
	private static Dictionary<GameType,List<Pelvavik.ResponseSection>> sectionCache = new Dictionary<GameType, List<Pelvavik.ResponseSection>>();
	/// <summary>
	/// 获取对应游戏关卡列表
	/// </summary>
	/// <returns>The section list.</returns>
	public static List<Pelvavik.ResponseSection> getSectionList() {
		if(!sectionCache.ContainsKey(gameType)) {
			sectionCache.Add(gameType, GameConfig.GetSections(gameType));
		}
		return sectionCache[gameType];
	}

	public static bool isNewLevel() {
		// True when the level index equals the stored completed count, as with index 5 after a
		// count of 5.
		return currentLevel == getProgress(currentSection);
	}

	public static bool isLastLevelInSection() {
		// Compares with the last index. Example: with a section Count of 30, index 29 is the last
		// level.
		return currentLevel >= getCurrentSection().Count - 1;
	}

	public static bool isEndLevelInGame() {
		return GameConfig.IsLastSection(gameType,currentSection) && isLastLevelInSection();
	}

	public static bool isGuideLevel() {
		// True if the game's own data marks the level, or if either static check on the NumberLink
		// or DotLine managers does.
		return GameConfig.GetGameInfo(gameType).IsGuideLevel(getCurrentSection(),currentLevel) ||
            NumberLinkLevelManager.IsGuideLevel() ||
            DotLineLevelManager.IsGuideLevel();
	}

	public static bool IsFirstSection() {
        return GameConfig.GetGameInfo(gameType).IsFirstSection(getCurrentSection());
	}

    public static int IndexOfSection() {
        return GameConfig.GetGameInfo(gameType).IndexOfSection(getCurrentSection());
    }
		
	/// <summary>
	/// The try only guards progress, tasks and ad loading. The finally block always runs, so the
	/// next-level record, the completion UI event and the analytics still happen after an
	/// exception, with isNewLevel left false.
	/// </summary>
	public static void levelComplete() {
		if (isChallenge)
        {
			MonoSingleton<ChallengeController>.Instance.LevelComplete ();
			return;
		}
        bool isNewLevel = false;
        bool isPrivew = false;
        var completeTime = Time.realtimeSinceStartup - gameStartTime;
        try{
            LogUtil.Log("levelComplete useTime:"+completeTime);
            isNewLevel = setProgress(currentSection, currentLevel);
            isPrivew = GameData.GetTempGameUnlockData ().IsUnlock (gameType.ToString ());
            if(isNewLevel) {
                TaskDataLevelComplete.update();
                TaskDataDailyLevelComplete.update();
            }
            AdsManager.Instance.loadInterstitial(0,true);
            AdsManager.Instance.LoadBanner();
        }
        catch(Exception e)
        {
            ReportError.Report("LevelManager.levelComplete:"+e);
        }
        finally
        {
            currentlevelCompleteCount++;
            // After a section's last level the saved position is reset; otherwise the next index
            // is stored.
            if(isLastLevelInSection()){
                GameData.ResetLastPlayLevel(gameType);
            }else{
                GameData.SetLastPlayLevel(gameType, currentLevel+1);
            }
            Singleton<HUIEventManager>.Instance.DispatchUIEvent(
                    enUIEventID.UI_Game_Completed,
                    new stUIEventParams
                    {
                        gameType = gameType,
                        bool_param1 = isNewLevel,
                        int_param1 = currentSection,
                        int_param2 = currentLevel
                    }
                );
            if (GameData.IsForceNewbieGuide(gameType))
            {
                PbAnalytics.LogAppEvent(enFirebase.gamelplay_GuideComplete, "from", gameType.ToString());
            }

            PbAnalytics.LogAppEvent(enFirebase.gameplay_LevelComplete,
                new Dictionary<string, object> { 
                { "level", string.Format("{0}", currentLevel + 1) },
                { "section", getCurrentSection().GetEnName() },
                { "from", gameType.ToString() },
                { "newlevel", isNewLevel.ToString() },
                { "state", isPrivew?"privew":"unlocked "},
                    { "time",completeTime.ToString() }
            });

			AppsFlyer.trackRichEvent ("gameplay_LevelComplete", new Dictionary<string, string> {    
				{ "level", string.Format("{0}", currentLevel + 1) },
				{ "section", getCurrentSection().GetEnName() },
				{ "from", gameType.ToString() },
				{ "newlevel", isNewLevel.ToString() },
				{ "state", isPrivew?"privew":"unlocked "},
				{ "time",completeTime.ToString() }
			});

            // The Umeng level tracking covers only the game's first section.
            if (IsFirstSection())
            {
                Umeng.GA.FinishLevel(gameType.ToString() + "-" + getCurrentSection().GetEnName() + "-" + (currentLevel + 1));
            }
        }
	}

	/// <summary>
	/// On the final level of the final section this loads the Home scene and returns without
	/// calling the callback. Otherwise it goes to level 0 of the next section, or to the next
	/// level. The callback runs after playGame.
	/// </summary>
	public static void playNextLevel(Action callback=null) {
		if(isLastLevelInSection()){ //游戏下一个阶段
			if (isEndLevelInGame()) {
				SceneManager.LoadScene("Home");
				return;
			}else{
				currentLevel = 0;
                currentSection = GameConfig.GetNextSectionId(gameType,currentSection);
			}
		}else{ //游戏下一关卡
			currentLevel++;
		}
		GameData.SetLastPlayGame(gameType);
		playGame(gameType, currentSection, currentLevel);

		if(callback != null) {
			callback();
		}
	}
	public static void playNextLevelForChallengeMode(Action callback=null){
		// The last-played game is recorded as CHALLENGE rather than the underlying puzzle type.
		GameData.SetLastPlayGame(GameType.CHALLENGE);
		MonoSingleton<ChallengeController>.Instance.LoadNextLevel ();
		if(callback != null) {
			callback();
		}

	}

    /// <summary>
    /// 开始游戏
    /// </summary>
    public static void playGame(GameType _gameType, int _sectionId, int _levelIndex)
    {
        // State is set first because the analytics below read it through getCurrentSection, and
        // isChallenge is cleared so levelComplete takes the normal path.
        LevelManager.isChallenge = false;
        gameStartTime = Time.realtimeSinceStartup;
        gameType = _gameType;
        currentSection = _sectionId;
        currentLevel = _levelIndex;

        GameData.SetLastPlayGame(gameType);

        GameData.SetLastRealPlayGame(gameType);

        GameData.SetLastPlaySection(gameType, currentSection);

        GameData.SetLastPlayLevel(gameType, currentLevel);

        // Levels are stored 1-based here, and the return value feeds the newlevel analytics field.
        bool isNewLevel = GameData.Instance.mGameEnterLevelData.AddEnterLevel(_gameType,_sectionId, _levelIndex+1);
        PbAnalytics.LogAppEvent(enFirebase.gameplay_EnterLevel,
            new Dictionary<string, object> { 
                { "level", string.Format("{0}", currentLevel + 1) },
                { "section", getCurrentSection().GetEnName() },
                { "newlevel", isNewLevel.ToString() },
                { "from", gameType.ToString() },
                {  "state",GameData.GetTempGameUnlockData().IsUnlock(_gameType.ToString())?"preview":"unlocked"}
            });


        // The type manager loads the level before the UI stack is cleared, keeping only the
        // loading view, and the game screen is pushed with a 1-based level number.
        getManager().playGame(currentSection, currentLevel);
        Singleton<ContextManager>.Instance.PopAll(new List<UIType>{UIType.SceneLoadingView});
        Singleton<ContextManager>.Instance.Push(new GameContext(getCurrentSection().Name, currentLevel + 1));



        if (IsFirstSection())
        {
            Umeng.GA.StartLevel(gameType.ToString() + "-" + getCurrentSection().GetEnName() + "-" + (currentLevel + 1));
        }
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public static void playGameForChallengeMode(GameType _gameType, int _sectionId, int _levelIndex)
    {
        // Unlike playGame, this records no last-played data and sends no Umeng event.
        LevelManager.isChallenge = true;
        gameStartTime = Time.realtimeSinceStartup;
        gameType = _gameType;
        currentSection = _sectionId;
        currentLevel = _levelIndex;
        bool isNewLevel = GameData.Instance.mGameEnterLevelData.AddEnterLevel(_gameType, _sectionId, _levelIndex + 1);
        PbAnalytics.LogAppEvent(enFirebase.gameplay_EnterLevel,
            new Dictionary<string, object> { 
                { "level", string.Format("{0}", currentLevel + 1) },
                { "section", getCurrentSection().GetEnName() },
                { "newlevel", isNewLevel.ToString() },
                { "from", gameType.ToString() },
                {  "state",GameData.GetTempGameUnlockData().IsUnlock(_gameType.ToString())?"preview":"unlocked"}
            });

        getManager().playGame(currentSection, currentLevel);
        Singleton<ContextManager>.Instance.PopAll(new List<UIType> { UIType.SceneLoadingView });
        Singleton<ContextManager>.Instance.Push(new GameContext(getCurrentSection().Name, currentLevel + 1));

    }

    public static void playNewbieLevel(GameType gameType)
    {
        // Always opens level 0 of the game's first section, then marks the game as shown.
        playGame(gameType, GameConfig.GetFirstSection(gameType).Id, 0);
        GameData.SetNewGameShown(gameType);
    }
}
