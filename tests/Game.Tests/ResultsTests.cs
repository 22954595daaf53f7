/*
 * Tests for finishing a level and the results screen. Play sets up the run: it clears one game's
 * progress (optionally setting a highest level) and sets the player's level, exp and coins. It
 * then resets the video-ad day and the slot counters and starts the level. The "complete" command
 * finishes the level; the results view under R is then checked together with GameData, task
 * counters in HPrefs and the screen the results lead to. CloseVideo taps the close button of the
 * video display, so tests can stop a rewarded video after a chosen wait. Expected numbers such as
 * exp, coins and titles are those the tests assert for these sections.
 */
using System.IO;
using Pelvavik;
using Xunit;

/// <summary>
/// Finishing a level (LevelManager.levelComplete, as a puzzle scene's controller calls it) and the results screen.
/// </summary>
[Collection("Game")]
public class ResultsTests
{
    public const string R = "UIRoot/LevelSettleMentView/cont/";
    public const string CloseVideo = "tap VideoDisplay(Clone)/VideoDisplay/bg/Close";
    readonly GameFixture game;

    public ResultsTests(GameFixture game)
    {
        this.game = game;
    }

    /// <summary>
    /// Plays a level of a game whose progress is only `highest` (-1: none) in that section, as a player at that
    /// level, exp and coins; the next results screen shows the ad panel.
    /// </summary>
    public static void Play(GameFixture game, GameType type, int section, int level, int highest = -1, int playerLevel = 10, int exp = 0, int coin = 100)
    {
        game.GoHome();
        // Removes every section's progress for this game, so after the optional SetLevelCompleted
        // the highest level is the only progress.
        GameData.Instance.mGameLevelData.mLevelProgress.RemoveAll(s => s.eGameType == type);
        if (highest >= 0)
        {
            GameData.Instance.mGameLevelData.SetLevelCompleted(type, section, highest);
        }
        GameData.GetPlayerData().SetDefaultValue(playerLevel, exp, coin);
        GameData.SetVideoADDay(0);
        // An interval of 10 with a count of 0; tests that need the slot or box panel overwrite
        // these after Play.
        HPrefs.SetValue("KEY_SLOT_LEVEL_INTERVAL", 10);
        HPrefs.SetValue("KEY_SLOT_CUMULATIVE_LEVEL_COUNT", 0);
        LevelManager.playGame(type, section, level);
        game.Run("wait 3");
    }

    /// <summary>
    /// Reads the task counters saved in prefs; TryGetValue leaves count at 0 when the key is
    /// missing, and daily picks the per-day map.
    /// </summary>
    static int Count(string key, bool daily)
    {
        TaskData data = HPrefs.GetValue<TaskData>(HPrefs.KEY_TASK_DATA);
        int count;
        (daily ? data.dailyCounts : data.counts).TryGetValue(key, out count);
        return count;
    }

    [Fact]
    public void CompletingANewLevelSavesItLevelsUpAndTheResultsGoOnToTheNextLevel()
    {
        GameData.Instance.mGameUnlockData.RemoveUnlockGame("BLENDOKU");
        int done = Count("level_complete", false), today = Count("level_complete", true);
        // Level index 2 as a level-1 player with 15 exp: completing it levels the player up to 2
        // with 0 exp, and the level-up gold of 30 makes 100 + 30 = 130 coins.
        Play(game, GameType.ONESTROKE, 1, 2, playerLevel: 1, exp: 15);

        string shown = game.Run("complete", "wait 2", "show");

        Assert.Contains(R + "contExp/levelBg/txtPlayerLevel text=\"2\"", shown);
        Assert.Contains(R + "contLevelUpPanel/goldText text=\"30\"", shown);
        Assert.Contains(R + "contLevelUpPanel/btnOk [button]", shown);
        Assert.DoesNotContain("btnWatchVideo", shown);
        PlayerData player = GameData.GetPlayerData();
        Assert.Equal((2, 0, 130), (player.Level, player.Exp, player.Coin));
        Assert.Equal(3, GameData.GetCompletedSectionCount(GameType.ONESTROKE, 1));
        Assert.True(GameData.Instance.mGameUnlockData.IsUnlock("BLENDOKU"));
        // Remove returns true only if the unlock was queued for display; it also clears the entry
        // for later tests.
        Assert.True(UIQueueTempData.UnlockGame.Remove("BLENDOKU"));
        Assert.Equal((done + 1, today + 1), (Count("level_complete", false), Count("level_complete", true)));
        Assert.Equal(3, GameData.GetLastPlayLevel(GameType.ONESTROKE));

        shown = game.Run("tap " + R + "contLevelUpPanel/btnOk", "wait 4", "show");

        Assert.Contains("UIRoot/GameView/top/txtLevel text=\"Novice - 4\"", shown);
        Assert.Contains("UIRoot/GameView/top/gold/txtGold text=\"130\"", shown);
        game.GoHome();
    }

