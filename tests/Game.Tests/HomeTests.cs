/*
 * Exercises the Home screen through the shared GameFixture. Each test sets game state directly
 * through GameData, the player, unlock and challenge objects, reaches Home with GoHome, then taps
 * UI paths by name and checks either the text of the "show" dump or the type at the top of the
 * ContextManager stack. Tests about saved state start a second player process with RunPlayer on a
 * new or copied save folder and read its stdout. All tests in the "Game" collection share one
 * booted game and run one at a time, so WithUnlock and AtLevel put back what they change in
 * finally, and Dispose closes any interstitial left open so the next test starts on a clear Home.
 */
using System;
using System.IO;
using System.Linq;
using Pelvavik;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The Home screen: its list and header, and what each tap on it opens.
/// </summary>
[Collection("Game")]
public class HomeTests : IDisposable
{
    /// <summary>
    /// List is the path prefix of every Home row in the show dump; Rows and most asserts cut row
    /// names out after it. AdClose is the same interstitial close button the fixture taps after
    /// boot.
    /// </summary>
    const string List = "UIRoot/HomeView/scroll/content/", AdClose = "InterstitialDisplay(Clone)/InterstitialDisplay/bg/Close";
    /// <summary>
    /// The one fixture instance that xUnit injects into every class in the "Game" collection.
    /// </summary>
    readonly GameFixture game;

    public HomeTests(GameFixture game)
    {
        this.game = game;
    }

    /// <summary>
    /// Closes the Home interstitial that an entry to Home may have left open.
    /// </summary>
    public void Dispose()
    {
        // Find is checked first so that the tap is sent only when an interstitial is actually
        // there.
        if (Commands.Find(AdClose) != null) game.Run("tap " + AdClose, "wait 0.1");
    }

    /// <summary>
    /// Most checks of which screen is open compare the type of this context, read without removing
    /// it.
    /// </summary>
    static BaseContext Top => Singleton<ContextManager>.Instance.PeekOrNull();

    /// <summary>
    /// Read anew on each use, so it always reflects the current save object.
    /// </summary>
    static PlayerData Player => GameData.GetPlayerData();

    /// <summary>
    /// Runs body with the game locked (or unlocked), then puts the unlock back as it was.
    /// </summary>
    static void WithUnlock(string type, bool unlocked, Action body)
    {
        // The state before the body is recorded so that finally restores exactly that state, not a
        // fixed one. For example, if KAMI was locked and the body unlocks it by videos, finally
        // removes the unlock again.
        GameUnlockData unlocks = GameData.GetGameUnLockData();
        bool was = unlocks.IsUnlock(type);
        if (unlocked) unlocks.DoUnlockGame(type, enUnlockGameType.buy, false); else unlocks.RemoveUnlockGame(type);
        try { body(); }
        finally { if (was) unlocks.DoUnlockGame(type, enUnlockGameType.buy, false); else unlocks.RemoveUnlockGame(type); }
    }

    /// <summary>
    /// Runs body at that player level (the challenge row shows from level 5), then goes back.
    /// </summary>
    void AtLevel(int level, Action body)
    {
        // Level and exp are saved, then the level is set with exp 0. The coin argument is read at
        // call time, both here and in finally, so coin changes made inside the body are kept.
        // GoHome in finally redraws Home at the restored level.
        int oldLevel = Player.Level, exp = Player.Exp;
        Player.SetDefaultValue(level, 0, Player.Coin);
        try { body(); }
        finally { Player.SetDefaultValue(oldLevel, exp, Player.Coin); game.GoHome(); }
    }

    [Fact]
    public void LaunchGoesFromTheSplashThroughTheLaunchScreenToHome()
    {
        // A fresh folder means a first launch with no save. The first show at 0.1 s catches the
        // launcher ad countdown, the one after closing it catches the launch screen, and the one
        // after 10 s catches Home with the starting coins.
        string dir = Path.Combine(Path.GetTempPath(), "home-launch-" + Guid.NewGuid().ToString("N"));
        string shown = GameFixture.RunPlayer(dir, null, "wait 0.1", "show", "wait 1",
            "tap " + AdClose, "wait 0.2", "show", "wait 10", "show");
        Assert.Contains("LauncherAds/txtCountDown text=\"4.5\"", shown);
        Assert.Contains("LauncherView/txtLabel text=\"进入游戏\"", shown);
        // Only the "0." prefix is checked, so any progress value below one passes.
        Assert.Contains("LauncherView/sliderProgress slider=0.", shown);
        Assert.Contains(List + "FLOW/contUnlock/txtGameName text=\"Flow\"", shown);
        Assert.Contains("UIRoot/HomeView/top/gold/txtCoin text=\"200\"", shown);
        Assert.Contains("UIRoot/HomeView/top/playerInfo/txtLevel text=\"LV.0\"", shown);
    }

