/*
 * Checks the dialogs that open by themselves on Home and in a level, plus rate us, tips and the
 * toast. NothingDue first sets the state so no rule is due. Each test then makes one rule due,
 * usually by moving a DateTimeManager time back a given number of hours. Results are read from the
 * shown hierarchy text, from Top (the ContextManager's top context), and from GameData and prefs.
 * Each GoHome shows at most one due dialog, so a test steps through several by closing or claiming
 * and going Home again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Pelvavik;
using UnityEngine;
using Xunit;

/// <summary>
/// The automatic dialogs (DialogLogic in GameLauncher's order), rate us, tips and the toast.
/// </summary>
[Collection("Game")]
public class DialogTests
{
    readonly GameFixture game;

    public DialogTests(GameFixture game)
    {
        this.game = game;
    }

    /// <summary>
    /// This is null when no context is open.
    /// </summary>
    static BaseContext Top => Singleton<ContextManager>.Instance.PeekOrNull();

    /// <summary>No rule due: new features seen, nothing queued, today's new-player reward taken, offers made lately.</summary>
    internal static void NothingDue()
    {
        // Marks this version's new-features page as seen and drops any queued unlock, clearing the
        // first two rules in Home's order.
        HPrefs.SetValue("IS_SHOW_NEWFEATURES_" + Application.version, true);
        GameData.SetDelayDialogDisplay(false);
        while (UIQueueTempData.HasWaitShowUnlockGame()) UIQueueTempData.GetWaitUnlockGame();
        // Marks the new-player reward as taken now. It also zeroes play time for rate us and
        // clears the coin-tip flag the discount needs.
        GameData.Instance.mLastGetNewPlayerRewardTime = DateTime.Now;
        GameData.SingleGamePlayTime = 0;
        GameData.IsCoinTipUser = false;
        // Marks the discount, video promo and no-ads offers as made lately, so none of them is
        // due.
        HPrefs.SetValue("PUZZLEBOX_LAST_DISCOUNTVIEW_SHOWTIME", DateTime.Now);
        DateTimeManager.Instance.SaveTime(DateTimeManager.KEY_VideoADPromoLastDate);
        DateTimeManager.Instance.SaveTime(DateTimeManager.KEY_NoAdDialogLastDate);
    }

    /// <summary>A level of Flow (not its guide level) as the Home screen starts it.</summary>
    internal static string PlayLevel(GameFixture game)
    {
        // Going Home first makes the level start the way the Home screen starts it.
        game.GoHome();
        LevelManager.playGame(GameType.FLOW, GameConfig.GetFirstSection(GameType.FLOW).Id, 1);
        return game.Run("wait 3", "show");
    }

    [Fact]
    public void HomeShowsOnlyTheFirstDueDialogInTheLaunchersOrder()
    {
        // Makes four dialogs due at once: new features, an unlock for KAMI, the new-player reward
        // (times reset) and the video promo, last made 2 hours ago.
        NothingDue();
        HPrefs.SetValue("IS_SHOW_NEWFEATURES_" + Application.version, false);
        UIQueueTempData.AddUnlockGame("KAMI");
        GameData.ResetGetNewPlayerRewardsTimes();
        DateTimeManager.Instance.SaveTime(DateTimeManager.KEY_VideoADPromoLastDate, -2);
        GameData.LastAdForRewardVideo = DateTime.Now.AddHours(-1);

        // Only the first due dialog opens: new features, listing Kami. The new-player reward is
        // due too but is not shown.
        string home = game.GoHome();
        Assert.Contains("UIRoot/NewFeaturesView/txtGames text=\"Kami\"", home);
        Assert.DoesNotContain("UIRoot/NewPlayerRewardsView", home);
        Assert.DoesNotContain("UIRoot/NewFeaturesView", game.Run("tap UIRoot/NewFeaturesView/btnClose", "wait 1", "show"));

        // The next Home shows the queued unlock, with KAMI in the context on top.
        Assert.Contains("UIRoot/UnLockNewGameView", game.GoHome());
        Assert.Equal("KAMI", Assert.IsType<UnLockNewGameContext>(Top).gameType);

        home = game.GoHome();
        Assert.Contains("UIRoot/NewPlayerRewardsView", home);
        Assert.DoesNotContain("UIRoot/VideoADPromoView_3", home);

        // Taken today: the video promo, due since the last one 2 hours ago, comes next.
        game.Run("tap UIRoot/NewPlayerRewardsView/btnClaim", "wait 1");
        home = game.GoHome();
        Assert.Contains("UIRoot/VideoADPromoView_3", home);
        Assert.True(DateTimeManager.Instance.IsToDay(DateTimeManager.KEY_VideoADPromoLastDate));
        Assert.DoesNotContain("UIRoot/VideoADPromoView_3", game.Run("tap UIRoot/VideoADPromoView_3/btnClose", "wait 1", "show"));

        // The no-ads offer: once a day from LocalData's level count on.
        DateTimeManager.Instance.SaveTime(DateTimeManager.KEY_NoAdDialogLastDate, -24);
        int fromLevel = LocalData.Instance.NoAdsDialog_FromLevelStart;
        // The no-ads threshold is set to the player's completed-level count so the player
        // qualifies. It is put back right after the check.
        LocalData.Instance.NoAdsDialog_FromLevelStart = GameData.GetAllCompletedLevels();
        Assert.Contains("UIRoot/NoAdView", game.GoHome());
        LocalData.Instance.NoAdsDialog_FromLevelStart = fromLevel;
        Assert.DoesNotContain("UIRoot/NoAdView", game.Run("tap UIRoot/NoAdView/btnClose", "wait 1", "show"));

        game.GoHome();
        // With every rule handled, Home opens no dialog and HomeContext is on top.
        Assert.IsType<HomeContext>(Top);
    }

    [Theory]
    [InlineData(0, 1, 1, "coin20")]  // a cycle just started
    [InlineData(1, 0, 0, null)]      // today's reward taken
    [InlineData(3, 3, 1, "halfOff1")] // the next day
    [InlineData(7, 7, 1, "coin20")]  // all seven taken: the server's circle switch starts a new cycle
    [InlineData(2, 8, 1, "coin20")]  // the seven days are over: a new cycle too
    public void TheNewPlayerRewardIsDueOnceADayThroughItsCycle(int taken, int firstDaysAgo, int lastDaysAgo, string reward)
    {
        GameData data = GameData.Instance;
        (int t, DateTime first, DateTime last) = (data.mNewPlayerRewardsTimes, data.mFirstGetNewPlayerRewardTime, data.mLastGetNewPlayerRewardTime);
        (data.mNewPlayerRewardsTimes, data.mFirstGetNewPlayerRewardTime, data.mLastGetNewPlayerRewardTime) = (taken, DateTime.Now.AddDays(-firstDaysAgo), DateTime.Now.AddDays(-lastDaysAgo));

        // For example, the row with 3 taken, the first 3 days ago and the last 1 day ago is due
        // and gives halfOff1. The row with 1 taken and the last taken today (0 days) is not due.
        Assert.Equal(reward != null, MonoSingleton<NewPlayerRewardLogic>.Instance.NeedShow());
        if (reward != null) Assert.Equal(reward, MonoSingleton<NewPlayerRewardLogic>.Instance.GetRewards());
        (data.mNewPlayerRewardsTimes, data.mFirstGetNewPlayerRewardTime, data.mLastGetNewPlayerRewardTime) = (t, first, last);
    }

    [Fact]
    public void ClaimingTheNewPlayerRewardAddsTheDaysCoinsOnceADay()
    {
        NothingDue();
        GameData data = GameData.Instance;
        (data.mNewPlayerRewardsTimes, data.mFirstGetNewPlayerRewardTime, data.mLastGetNewPlayerRewardTime) = (2, DateTime.Now.AddDays(-2), DateTime.Now.AddDays(-1));
        int coins = GameData.GetPlayerData().Coin;

        Assert.Contains("UIRoot/NewPlayerRewardsView/txtReward text=\"30\"", game.GoHome());
        // Claiming adds the 30 coins and raises the count to 3. The next Home shows no reward,
        // since today's is taken.
        Assert.DoesNotContain("UIRoot/NewPlayerRewardsView", game.Run("tap UIRoot/NewPlayerRewardsView/btnClaim", "wait 1", "show"));
        Assert.Equal(coins + 30, GameData.GetPlayerData().Coin);
        Assert.Equal(3, GameData.GetNewPlayerRewardsTimes());
        Assert.DoesNotContain("UIRoot/NewPlayerRewardsView", game.GoHome());
    }

    [Fact]
    public void InALevelTheNoAdsOfferFailsToBuyWithTheUnpaidStoreAndClosedGivesTheHudBack()
    {
        NothingDue();
        game.GoHome();
        // Due from now on (Home would show it first).
        DateTimeManager.Instance.SaveTime(DateTimeManager.KEY_NoAdDialogLastDate, -24);
        int fromLevel = LocalData.Instance.NoAdsDialog_FromLevelStart;
        LocalData.Instance.NoAdsDialog_FromLevelStart = GameData.GetAllCompletedLevels();
        LevelManager.playGame(GameType.FLOW, GameConfig.GetFirstSection(GameType.FLOW).Id, 1);
        string level = game.Run("wait 3", "show");
        LocalData.Instance.NoAdsDialog_FromLevelStart = fromLevel;
        Assert.Contains("UIRoot/NoAdView/txtTitle text=\"Remove Ads\"", level);
        Assert.Contains("UIRoot/NoAdView/btnBuy/txtPrice text=\"$1.99\"", level);
        int coins = GameData.GetPlayerData().Coin;

        // Covered, the HUD does nothing; the buy fails and the offer stays.
        Assert.Contains("UIRoot/NoAdView", game.Run("tap UIRoot/GameView/buttons/btnHint", "tap UIRoot/NoAdView/btnBuy", "wait 1", "show"));
        Assert.False(GameData.HasBoughtNoAd());
        Assert.Equal(coins, GameData.GetPlayerData().Coin);

        // Once the offer is closed, the hint costs GetHintCoin coins and the pause button opens
        // PauseView.
        string hud = game.Run("tap UIRoot/NoAdView/btnClose", "wait 1", "tap UIRoot/GameView/buttons/btnHint", "tap UIRoot/GameView/top/btnPause", "wait 1", "show");
        Assert.DoesNotContain("UIRoot/NoAdView", hud);
        Assert.Contains("UIRoot/PauseView/btnResume [button]", hud);
        Assert.Equal(coins - GameData.GetHintCoin(), GameData.GetPlayerData().Coin);
        game.GoHome();
    }

    [Fact]
    public void InALevelRateUsFollowsThePlayTimeRateOpensTheStoreAndCloseRestartsTheCount()
    {
        NothingDue();
        // Rating was last asked 4 days ago, the player hasn't rated, and play time is 2 s short of
        // the interval. The level's 3 s wait then carries play time past the interval.
        DateTimeManager.Instance.SaveTime(DateTimeManager.KEY_HavingFunLastDate, -24 * 4);
        GameData.IsRateus = false;
        GameData.SingleGamePlayTime = LocalGlobalSetting.RATEUS_INTERVAL_TIME - 2;
        game.GoHome();

        string level = PlayLevel(game);
        Assert.Contains("UIRoot/RateusView/btnRate [button]", level);
        Assert.True(DateTimeManager.Instance.IsToDay(DateTimeManager.KEY_HavingFunLastDate));
        game.Run("tap UIRoot/RateusView/btnClose", "wait 1");
        // Closing restarts play time from 0, allowing for up to 2 s of counting after the close.
        Assert.InRange(GameData.SingleGamePlayTime, 0, 2);
        Assert.DoesNotContain("UIRoot/RateusView", game.Run("show"));

        // Asked again only 3 days later.
        GameData.SingleGamePlayTime = LocalGlobalSetting.RATEUS_INTERVAL_TIME;
        // Play time is due again, but the date is today's, so no dialog appears.
        Assert.DoesNotContain("UIRoot/RateusView", PlayLevel(game));
        DateTimeManager.Instance.SaveTime(DateTimeManager.KEY_HavingFunLastDate, -24 * 4);
        PlayLevel(game);
        // Printed returns what the steps print. The rate tap prints an OpenURL line with
        // RATEUS_URL and sets IsRateus.
        Assert.Contains("OpenURL: " + LocalGlobalSetting.RATEUS_URL, game.Printed("tap UIRoot/RateusView/btnRate", "wait 1"));
        Assert.True(GameData.IsRateus);
        Assert.DoesNotContain("UIRoot/RateusView", game.Run("show"));
        game.GoHome();
    }

    [Fact]
    public void InALevelTheDiscountComesToACoinHintUserAfterAQuarterHourOnline()
    {
        NothingDue();
        // The last discount was 3 days ago and online time is one past the interval, yet no
        // discount appears for a player who isn't a coin-tip user.
        HPrefs.SetValue("PUZZLEBOX_LAST_DISCOUNTVIEW_SHOWTIME", DateTime.Now.AddDays(-3));
        GameData.TodayOnlineTime = LocalGlobalSetting.DISCOUNT_INTERVAL_TIME + 1;
        MonoSingleton<DiscountLogic>.Instance.lastShowTime = 0;
        DateTimeManager.Instance.SaveTime(DateTimeManager.KEY_DiscountDialog);
        Assert.DoesNotContain("UIRoot/DiscountView", PlayLevel(game));

        GameData.IsCoinTipUser = true;
        // The same state with the coin-tip flag shows the discount and stamps today as its last
        // showing.
        Assert.Contains("UIRoot/DiscountView", PlayLevel(game));
        Assert.Equal(DateTime.Now.Date, HPrefs.GetValue<DateTime>("PUZZLEBOX_LAST_DISCOUNTVIEW_SHOWTIME").Date);
        Assert.DoesNotContain("UIRoot/DiscountView", game.Run("tap UIRoot/DiscountView/btnClose", "wait 1", "show"));
        game.GoHome();
    }

    [Fact]
    public void TwoDaysAfterADiscountHomeOffersAPackWithItsCountdownThatClosesItWhenTheTimeIsUp()
    {
        NothingDue();
        // With the last discount 1 day ago, no promotion is due. With 2 days ago, NowPromotion
        // returns one type.
        HPrefs.SetValue("PUZZLEBOX_LAST_DISCOUNTVIEW_SHOWTIME", DateTime.Now.AddDays(-1));
        DateTimeManager.Instance.SaveTime(DateTimeManager.KEY_DiscountDialog, -48);
        Assert.Empty(PromotionsActivityContent.NowPromotion());
        HPrefs.SetValue("PUZZLEBOX_LAST_DISCOUNTVIEW_SHOWTIME", DateTime.Now.AddDays(-2));
        IAPConfig.DiscountType type = PromotionsActivityContent.NowPromotion()[0];
        IAPConfig.IAPItem pack = IAPConfig.shop_DiscountItemList.Find(i => i.discountType == type);

        string panel = "UIRoot/PromotionsActivityView/panel/";
        string home = game.GoHome();
        // The panel shows the pack's coins (the first word of its title), its price and a
        // countdown from 90:00. It may read 89:5x if a second has passed.
        Assert.Contains(panel + "txtCoin text=\"" + pack.title.Split(' ')[0] + "\"", home);
        Assert.Contains(panel + "btnBuy/txtPrice text=\"$" + pack.price + "\"", home);
        Assert.Matches(panel + "txtCountDown text=\"(90:00|89:5)", home);
        Assert.DoesNotContain(type, PromotionsActivityContent.NowPromotion());

        // Closed, it stays on Home's button until its end; reopened 3 seconds before the end, it closes then.
        Assert.Matches("UIRoot/HomeView/top/btnNowPromoing/txtCountDown text=\"(90:00|89:5)", game.Run("tap UIRoot/PromotionsActivityView/btnClose", "show"));
        // An offset of 3/3600 hours is 3 seconds, so the reopened panel reads 00:02 or 00:03 and
        // is gone after 3.1 s.
        DateTimeManager.Instance.SaveTime(DateTimeManager.KEY_DiscountDialog + type, 3 / 3600f);
        Assert.Matches(panel + "txtCountDown text=\"00:0[23]\"", game.Run("tap UIRoot/HomeView/top/btnNowPromoing", "show"));
        Assert.DoesNotContain("UIRoot/PromotionsActivityView", game.Run("wait 3.1", "show"));
    }

    [Fact]
    public void ATipShowsItsMessageAndTheSudokuTipTurnsItsPageThenSkipsTheGuide()
    {
        game.GoHome();
        Singleton<ContextManager>.Instance.Push(new TipContent("Connect the dots"));
        Assert.Contains("UIRoot/TipView/txtMessage text=\"Connect the dots\"", game.Run("wait 1", "show"));
        Assert.DoesNotContain("UIRoot/TipView", game.Run("tap UIRoot/TipView/btnClose", "wait 1", "show"));

        List<enUIEventID> heard = new List<enUIEventID>();
        // This listener records the UI events in the order they arrive.
        HUIEventManager.OnUIEventHandler listen = e => heard.Add(e.m_eventID);
        Singleton<HUIEventManager>.Instance.AddUIEventListener(enUIEventID.UI_Game_Skip, listen);
        Singleton<HUIEventManager>.Instance.AddUIEventListener(enUIEventID.UI_Skip_NewbieGuide, listen);
        Singleton<ContextManager>.Instance.Push(new SudokuTipContext());
        string tip = game.Run("wait 1", "show");
        // The Sudoku tip opens on page tip1 with only Continue. Continue removes that page and
        // shows OK.
        Assert.Contains("UIRoot/SudokuTip/tip1/btnContinue [button]", tip);
        Assert.DoesNotContain("UIRoot/SudokuTip/btnOk", tip);
        tip = game.Run("tap UIRoot/SudokuTip/tip1/btnContinue", "show");
        Assert.DoesNotContain("UIRoot/SudokuTip/tip1", tip);
        Assert.Contains("UIRoot/SudokuTip/btnOk [button]", tip);
        Assert.DoesNotContain("UIRoot/SudokuTip", game.Run("tap UIRoot/SudokuTip/btnOk", "show"));
        // OK closes the tip and raises UI_Game_Skip and then UI_Skip_NewbieGuide, in that order.
        Assert.Equal(new[] { enUIEventID.UI_Game_Skip, enUIEventID.UI_Skip_NewbieGuide }, heard);
        Singleton<HUIEventManager>.Instance.RemoveUIEventListener(enUIEventID.UI_Game_Skip, listen);
        Singleton<HUIEventManager>.Instance.RemoveUIEventListener(enUIEventID.UI_Skip_NewbieGuide, listen);
    }

    [Fact]
    public void AToastShowsTheLatestMessageAndGoesThreeSecondsAfterIt()
    {
        // The second message comes 2 s after the first and replaces its text. It is still up 2 s
        // later and gone by 3.1 s after it, so the 3 s restarts with each message.
        Toast.showToast("first");
        game.Run("wait 2");
        Toast.showToast("second");
        Assert.Contains("Toast(Clone)/bg/txtMessage text=\"second\"", game.Run("wait 2", "show"));
        Assert.DoesNotContain("Toast(Clone)", game.Run("wait 1.1", "show"));
    }
}