    [Theory]
    [InlineData(1, 4, 5, 5)]
    [InlineData(3, 4, 10, 5)]
    [InlineData(1, 1, 0, 4)]
    public void ExpFollowsTheSectionDifficultyAndOnlyTheHighestLevelIsKept(int section, int level, int exp, int progress)
    {
        Play(game, GameType.ESCAPE, section, level, highest: 3);

        game.Run("complete", "wait 2");

        Assert.Equal(exp, GameData.GetPlayerData().Exp);
        Assert.Equal(progress, GameData.GetCompletedSectionCount(GameType.ESCAPE, section));
        game.GoHome();
    }

    [Theory]
    [InlineData("wait 21", 200)]
    [InlineData("wait 5", 150)]
    public void TheLevelUpVideoMultipliesTheRewardOnlyWhenWatchedToTheEnd(string watch, int coin)
    {
        // A level-3 player with 35 exp levels up on this completion. Unwatched, the reward makes
        // 150 coins (50 added); "Reward X 2" doubles the 50, giving 200 after a full 21 s video.
        Play(game, GameType.ONESTROKE, 1, 0, playerLevel: 3, exp: 35);

        string shown = game.Run("complete", "wait 2", "show");
        Assert.Contains(R + "contLevelUpPanel/btnWatchVideo/btnVideo/rewardBtnTxt text=\"Reward X 2\"", shown);
        Assert.Contains(R + "contLevelUpPanel/btnNoThanks [button]", shown);
        game.Run("tap " + R + "contLevelUpPanel/btnWatchVideo/btnVideo", watch, CloseVideo, "wait 3");

        Assert.Equal(coin, GameData.GetPlayerData().Coin);
        Assert.Contains("UIRoot/GameView/top/txtLevel text=\"Novice - 2\"", game.Run("show"));
        game.GoHome();
    }

    [Theory]
    [InlineData(false, "wait 1", "No network connection")]
    [InlineData(true, "wait 6", "Loading failed, please try again later")]
    [InlineData(true, "tap UIRoot/VideoLoadingView/btnClose", "Novice - 2")]
    public void WithNoVideoLoadedTheLevelUpVideoWaitsForOneOrGivesUp(bool online, string wait, string then)
    {
        Play(game, GameType.ONESTROKE, 1, 0, playerLevel: 3, exp: 35);
        // Destroys the video display so no rewarded video is loaded.
        UnityEngine.Object.Destroy(UnityEngine.EngineHost.Roots().Find(r => r.name == "VideoDisplay(Clone)"));
        // Online runs point the game at a local port where nothing answers; offline runs clear the
        // variable so there is no server at all.
        System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", online ? "http://127.0.0.1:9" : null);
        try
        {
            string shown = game.Run("complete", "wait 2", "tap " + R + "contLevelUpPanel/btnWatchVideo/btnVideo", "show");
            // The loading message appears only online; offline the game reports no network at
            // once.
            Assert.Equal(online, shown.Contains("UIRoot/VideoLoadingView/txtLoading text=\"Video is loading, please try again later\""));
            shown = game.Run(wait, "wait 1", "show");

            Assert.Contains(then, shown);
            Assert.DoesNotContain("VideoLoadingView", shown);
            // In every row only the plain level-up reward is paid: 100 + 50.
            Assert.Equal(150, GameData.GetPlayerData().Coin);
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            // The variable is cleared and a reward video is loaded again so later tests have one
            // ready.
            AdsManager.Instance.loadRewardVideo();
            game.GoHome();
        }
    }