    [Fact]
    public void OfflineLaunchUsesTheBuiltInConfigsAndSetsUpSaveChallengeAndLocks()
    {
        // The fixture clears GAME_SERVER_URL, so patching fails and every count below comes from
        // the built-in configs.
        Assert.Equal(enPatchState.Failed, PatchManager.EnPatchState);
        Assert.Equal("NoInternet ", PatchManager.PatchReason);
        Assert.Equal(13, GameConfig.GetGames().Count);
        Assert.Equal(4, GameConfig.GetSectionsCount(GameType.FLOW));
        Assert.Equal(200, ServerConfig.Instance.ServerData.global.initialCoin);
        Assert.Equal(30, Player.GetMaxLevel());
        Assert.NotEmpty(ChallengeController.LevelData.gameTypes);
        GameLockData locks = MonoSingleton<GameLockData>.Instance;
        Assert.Equal(12, locks.GetLockData().Count);
        Assert.Equal("KAMI", Assert.Single(locks.GetVideoLockData())._gameType);
    }

    /// <summary>
    /// Keeps only direct children of the list, meaning lines with no further slash after the prefix
    /// that end in " [button]". It then strips the prefix and the 9-character suffix, so
    /// "…/content/FLOW [button]" yields "FLOW".
    /// </summary>
    static string[] Rows(string shown) => shown.Replace("\r", "").Split('\n')
        .Where(l => l.StartsWith(List) && l.EndsWith(" [button]") && l.IndexOf('/', List.Length) < 0)
        .Select(l => l.Substring(List.Length, l.Length - List.Length - 9)).ToArray();

    [Theory]
    [InlineData(4)]
    [InlineData(5)]
    public void HomeListsEveryGameWithItsProgressMarksAndTheHeader(int level)
    {
        // Twelve levels of section 1 (indices 0–11) plus level 0 of section 2 give the 13 counted
        // in "13/67". The badge's 4 matches GetSectionsCount(FLOW).
        GameData.GetGameLevelData().Clear(GameType.FLOW);
        for (int l = 0; l < 12; l++) GameData.GetGameLevelData().SetLevelCompleted(GameType.FLOW, 1, l);
        GameData.GetGameLevelData().SetLevelCompleted(GameType.FLOW, 2, 0);
        GameData.SetLastPlayGame(GameType.FLOW);
        string shown = null;
        // The nesting keeps both the level and the DOTLINE lock in force while Home is drawn, and
        // undoes both afterwards.
        AtLevel(level, () => WithUnlock("DOTLINE", false, () => shown = game.GoHome()));

        // The CHALLENGE row comes first but exists only from level 5, so Skip(1) drops it for
        // level 4. The games follow in config order, then the "Coming soon" row.
        var expected = GameConfig.GetGames().Select(g => g.GameType).Append("Coming soon").Prepend("CHALLENGE").Skip(level < 5 ? 1 : 0);
        Assert.Equal(expected, Rows(shown));
        Assert.Contains(List + "FLOW/contUnlock/cont/txtBadge text=\"1/4\"", shown);
        Assert.Contains(List + "FLOW/contUnlock/cont/txtLevelProgress text=\"13/67\"", shown);
        Assert.Contains(List + "FLOW/contUnlock/imgLastPlay/Text", shown);
        Assert.DoesNotContain(List + "TANGRAM/contUnlock/imgLastPlay", shown);
        Assert.Contains(List + "DOTLINE/contUnlock/contLock/imgLabelLock/Text text=\"LOCKED\"", shown);
        Assert.DoesNotContain(List + "FLOW/contUnlock/contLock", shown);
        // NEW and FREE depend on flags that earlier tests may have changed, so they are compared
        // to the live flags rather than fixed values.
        Assert.Equal(!GameData.IsNewGameShown(GameType.KAMI), shown.Contains(List + "KAMI/contUnlock/imgNewGame/Text text=\"NEW\""));
        Assert.Equal(!GameData.Instance.mGameUnlockData.IsUnlock("KAMI"), shown.Contains(List + "KAMI/contUnlock/freeUnlock/Text text=\"FREE\""));
        Assert.Contains(List + "Coming soon/contComming/Text text=\"Coming soon\"", shown);
        if (level >= 5)
        {
            ChallengeLevelData today = ChallengeController.LevelData;
            Assert.Contains(List + "CHALLENGE/contUnlock/cont/txtLevelProgress text=\"" + today.index + "/" + today.gameTypes.Count + "\"", shown);
        }
        Assert.Contains("top/playerInfo/txtLevel text=\"LV." + level + "\"", shown);
        Assert.Contains("top/playerInfo/sliderExp slider=0", shown);
        Assert.Contains("top/gold/txtCoin text=\"" + Player.Coin + "\"", shown);
    }

