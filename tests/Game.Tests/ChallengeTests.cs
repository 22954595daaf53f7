/*
 * Checks the daily challenge held in ChallengeController.LevelData: the day's draw and its
 * storage, the level run, the timer, the continue video, and the payout. Start puts the shared
 * LevelData at a chosen position with one entry left, gives the player 100 coins and opens the
 * challenge from Home. The tests then read the settlement view under C. Settings that the tests
 * change on the shared server data or level history are put back in finally blocks.
 */
using System.Linq;
using Pelvavik;
using Xunit;

/// <summary>
/// The daily challenge: today's draw, the 30-second clock and its continue video, progress, gold and the payout.
/// </summary>
[Collection("Game")]
public class ChallengeTests
{
    const string C = "UIRoot/LevelSettleMentForChallengeView/cont/";
    readonly GameFixture game;

    public ChallengeTests(GameFixture game)
    {
        this.game = game;
    }

    /// <summary>
    /// Today's challenge at position `at`, one entry left, started from its Home row by a player past level 5.
    /// </summary>
    ChallengeLevelData Start(int at)
    {
        // The index is set to at - 1 and SetToNextLevel is called, so the run starts at position
        // at. For example, Start(3) goes 2 → 3, and the timeout panel then reads "3/n".
        ChallengeLevelData data = ChallengeController.LevelData;
        data.countByToDay = 1;
        data.index = at - 1;
        data.SetToNextLevel();
        // The third argument is the coin balance the payout asserts build on: 100 becomes 100 +
        // gold.
        GameData.GetPlayerData().SetDefaultValue(10, 0, 100);
        game.GoHome();
        game.Run("tap UIRoot/HomeView/scroll/content/CHALLENGE", "wait 3");
        return data;
    }

    [Fact]
    public void TodaysChallengeIsDrawnOnceADayAndSaved()
    {
        // The draw date is saved 24 hours back, so Init treats the stored challenge as yesterday's
        // and draws a new one.
        DateTimeManager.Instance.SaveTime("KEY_ChallengeLevelDataUpDate", -24);
        MonoSingleton<ChallengeController>.Instance.Init();
        ChallengeLevelData data = ChallengeController.LevelData;
        ResponseSection first = GameConfig.GetSection(data.gameTypes[0], data.sectionID);

        // The list has 5, 6, 8 or 10 entries over exactly 5 distinct types. Longer lists therefore
        // repeat types, sorted by name.
        Assert.Contains(data.gameTypes.Count, new[] { 5, 6, 8, 10 });
        Assert.Equal(5, data.gameTypes.Distinct().Count());
        Assert.All(data.gameTypes, t => Assert.Contains(t, ChallengeController.AllType));
        Assert.Equal(data.gameTypes.OrderBy(t => t.ToString()), data.gameTypes);
        Assert.Equal((0, 1, "NOVICE"), (data.index, data.countByToDay, first.difficulty.ToUpper()));
        // The level index comes from the first section and is never level 0.
        Assert.InRange(data.levelIndex, 1, first.Count - 1);
        string saved = JsonHelper.SerializeObject(data);
        Assert.Equal(saved, JsonHelper.SerializeObject(HPrefs.GetValue<ChallengeLevelData>(HPrefs.KEY_CHALLENGE_LEVEL_DATA)));
        // A second Init on the same day must keep the saved draw rather than draw again.
        MonoSingleton<ChallengeController>.Instance.Init();
        Assert.Equal(saved, JsonHelper.SerializeObject(ChallengeController.LevelData));
    }

    [Fact]
    public void TodaysChallengeKeepsItsFieldsThroughTheProtobufSerializer()
    {
        ChallengeLevelData data = ChallengeController.LevelData;

        ChallengeLevelData copy = ProtobufHelper.DeserializeObject<ChallengeLevelData>(ProtobufHelper.SerializeObject(data));

        // The round trip is compared through JSON output, so every field the JSON serializer
        // writes must survive protobuf.
        Assert.Equal(JsonHelper.SerializeObject(data), JsonHelper.SerializeObject(copy));
    }

    [Fact]
    public void CompletedLevelsShowProgressAndGoldAndOkAtTheEndPaysItAndUsesTheEntry()
    {
        ChallengeLevelData data = Start(0);
        int n = data.gameTypes.Count;

        // The first completed level shows progress 1/n and 5 gold. Next opens level 2.
        string shown = game.Run("complete", "wait 3", "show");
        Assert.Contains(C + "ProgressPanel/progressForProText text=\"1/" + n + "\"", shown);
        Assert.Contains(C + "ProgressPanel/goldCount text=\"5\"", shown);
        Assert.Contains("UIRoot/GameView/top/txtLevel text=\"挑战 - 2\"", game.Run("tap " + C + "nextBtn", "wait 3", "show"));
        // This loop completes positions 2 to n - 1. With the first completion and the last one
        // below, that makes n in all.
        for (int i = 2; i < n; i++)
        {
            game.Run("complete", "wait 3", "tap " + C + "nextBtn", "wait 3");
        }
        int gold = MonoSingleton<ChallengeController>.Instance.GetGoldCountByProgress(n);
        shown = game.Run("complete", "wait 3", "show");
        Assert.Contains(C + "ProgressPanel/progressForProText text=\"" + n + "/" + n + "\"", shown);
        Assert.Contains(C + "boxParent/goldText text=\"" + gold + "\"", shown);
        shown = game.Run("tap " + C + "boxParent/btnOk", "wait 5", "show");

        // OK pays GetGoldCountByProgress(n) on top of the 100 coins. It also saves countByToDay as
        // 0, so the day's only entry is used up.
        Assert.Equal(100 + gold, GameData.GetPlayerData().Coin);
        Assert.Equal(0, HPrefs.GetValue<ChallengeLevelData>(HPrefs.KEY_CHALLENGE_LEVEL_DATA).countByToDay);
        Assert.Contains("UIRoot/HomeView/top/gold/txtCoin text=\"" + (100 + gold) + "\"", shown);
        Assert.False(data.IsEntryAllowed());
    }