    [Fact]
    public void ThePanelBelowRotatesSlotAdAndBoxAndALevelUpKeepsTheAd()
    {
        Play(game, GameType.UNROLLBALL, 1, 0);
        HPrefs.SetValue("KEY_SLOT_LEVEL_INTERVAL", 1);
        HPrefs.SetValue("KEY_SLOT_CUMULATIVE_LEVEL_COUNT", 1);
        // With interval and count at 1 and this flag true, the next results screen shows the slot;
        // later screens rotate to a plain ad, then to the box.
        HPrefs.SetValue("KEY_SLOT_T_OR_BOX_F", true);
        int slots = HPrefs.GetValue<int>(HPrefs.KEY_SLOT_COUNT);
        string next = "tap " + R + "buttons/nextBtn";

        Assert.Contains(R + "contSlot/btnSlot [button]", game.Run("complete", "wait 2", "show"));
        // The slot counter rises by one each time the slot panel is shown.
        Assert.Equal(slots + 1, HPrefs.GetValue<int>(HPrefs.KEY_SLOT_COUNT));
        string ad = game.Run(next, "wait 3", "complete", "wait 2", "show");
        Assert.DoesNotContain("contSlot", ad);
        Assert.DoesNotContain("contBox", ad);
        Assert.Contains(R + "contBox/btnBox [button]", game.Run(next, "wait 3", "complete", "wait 2", "show"));
        // Level 0 with 5 exp makes the next completion a level-up; with the count at 1 no slot is
        // shown, but the count still rises to 2.
        GameData.GetPlayerData().SetDefaultValue(0, 5, 100);
        HPrefs.SetValue("KEY_SLOT_CUMULATIVE_LEVEL_COUNT", 1);
        Assert.DoesNotContain("contSlot", game.Run(next, "wait 3", "complete", "wait 2", "show"));
        Assert.Equal(2, HPrefs.GetValue<int>("KEY_SLOT_CUMULATIVE_LEVEL_COUNT"));
        game.GoHome();
    }

    [Theory]
    [InlineData(10, true)]
    [InlineData(11, false)]
    public void NextAfterASectionsLastLevelGoesToTheSectionsOnlyForANewCompletion(int highest, bool toSections)
    {
        // Completing level 11 of section 1 counts as new when highest is 10, and Next then goes to
        // section select on Home. With highest 11 it is a replay, and Next stays in play on
        // "Regular - 1".
        Play(game, GameType.ESCAPE, 1, 11, highest);

        string shown = game.Run("complete", "wait 2", "tap " + R + "buttons/nextBtn", "wait 3", "show");

        Assert.Equal(toSections, PelvavikSceneManager.IsHome());
        Assert.Equal(toSections, Singleton<ContextManager>.Instance.PeekOrNull() is SectionSelectContext);
        Assert.Equal(toSections, !shown.Contains("UIRoot/GameView/top/txtLevel text=\"Regular - 1\""));
        game.GoHome();
    }

    [Fact]
    public void TheCoinVideoAddsItsCoinsAndShareAndMinimiseWork()
    {
        Play(game, GameType.UNROLLBALL, 1, 0);
        File.Delete(Path.Combine(game.DataPath, "levelsettlement_share.png"));

        game.Run("complete", "wait 2", "tap " + R + "buttons/shareBtn");
        Assert.True(File.Exists(Path.Combine(game.DataPath, "levelsettlement_share.png")));
        // The close button minimises the results, leaving buttonAdd to bring them back.
        Assert.Contains("UIRoot/LevelSettleMentView/buttonAdd [button]", game.Run("tap " + R + "buttons/closeBtn", "show"));
        Assert.DoesNotContain("buttonAdd", game.Run("tap UIRoot/LevelSettleMentView/buttonAdd", "show"));
        game.Run("tap " + R + "buttons/videoCoinBtn", "wait 21", CloseVideo, "wait 3");

        // The coin video adds 30 to the starting 100.
        Assert.Equal(130, GameData.GetPlayerData().Coin);
        Assert.Contains("UIRoot/GameView/top/txtLevel text=\"Novice - 2\"", game.Run("show"));
        game.GoHome();
    }

    [Fact]
    public void AVideoWatchedOnOneButtonRewardsNoSkippedVideoOnAnother()
    {
        Play(game, GameType.UNROLLBALL, 1, 0);
        HPrefs.SetValue("KEY_SLOT_LEVEL_INTERVAL", 1);
        HPrefs.SetValue("KEY_SLOT_CUMULATIVE_LEVEL_COUNT", 1);
        HPrefs.SetValue("KEY_SLOT_T_OR_BOX_F", true);

        // The slot's video is closed at once; the game must neither open the slot nor pay for it,
        // so only the first video's 30 coins arrive.
        game.Run("complete", "wait 2", "tap " + R + "buttons/videoCoinBtn", "wait 21", CloseVideo, "wait 0.1",
            "tap " + R + "contSlot/btnSlot", CloseVideo, "wait 0.1");

        Assert.False(Singleton<ContextManager>.Instance.PeekOrNull() is SlotContext);
        Assert.Equal(130, GameData.GetPlayerData().Coin);
        game.GoHome();
    }
}