    /// <summary>
    /// Matches the fixture's boot: wait, close the interstitial, then wait 10 s to reach Home.
    /// </summary>
    static readonly string[] Start = { "wait 1", "tap " + AdClose, "wait 10" };

    [Fact]
    public void CoinsProgressAndLastPlayOfOneRunAreThereAfterARestart()
    {
        string dir = Path.Combine(Path.GetTempPath(), "home-save-" + Guid.NewGuid().ToString("N"));
        // The first run shows Home before "addcoin", hence 200. It then plays two FLOW levels and
        // quits, so the save is written before the second run reads the same folder.
        string first = GameFixture.RunPlayer(dir, null, Start.Concat(new[] { "show", "console addcoin 50", "wait 3", "tap " + List + "FLOW",
            "wait 2", "complete", "wait 3", "tap UIRoot/LevelSettleMentView/cont/buttons/nextBtn", "wait 2", "complete", "wait 3", "quit" }).ToArray());
        Assert.Contains("top/gold/txtCoin text=\"200\"", first);
        string second = GameFixture.RunPlayer(dir, null, Start.Append("show").ToArray());
        // 270 is the 200 starting coins plus the 50 added, plus what the two completed levels
        // earned.
        Assert.Contains("top/gold/txtCoin text=\"270\"", second);
        Assert.Contains("top/playerInfo/txtLevel text=\"LV.1\"", second);
        Assert.Contains(List + "FLOW/contUnlock/cont/txtLevelProgress text=\"2/67\"", second);
        Assert.Contains(List + "FLOW/contUnlock/imgLastPlay/Text", second);
        // Two levels are done, so last-play points at the third Novice level.
        Assert.Contains("UIRoot/HomeView/lastPlay/txtLevel text=\"Novice - 3\"", second);
    }