    [Fact]
    public void TimeOutOffersAVideoToContinueElseTheBoxPaysTheGoldSoFar()
    {
        // Starting at position 3, the 30 s clock runs out and the continue panel reads 3/n.
        ChallengeLevelData data = Start(3);

        string shown = game.Run("wait 30", "show");
        Assert.Contains(C + "ContinuePanel/progressForConText text=\"3/" + data.gameTypes.Count + "\"", shown);
        Assert.Contains(C + "ContinuePanel/btnVideo/countDown text=\"0", shown);
        // A 21 s video continues the same level with a fresh 30 s clock.
        shown = game.Run("tap " + C + "ContinuePanel/btnVideo", "wait 21", ResultsTests.CloseVideo, "wait 0.5", "show");
        Assert.DoesNotContain("LevelSettleMentForChallengeView", shown);
        Assert.Contains("UIRoot/GameView/top/countDown text=\"30\"", shown);
        // The second timeout, with no video tapped, ends at the box. The box pays 15 for three
        // positions, so 100 becomes 115 and the player is sent Home.
        Assert.Contains(C + "boxParent/goldText text=\"15\"", game.Run("wait 31", "wait 7", "show"));
        game.Run("tap " + C + "boxParent/btnOk", "wait 5");

        Assert.Equal(115, GameData.GetPlayerData().Coin);
        Assert.Equal(0, data.countByToDay);
        Assert.True(PelvavikSceneManager.IsHome());
    }

    [Fact]
    public void NextShowsTheInterstitialWhenTheViewWaitsForTheClick()
    {
        adSettings ads = MonoSingleton<ServerConfig>.Instance.ServerData.adsettings;
        float probability = ads.insertDelayProbability;
        GameLevelData saved = GameData.Instance.mGameLevelData;
        // The delay probability is set to 0, and the level history gets index 2 marked, the same
        // 3-level history the interstitial rules need. Both are put back in finally.
        ads.insertDelayProbability = 0;
        GameData.Instance.mGameLevelData = new GameLevelData();
        GameData.Instance.mGameLevelData.SetLevelCompleted(GameType.FLOW, 1, 2);
        try
        {
            Start(0);
            game.Run("complete", "wait 91");
            int shows = AdsManager.Instance.InterstitialShowCount;
            // After the 91 s wait, tapping Next raises InterstitialShowCount by exactly one and
            // puts the interstitial up.
            game.Run("tap " + C + "nextBtn", "wait 1");
            Assert.Equal(shows + 1, AdsManager.Instance.InterstitialShowCount);
            Assert.NotNull(Commands.Find("InterstitialDisplay(Clone)"));
            game.Run("tap InterstitialDisplay(Clone)/InterstitialDisplay/bg/Close");
        }
        finally
        {
            ads.insertDelayProbability = probability;
            GameData.Instance.mGameLevelData = saved;
            game.GoHome();
        }
    }

    [Fact]
    public void ClosingTheVideoLoadingEndsItsWait()
    {
        Start(3);
        // Destroying the ready video means tapping the video button opens VideoLoadingView instead
        // of playing.
        UnityEngine.Object.Destroy(UnityEngine.EngineHost.Roots().Find(r => r.name == "VideoDisplay(Clone)"));
        System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:9");
        try
        {
            // The loading view is closed before loadRewardVideo runs. The video loaded afterwards
            // must not appear, and the continue countdown keeps running at 04.
            game.Run("wait 30", "tap " + C + "ContinuePanel/btnVideo", "tap UIRoot/VideoLoadingView/btnClose");
            AdsManager.Instance.loadRewardVideo();
            string shown = game.Run("wait 2", "show");

            Assert.DoesNotContain("VideoDisplay", shown);
            Assert.Contains(C + "ContinuePanel/btnVideo/countDown text=\"04\"", shown);
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            // CloseVideo is a "tap " command. Substring(4) strips that prefix to get the path, and
            // the close button is tapped only if it exists.
            game.Run(Commands.Find(ResultsTests.CloseVideo.Substring(4)) != null ? ResultsTests.CloseVideo : "");
            game.GoHome();
        }
    }
}
