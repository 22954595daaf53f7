/*
 * Checks when AdsManager shows interstitials, reward videos, banners, the native banner, the
 * wake-up and splash ads and the offer wall. Each test drives the running game through game.Run
 * script steps: taps, waits, console lines, and pause and resume. It then checks which display
 * objects exist through Shown. Two helpers hold the shared state. With swaps in a level history
 * and the no-ads pref, then puts them back. Home closes any interstitial or video left open, so
 * the next test starts from a bare Home screen. Handlers added to AdsManager events are taken off
 * again afterwards.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Ads: interstitials, reward videos, banners, the wake-up and splash ads, the offer wall. The ads are the in-editor
/// fake's display objects (InterstitialDisplay, VideoDisplay, BannerDisplay_0/1).
/// </summary>
[Collection("Game")]
public class AdsTests
{
    /// <summary>
    /// These are hierarchy paths in the form Commands.Find resolves. Mask is the overlay that
    /// appears just before an interstitial: 0.1 s after a show the mask is up without the ad, and
    /// by 0.6 s the ad is up.
    /// </summary>
    const string Ad = "InterstitialDisplay(Clone)", AdClose = Ad + "/InterstitialDisplay/bg/Close";
    const string Video = "VideoDisplay(Clone)", VideoClose = Video + "/VideoDisplay/bg/Close";
    const string Mask = "DelayInterstitialMesk(Clone)", Banner = "BannerDisplay_0(Clone)", Native = "BannerDisplay_1(Clone)";
    /// <summary>
    /// xUnit injects this for the "Game" collection. Tests in one collection run one at a time,
    /// which they must do here because they all drive the same game.
    /// </summary>
    readonly GameFixture game;

    public AdsTests(GameFixture game)
    {
        this.game = game;
    }

    static AdsManager Ads => AdsManager.Instance;

    /// <summary>
    /// Every visibility check goes through this: a path counts as shown when Commands.Find returns
    /// an object for it.
    /// </summary>
    static bool Shown(string path) => Commands.Find(path) != null;

    /// <summary>
    /// Home, with no ad left open by an earlier test.
    /// </summary>
    void Home()
    {
        game.GoHome();
        // A close tap is queued only for an ad that is actually up. Otherwise an empty command
        // goes in that slot.
        game.Run(Shown(Ad) ? "tap " + AdClose : "", Shown(Video) ? "tap " + VideoClose : "", "wait 3.5");
    }

    /// <summary>
    /// Runs body with the player at that many completed levels and no-ads bought or not; puts both back.
    /// </summary>
    static void With(int levels, bool noAds, Action body)
    {
        // The player's real level data is held aside and a fresh GameLevelData takes its place, so
        // the level count is exactly what the caller asks for.
        GameLevelData saved = GameData.Instance.mGameLevelData;
        GameData.Instance.mGameLevelData = new GameLevelData();
        if (levels > 0)
        {
            // SetLevelCompleted is called with index levels - 1; for example, 3 marks index 2.
            // With 0, nothing is marked and the history stays empty.
            GameData.Instance.mGameLevelData.SetLevelCompleted(GameType.FLOW, 1, levels - 1);
        }
        HPrefs.SetValue("PUZZLEBOX_NO_AD_BOUGHT", noAds ? 1 : 0);
        try
        {
            body();
        }
        finally
        {
            // These lines run in finally, so they take effect even when an assertion in body
            // fails. The no-ads pref is set back to 0, not to whatever it held before.
            GameData.Instance.mGameLevelData = saved;
            HPrefs.SetValue("PUZZLEBOX_NO_AD_BOUGHT", 0);
        }
    }

    /// <summary>
    /// Each case starts right after an interstitial (the console's "ad i s" shows one on the wake-up page, which
    /// ignores the time), then waits and asks for one on a page.
    /// </summary>
    [Theory]
    [InlineData(3, false, "homepage", 100, true)]
    [InlineData(3, true, "homepage", 100, false)]
    [InlineData(2, false, "homepage", 100, false)]
    [InlineData(3, false, "levelpage", 100, false)]
    [InlineData(3, false, "homepage", 60, false)]
    [InlineData(3, false, "wakeup", 0, true)]
    public void InterstitialRules(int levels, bool noAds, string page, int wait, bool shown)
    {
        // The first row shows an ad: 3 levels, no-ads not bought, the homepage, and 100 s since
        // the last interstitial. Four rows each change one of those and get no ad: no-ads bought,
        // only 2 levels, the levelpage taken off the server's scene list, or only 60 s waited. The
        // wakeup row shows an ad even after 0 s.
        Home();
        // The console shows an interstitial on the wake-up page, which needs 3 levels. Closing it
        // and then waiting the row's seconds sets how long ago the last interstitial was.
        With(3, false, () => game.Run("console ad i s", "wait 1", "tap " + AdClose, "wait " + wait));
        Assert.False(Shown(Mask));
        var scenes = ServerConfig.GetInstance().ServerData.adsettings.scenes;
        // Only the levelpage row touches the server's scene list. For every other page, listed is
        // true and the list stays as it is.
        bool listed = page != "levelpage" || scenes.Remove(page);
        try
        {
            With(levels, noAds, () =>
            {
                // A shown interstitial resets this counter to 0. When nothing is shown it keeps 2,
                // as the next asserts check.
                LevelManager.currentlevelCompleteCount = 2;
                // Enum.Parse turns the row's page string into the enInterstitial member with the
                // same name.
                Assert.Equal(shown, Ads.showInterstitial(Enum.Parse<enInterstitial>(page)));
                Assert.Equal(shown ? 0 : 2, LevelManager.currentlevelCompleteCount);
                game.Run("wait 0.1");
                Assert.Equal((shown, false), (Shown(Mask), Shown(Ad)));
                game.Run("wait 0.5");
                Assert.Equal(shown, Shown(Ad));
                game.Run("tap " + AdClose, "wait 0.1");
                Assert.False(Shown(Mask));
            });
        }
        finally
        {
            if (!listed)
            {
                scenes.Add(page);
            }
        }
    }

    [Theory]
    [InlineData(21, true)]
    [InlineData(5, false)]
    public void RewardVideoReportsCompleteWithItsSourceAndClose(int watched, bool completes)
    {
        // The handlers record the source string the events pass along. They are taken off in
        // finally so later videos can't write into these locals.
        string completed = null, closed = null;
        Action<string> onComplete = from => completed = from, onClose = from => closed = from;
        Ads.onRewardVideoComplete += onComplete;
        Ads.onRewardVideoClose += onClose;
        try
        {
            Home();
            DateTime last = GameData.LastAdForRewardVideo;
            // A past date goes in here. A completed video overwrites it with a later time, which
            // the year check on the following lines detects.
            GameData.LastAdForRewardVideo = new DateTime(2000, 1, 1);
            // The rows differ only in watch time. 21 s is long enough to count as complete; 5 s is
            // not, and then the complete event never fires.
            game.Run("console ad r s", "wait " + watched);
            Assert.True(Shown(Video));
            Assert.Equal(completes ? "Console" : null, completed);
            Assert.Equal(completes, GameData.LastAdForRewardVideo.Year > 2000);
            // A completed run keeps its new timestamp. An incomplete run gets the earlier value
            // back.
            GameData.LastAdForRewardVideo = completes ? GameData.LastAdForRewardVideo : last;
            game.Run("tap " + VideoClose, "wait 0.1");
            // Closing fires the close event with "Console" on both rows. The complete result stays
            // what it was before the close.
            Assert.Equal(("Console", false), (closed, Shown(Video)));
            Assert.Equal(completes ? "Console" : null, completed);
        }
        finally
        {
            Ads.onRewardVideoComplete -= onComplete;
            Ads.onRewardVideoClose -= onClose;
        }
    }

    [Theory]
    [InlineData(31, "", true)]
    [InlineData(10, "", false)]
    [InlineData(31, "console ad r s", false)]
    [InlineData(31, "console ad r s|wait 21|tap " + VideoClose + "|wait 0.5", false)]
    public void BackFromBackgroundShowsTheWakeUpInterstitial(int away, string video, bool shown)
    {
        // The first row shows the wake-up interstitial after 31 s in the background. The others
        // show none: only 10 s away, a video left open while paused, or a video fully watched and
        // closed just before pausing.
        With(3, false, () =>
        {
            Home();
            // The row's video steps are split on '|'. An empty row gives one empty step. The
            // pause, wait, resume and settle steps are appended after them.
            game.Run(video.Split('|').Concat(new[] { "pause", "wait " + away, "resume", "wait 1.5" }).ToArray());
            Assert.Equal(shown, Shown(Ad));
            // Whatever the row left open is closed, so the next test starts clean.
            game.Run(shown ? "tap " + AdClose : "", Shown(Video) ? "tap " + VideoClose : "", "wait 3.5");
        });
    }

    [Fact]
    public void BannerLoadsHidesShowsAgainAndNoAdsRemovesIt()
    {
        bool removed = false;
        Action onRemoved = () => removed = true;
        // The banner is removed and 3.1 s waited out first, so the first request starts from no
        // banner.
        Ads.removeBanner();
        game.Run("wait 3.1");
        // With 4 levels the console request shows no banner. With 5 it shows one, and pause and
        // resume hide it and bring it back.
        With(4, false, () => game.Run("console ad b"));
        Assert.False(Shown(Banner));
        With(5, false, () =>
        {
            game.Run("console ad b");
            Assert.True(Shown(Banner));
            game.Run("pause");
            Assert.False(Shown(Banner));
            game.Run("resume");
            Assert.True(Shown(Banner));
            // A request 2 s after hideBanner still shows nothing. Another 1.1 s later, a request
            // shows it again.
            Ads.hideBanner();
            game.Run("wait 2", "console ad b");
            Assert.False(Shown(Banner));
            game.Run("wait 1.1", "console ad b");
            Assert.True(Shown(Banner));
            Ads.onBannerRemovedEvent += onRemoved;
            // Buying no-ads raises onBannerRemovedEvent. After 3.1 s, a new request no longer puts
            // the banner up.
            GameData.SetNoAdHasBought();
            game.Run("wait 3.1", "console ad b");
            Assert.Equal((true, false), (removed, Shown(Banner)));
        });
        Ads.onBannerRemovedEvent -= onRemoved;
    }

    [Fact]
    public void NativeBannerLoadsHiddenThenShowsAndHides()
    {
        Home();
        // The first load keeps the native banner hidden. After ReshowNativeBanner, a load shows
        // it, and HideNativeBanner makes IsNativeBannerShowing return false.
        Ads.LoadNativeBanner(0);
        Assert.False(Shown(Native));
        Ads.ReshowNativeBanner(0);
        Ads.LoadNativeBanner(0);
        Assert.True(Shown(Native));
        Ads.HideNativeBanner(0);
        Assert.False(Ads.IsNativeBannerShowing(0));
    }

    /// <summary>
    /// The results screen's coin video button (VideoADButtonHasEvent) with today's count, then with none left.
    /// </summary>
    [Fact]
    public void VideoButtonShowsTodaysCountReadinessAndCountsAWatchedVideo()
    {
        // The first round runs with the daily video count at 5. Removing the ready video turns the
        // icon to video_not_ready, shows the loading toast and hides the count. A reloaded video
        // watched for 21 s then leaves 4 for today.
        const string button = ResultsTests.R + "buttons/videoCoinBtn", toast = "Toast(Clone)/bg/txtMessage text=";
        ResultsTests.Play(game, GameType.UNROLLBALL, 1, 0);
        Assert.Contains(button + "/count/txtCount text=\"5\"", game.Run("complete", "wait 2", "show"));
        Image icon = Commands.Find(button).GetComponent<Image>();
        Assert.Equal("video_on", icon.sprite.name);
        // The VideoDisplay root is destroyed so no reward video is ready when the button is
        // tapped.
        UnityEngine.Object.Destroy(EngineHost.Roots().Find(root => root.name == Video));
        string shown = game.Run("wait 1.1", "tap " + button, "show");
        Assert.Equal("video_not_ready", icon.sprite.name);
        Assert.Contains(toast + "\"Video is loading, please try again later\"", shown);
        Assert.DoesNotContain(button + "/count", shown);
        Ads.loadRewardVideo();
        game.Run("wait 1.1", "tap " + button, "wait 21", "tap " + VideoClose, "wait 3");
        Assert.Equal(4, GameData.GetVideoADCountForToday());

        ResultsTests.Play(game, GameType.UNROLLBALL, 1, 0);
        // DecreaseVideoADCount is called until it returns 0 or less, which uses up today's videos.
        while (GameData.DecreaseVideoADCount() > 0) { }
        // With no videos left, the icon is video_off, the daily-limit toast appears and the count
        // badge is hidden.
        shown = game.Run("complete", "wait 2", "tap " + button, "show");
        Assert.Equal("video_off", Commands.Find(button).GetComponent<Image>().sprite.name);
        Assert.Contains(toast + "\"You could watch 5 videos a day\"", shown);
        Assert.DoesNotContain(button + "/count", shown);
        Home();
    }

    [Fact]
    public void ASkippedVideoSpendsOneOfTodaysAndTheButtonShowsWhatIsLeft()
    {
        const string button = ResultsTests.R + "buttons/videoCoinBtn";
        ResultsTests.Play(game, GameType.UNROLLBALL, 1, 0);

        // The video is closed after 5 s, well short of the 21 s that completes one. The count
        // still drops from 5 to 4.
        string shown = game.Run("complete", "wait 2", "tap " + button, "wait 5", "tap " + VideoClose, "wait 1", "show");

        Assert.Contains(button + "/count/txtCount text=\"4\"", shown);
        Home();
    }

    [Fact]
    public void SplashShowsTheLauncherAdThenLoadsHome()
    {
        // The game is run as a separate player on the "-splash" data path. Its output is split at
        // the first HomeView line. The launcher ad, with its close button and countdown, must come
        // before that point, and no interstitial or LauncherAds after it.
        string shown = GameFixture.RunPlayer(game.DataPath + "-splash", null, "wait 1", "show", "tap " + AdClose, "wait 10", "show");
        int home = shown.IndexOf("UIRoot/HomeView");
        Assert.True(home > 0, shown);
        Assert.Contains(AdClose + " [button]", shown.Substring(0, home));
        Assert.Contains("LauncherAds/txtCountDown", shown.Substring(0, home));
        Assert.DoesNotContain(Ad, shown.Substring(home));
        Assert.DoesNotContain("LauncherAds", shown.Substring(home));
    }

    [Fact]
    public void OfferWallIsNotInitialisedAndItsCallsDoNothing()
    {
        bool called = false;
        // All three calls get callbacks that set called. After 1 s none has run and
        // isOfferWallReady is false.
        Ads.loadOfferWall((ok, error) => called = true);
        Ads.showOfferWall(() => called = true, (ok, message) => called = true);
        Ads.RequestOfferWallReward((coins, error) => called = true);
        game.Run("wait 1");
        Assert.Equal((false, false), (Ads.isOfferWallReady(), called));
    }
}