    [Fact]
    public void AnUnlockIsThereAfterQuitAndANewStart()
    {
        WithUnlock("KAMI", false, () =>
        {
            // The KAMI unlock is removed from the queue and any open new-game dialog is closed, so
            // Home is left as it was. Save flushes PlayerPrefs to the data folder before its files
            // are copied.
            GameData.GetGameUnLockData().DoUnlockGame("KAMI", enUnlockGameType.buy);
            UIQueueTempData.UnlockGame.Remove("KAMI");
            if (Top is UnLockNewGameContext) game.Run("tap UIRoot/UnLockNewGameView/btnOk");
            UnityEngine.PlayerPrefs.Save();
            string dir = Path.Combine(Path.GetTempPath(), "home-unlock-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string file in Directory.GetFiles(game.DataPath)) File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            // The second process reads the copy, so WithUnlock can re-lock KAMI in this game
            // without touching the copy.
            string shown = GameFixture.RunPlayer(dir, null, Start.Append("show").ToArray());
            Assert.Contains(List + "KAMI/contUnlock/txtGameName", shown);
            Assert.DoesNotContain(List + "KAMI/contUnlock/contLock", shown);
        });
    }

    [Theory]
    [InlineData("DOTLINE", typeof(UnLockGameContext), "UnLockGameView/txtLevel text=\"LV.3\"")]
    [InlineData("KAMI", typeof(UnLockVideoGameContext), "UnLockVideoGameView/txtGameName text=\"Kami\"")]
    public void TapOnALockedGameOpensItsUnlockDialog(string type, Type dialog, string text)
    {
        // Set before and checked after: tapping a locked game changes LevelManager.gameType but
        // leaves the last-played game alone.
        GameData.SetLastPlayGame(GameType.FLOW);
        WithUnlock(type, false, () =>
        {
            game.GoHome();
            Assert.Contains("UIRoot/" + text, game.Run("tap " + List + type, "show"));
            Assert.IsType(dialog, Top);
            // The close path is built from the view type's name, so one line serves both dialogs.
            game.Run("tap UIRoot/" + Top.ViewType.Name + "/btnClose");
            Assert.IsType<HomeContext>(Top);
        });
        Assert.Equal(type, LevelManager.gameType.ToString());
        Assert.Equal(GameType.FLOW, GameData.GetLastPlayGame());
    }

    [Fact]
    public void TapOnAGameWithNoCompletedLevelStartsItsFirstLevel()
    {
        // With no completed level, the tap skips the section list and starts section 1, level 0 in
        // the game's own scene, and marks the game's NEW badge as shown.
        GameData.GetGameLevelData().Clear(GameType.PLUMBER);
        game.GoHome();
        game.Run("tap " + List + "PLUMBER", "wait 1");
        Assert.Equal((GameType.PLUMBER, 1, 0, false), (LevelManager.gameType, LevelManager.currentSection, LevelManager.currentLevel, LevelManager.isChallenge));
        Assert.Equal("PlumberGame", SceneManager.GetActiveScene().name);
        Assert.True(GameData.IsNewGameShown(GameType.PLUMBER));
        Assert.Contains(List + "PLUMBER/contUnlock/imgLastPlay/Text", game.GoHome());
    }

    [Fact]
    public void TapOnAPlayedGameListsItsSectionsAndASectionStartsItsNextLevel()
    {
        const string Sections = "UIRoot/SectionSelectView/scroll/content/";
        // One completed Novice level is enough to open the section list and Regular, while
        // Advanced stays locked.
        GameData.GetGameLevelData().Clear(GameType.TANGRAM);
        GameData.GetGameLevelData().SetLevelCompleted(GameType.TANGRAM, 1, 0);
        game.GoHome();
        string shown = game.Run("tap " + List + "TANGRAM", "wait 1", "show");
        Assert.IsType<SectionSelectContext>(Top);
        Assert.Equal((GameType.TANGRAM, "Home"), (LevelManager.gameType, SceneManager.GetActiveScene().name));
        Assert.Contains("UIRoot/SectionSelectView/top/txtTitle text=\"Tangram\"", shown);
        Assert.Contains(Sections + "Novice/txtProgress text=\"1/12\"", shown);
        Assert.Contains(Sections + "Regular/txtProgress text=\"0/15\"", shown);
        Assert.DoesNotContain(Sections + "Regular/lock", shown);
        Assert.Contains(Sections + "Advanced/lock/Text text=\"LOCKED\"", shown);

        // The back key closes the locked section's dialog alone, then leaves the list.
        game.Run("tap " + Sections + "Advanced", "wait 1", "key Escape", "wait 1");
        Assert.IsType<SectionSelectContext>(Top);
        shown = game.Run("key Escape", "wait 3", "show");
        Assert.DoesNotContain("UIRoot/SectionSelectView", shown);
        Assert.Contains(List + "TANGRAM [button]", shown);

        // Level 0 is complete, so Novice starts at index 1.
        game.Run("tap " + List + "TANGRAM", "wait 1", "tap " + Sections + "Novice", "wait 1");
        Assert.Equal((GameType.TANGRAM, 1, 1), (LevelManager.gameType, LevelManager.currentSection, LevelManager.currentLevel));
        Assert.NotEqual("Home", SceneManager.GetActiveScene().name);
        game.GoHome();
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void ChallengeRowStartsTodaysLevelOrAsksForEntries(int entries)
    {
        ChallengeLevelData today = ChallengeController.LevelData;
        int count = today.countByToDay;
        // A used-up list is reset so that there is a level to start. The entry count is
        // overwritten and then restored in finally.
        if (today.index >= today.gameTypes.Count) today.ResetForToday();
        today.countByToDay = entries;
        try
        {
            AtLevel(5, () =>
            {
                game.GoHome();
                game.Run("tap " + List + "CHALLENGE", "wait 1");
                // With no entries the tap opens the entry dialog, and closing it must leave that
                // dialog off the top.
                if (entries == 0)
                {
                    Assert.IsType<AddChallengeCountContent>(Top);
                    game.Run("tap UIRoot/AddChallengeCountView/btnClose");
                    Assert.IsNotType<AddChallengeCountContent>(Top);
                    return;
                }
                Assert.Equal((true, today.GetGameType(), today.sectionID, today.levelIndex),
                    (LevelManager.isChallenge, LevelManager.gameType, LevelManager.currentSection, LevelManager.currentLevel));
                Assert.NotEqual("Home", SceneManager.GetActiveScene().name);
            });
        }
        finally { today.countByToDay = count; }
    }

    [Fact]
    public void AVideoAddsAChallengeEntryAndStartsTheDaysListAgainWhenItIsUsedUp()
    {
        ChallengeLevelData today = ChallengeController.LevelData;
        int count = today.countByToDay;
        (today.index, today.countByToDay) = (today.gameTypes.Count, 0);
        try
        {
            AtLevel(5, () =>
            {
                game.GoHome();
                // 21 s lets the video run long enough to count. The test below shows that a close
                // after 5 s counts nothing.
                game.Run("tap " + List + "CHALLENGE", "tap UIRoot/AddChallengeCountView/btnWatch", "wait 21", ResultsTests.CloseVideo, "wait 1");
                Assert.IsNotType<AddChallengeCountContent>(Top);
                // Both values are checked: the index in memory is back at 0, and the count saved
                // in HPrefs is one entry.
                Assert.Equal((0, 1), (today.index, HPrefs.GetValue<ChallengeLevelData>(HPrefs.KEY_CHALLENGE_LEVEL_DATA).countByToDay));
                game.Run("tap " + List + "CHALLENGE", "wait 1");
                Assert.Equal((true, today.GetGameType(), today.sectionID, today.levelIndex),
                    (LevelManager.isChallenge, LevelManager.gameType, LevelManager.currentSection, LevelManager.currentLevel));
            });
        }
        finally { today.countByToDay = count; }
    }

    [Theory]
    [InlineData("btnSetting", typeof(SettingContext), "SettingView/btnBack")]
    [InlineData("playerInfo", typeof(PlayerLevelContext), "PlayerLevelView/btnClose")]
    [InlineData("gold", typeof(ShopContext), "ShopView/btnClose")]
    [InlineData("btnMission", typeof(MissionContext), "MissionView/btnClose")]
    [InlineData("btnTimeReward", typeof(SlotContext), "SlotView/mask")]
    public void HeaderButtonsOpenTheirScreensWhichTheirButtonsClose(string button, Type screen, string close)
    {
        // The stored slot count is kept and set back at the end. For the slot screen a slot is
        // added first.
        int slots = HPrefs.GetValue<int>(HPrefs.KEY_SLOT_COUNT);
        game.Run(screen == typeof(SlotContext) ? "console addSlotCount" : "");
        game.GoHome();
        BaseContext under = Top;
        game.Run("tap UIRoot/HomeView/top/" + button);
        Assert.IsType(screen, Top);
        game.Run("tap UIRoot/" + close, "wait 1");
        // Same, not just the same type: closing must reveal the very context that was under the
        // screen.
        Assert.Same(under, Top);
        Assert.Null(Commands.Find("UIRoot/" + close));
        HPrefs.SetValue(HPrefs.KEY_SLOT_COUNT, slots);
    }

    [Fact]
    public void EmailButtonOpensTheContactMail()
    {
        game.GoHome();
        // Console output is captured by hand, the same way Printed does it, because OpenURL is
        // printed there.
        TextWriter stdout = System.Console.Out;
        StringWriter printed = new StringWriter();
        System.Console.SetOut(printed);
        try { game.Run("tap UIRoot/HomeView/top/btnEmail"); }
        finally { System.Console.SetOut(stdout); }
        // Only the start of the mail link and the URL-encoded version are checked; the rest of the
        // body is not.
        Assert.StartsWith("OpenURL: mailto:pb_support@puzzlebox.example?subject=PuzzleBox%20V1.0.0%20Android&body=", printed.ToString());
        Assert.Contains("Version%3D1.0.0", printed.ToString());
    }

    [Fact]
    public void CoinAndExpTextsFollowTheirChanges()
    {
        game.GoHome();
        int coin = Player.Coin;
        // Console changes get 3 s before show. The running totals are coin+40, then −30 for
        // coin+10, then AddCoin's 5 for coin+15.
        Assert.Contains("txtCoin text=\"" + (coin + 40) + "\"", game.Run("console addcoin 40", "wait 3", "show"));
        Assert.Contains("txtCoin text=\"" + (coin + 10) + "\"", game.Run("console addcoin -30", "wait 3", "show"));
        Player.AddCoin(5, enCoinChangeType.mission);
        // No wait is given here, so a change made from code must show on the very next show.
        Assert.Contains("txtCoin text=\"" + (coin + 15) + "\"", game.Run("show"));
        Player.AddExp(3, enXpChangeType.daily);
        string shown = game.Run("show");
        // The slider value is the raw exp. The trailing "\n", after "\r" is stripped, stops a
        // value of 3 from matching 30.
        Assert.Contains("top/playerInfo/sliderExp slider=" + Player.Exp + "\n", shown.Replace("\r", ""));
        Assert.Contains("top/playerInfo/txtLevel text=\"LV." + Player.Level + "\"", shown);
    }

    [Fact]
    public void ContinueStartsTheLastPlayedLevelAndCloseHidesThePanel()
    {
        GameData.GetGameLevelData().Clear(GameType.ESCAPE);
        game.GoHome();
        game.Run("tap " + List + "ESCAPE", "wait 1");
        // Completing the first level makes last-play point at Novice level 2 (index 1). Continue
        // starts that level in the UmGame scene.
        LevelManager.levelComplete();
        string home = game.GoHome();
        Assert.Contains("UIRoot/HomeView/lastPlay/txtGameName text=\"Escape\"", home);
        Assert.Contains("UIRoot/HomeView/lastPlay/txtLevel text=\"Novice - 2\"", home);
        game.Run("tap UIRoot/HomeView/lastPlay/btnContinue", "wait 1");
        Assert.Equal((GameType.ESCAPE, 1, 1), (LevelManager.gameType, LevelManager.currentSection, LevelManager.currentLevel));
        Assert.Equal("UmGame", SceneManager.GetActiveScene().name);
        game.GoHome();
        // Close hides the panel for the current Home.
        Assert.DoesNotContain("UIRoot/HomeView/lastPlay/", game.Run("tap UIRoot/HomeView/lastPlay/btnClose", "show"));
    }

    [Fact]
    public void UnlockingAGameOpensTheNewGameDialogAndRedrawsItsRow()
    {
        WithUnlock("DOTLINE", false, () =>
        {
            Assert.Contains(List + "DOTLINE/contUnlock/contLock", game.GoHome());
            game.Run("tap " + List + "DOTLINE");
            Assert.IsType<UnLockGameContext>(Top);
            // The unlock itself opens the new-game dialog. The row is redrawn without its lock
            // only after OK closes that dialog.
            GameData.GetGameUnLockData().DoUnlockGame("DOTLINE", enUnlockGameType.buy);
            Assert.Equal("DOTLINE", Assert.IsType<UnLockNewGameContext>(Top).gameType);
            string shown = game.Run("show");
            Assert.Contains("UIRoot/UnLockNewGameView/txtGameName text=\"Dot Line\"", shown);
            Assert.Contains(List + "DOTLINE/contUnlock/contLock", shown);
            Assert.DoesNotContain(List + "DOTLINE/contUnlock/contLock", game.Run("tap UIRoot/UnLockNewGameView/btnOk", "show"));
            Assert.IsType<HomeContext>(Top);
        });
    }

    [Fact]
    public void WatchingItsVideosUnlocksAVideoGameAVideoClosedEarlyCountsNothing()
    {
        const string V = "UIRoot/UnLockVideoGameView/";
        VideoGameUnlockData videos = GameData.Instance.VideoGameUnlockData;
        WithUnlock("KAMI", false, () =>
        {
            game.GoHome();
            int watched = videos.GetCountByGameType(GameType.KAMI);
            // One early close after 5 s leaves the count unchanged.
            string shown = game.Run("tap " + List + "KAMI", "tap " + V + "btnWatch", "wait 5", ResultsTests.CloseVideo, "wait 1", "show");
            Assert.Contains(V + "txtCount text=\"" + watched + "/3\"", shown);
            // Full watches repeat until three are counted. Because this is do-while, it runs at
            // least once: from 0 it runs three times, from 2 it runs once.
            do
            {
                game.Run("tap " + V + "btnWatch", "wait 21", ResultsTests.CloseVideo, "wait 1");
            } while (++watched < 3);
            Assert.Equal((watched, "KAMI"), (videos.GetCountByGameType(GameType.KAMI), Assert.IsType<UnLockNewGameContext>(Top).gameType));
            Assert.True(GameData.GetGameUnLockData().IsUnlock("KAMI"));
            Assert.DoesNotContain(List + "KAMI/contUnlock/contLock", game.Run("tap UIRoot/UnLockNewGameView/btnOk", "show"));
        });
    }

    [Fact]
    public void LanguageChangeRenamesTheRows()
    {
        const string Languages = "UIRoot/LanguageSettingView/list/";
        LanguagesManager languages = MonoSingleton<LanguagesManager>.Instance;
        enLanguage old = languages.LanguageType;
        AtLevel(5, () =>
        {
            game.GoHome();
            try
            {
                // Settings stays on top after the choice, and the rows change only after back is
                // tapped.
                game.Run("tap UIRoot/HomeView/top/btnSetting", "tap UIRoot/SettingView/btnLanguage", "tap " + Languages + "zh", "wait 1");
                Assert.IsType<SettingContext>(Top);
                string shown = game.Run("tap UIRoot/SettingView/btnBack", "wait 1", "show");
                Assert.DoesNotContain("UIRoot/SettingView", shown);
                // The challenge row keeps its name in Chinese, while game names change.
                Assert.Contains(List + "CHALLENGE/contUnlock/txtGameName text=\"CHALLENGE\"", shown);
                Assert.Contains(List + "FLOW/contUnlock/txtGameName text=\"连线\"", shown);
                Assert.Contains(List + "BLENDOKU/contUnlock/txtGameName text=\"色彩拼图\"", shown);

                game.Run("tap UIRoot/HomeView/top/btnSetting", "tap UIRoot/SettingView/btnLanguage");
                // Only the chosen language carries the mark.
                Assert.NotNull(Commands.Find(Languages + "zh/imgMark"));
                Assert.Null(Commands.Find(Languages + "en/imgMark"));
                shown = game.Run("tap " + Languages + "en", "tap UIRoot/SettingView/btnBack", "wait 1", "show");
                Assert.Contains(List + "FLOW/contUnlock/txtGameName text=\"Flow\"", shown);
                // Switching back to English is also stored under KEY_LANGUAGE. Finally restores
                // the language in memory.
                Assert.Equal((int)enLanguage.en, HPrefs.GetValue<int>("KEY_LANGUAGE"));
            }
            finally { languages.LanguageType = old; }
        });
    }

    [Fact]
    public void TheGiftButtonCountsDownToTheTimedRewardWhileHomeIsOn()
    {
        const string Gift = "UIRoot/HomeView/top/btnTimeReward/txtTimeObject/txtTimeReward";
        DateTime last = GameData.LastGotReward;
        int count = HPrefs.GetValue<int>(HPrefs.KEY_SLOT_COUNT);
        // One slot and a reward taken just now give a countdown just under 30 minutes, which reads
        // "00:29:5…" after 2 s.
        HPrefs.SetValue(HPrefs.KEY_SLOT_COUNT, 1);
        GameData.LastGotReward = DateTime.Now;
        try
        {
            game.GoHome();
            Assert.Contains(Gift + " text=\"00:29:5", game.Run("wait 2", "show"));

            // Left for a level, Home's countdown stands; back on Home, the due reward hides it.
            UnityEngine.UI.Text countdown = Commands.Find(Gift).GetComponent<UnityEngine.UI.Text>();
            DialogTests.PlayLevel(game);
            GameData.LastGotReward = DateTime.Now.AddHours(-1);
            game.Run("wait 2");
            Assert.StartsWith("00:29:5", countdown.text);
            game.GoHome();
            // Back on Home, the reward is due, so the countdown text is no longer shown.
            Assert.DoesNotContain(Gift, game.Run("wait 2", "show"));
        }
        finally
        {
            // Restored in finally so that later tests see the original reward time and slot count.
            GameData.LastGotReward = last;
            HPrefs.SetValue(HPrefs.KEY_SLOT_COUNT, count);
        }
    }
}
