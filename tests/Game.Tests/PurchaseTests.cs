/*
 * Tests of in-app purchases against the store the game runs with. OnFriday fixes the game clock by
 * putting a Clock into DateTimeManager's private _datetime field through reflection, and sets it
 * back to null afterwards; the shop list and the discount countdown follow that clock. The tests
 * check that the catalogue ids match the store's products and that the shop list changes with the
 * day and the remove-ads flag. They also cover the shop's texts and badges, the failure path of an
 * unpaid buy, and a delivered purchase that fails the receipt check; in each of these, coins and
 * purchase flags must stay unchanged. Purchase handlers registered on IAPManager are unregistered
 * before the asserts.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Pelvavik;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// In-app purchase: the store and its catalogue, the shop list, the unpaid purchase, the receipt check, shop messages.
/// </summary>
[Collection("Game")]
public class PurchaseTests
{
    readonly GameFixture game;

    public PurchaseTests(GameFixture game)
    {
        this.game = game;
    }

    /// <summary>
    /// A fixed clock: Now is whatever the test sets and IsException is always false.
    /// </summary>
    class Clock : IDateTime
    {
        public bool IsException => false;
        public DateTime Now { get; set; }
    }

    [Fact]
    public void TheStoreStartsWithTheCatalogueAndItsPrices()
    {
        // Assert.Equal on sequences compares order too, so the store's products must come in
        // catalogue order with duplicates dropped.
        Assert.Equal(IAPConfig.itemList.Select(i => i.id).Distinct(), IAPManager.instance.AllProducts().Select(p => p.definition.id));
        // The store gave no price: the catalogue's dollar price is shown.
        Assert.Equal("$4.99", IAPConfig.GetLocalizedPrice(IAPConfig.ID_660_COIN));
    }

    /// <summary>
    /// Runs body with the game's clock at noon on a Friday (or on the Saturday after it), then gives the clock back.
    /// </summary>
    static void OnFriday(bool friday, Action body)
    {
        // Looked up by name; if the field is not found, GetField returns null and SetValue throws,
        // failing the test.
        FieldInfo clock = typeof(DateTimeManager).GetField("_datetime", BindingFlags.NonPublic | BindingFlags.Instance);
        DateTime today = DateTime.Today.AddHours(12);
        // Days forward to the next Friday: on a Tuesday (2), (5 - 2 + 7) % 7 = 3; on a Friday it
        // is 0. The Saturday case adds one more day.
        int toFriday = ((int)DayOfWeek.Friday - (int)today.DayOfWeek + 7) % 7;
        clock.SetValue(DateTimeManager.Instance, new Clock { Now = today.AddDays(friday ? toFriday : toFriday + 1) });
        try
        {
            body();
        }
        finally
        {
            // Runs even if body throws, so a failing assert does not leave later tests on the
            // fixed clock.
            clock.SetValue(DateTimeManager.Instance, null);
        }
    }

    [Theory]
    [InlineData(false, false, "remove_ads_1_99 240_coins_1_99 660_coins_4_99 1440_coins_9_99 3120_coins_19_99")]
    [InlineData(true, true, "480_coins_1_99_discount 240_coins_1_99 660_coins_4_99 1440_coins_9_99 3120_coins_19_99")]
    public void TheShopListAddsTheFridayItemAndHidesRemoveAdsOnceBought(bool friday, bool noAds, string ids)
    {
        HPrefs.SetValue("PUZZLEBOX_NO_AD_BOUGHT", noAds ? 1 : 0);
        try
        {
            OnFriday(friday, () => Assert.Equal(ids, string.Join(" ", IAPManager.GetShopIAPItems().Select(i => i.id))));
        }
        finally
        {
            // Always reset to 0, whatever the row set, so other tests see remove-ads as not
            // bought.
            HPrefs.SetValue("PUZZLEBOX_NO_AD_BOUGHT", 0);
        }
    }

    [Fact]
    public void TheShopShowsEachProductAndAnUnpaidBuyLeavesTheCoins()
    {
        const string Shop = "UIRoot/ShopView/", Items = Shop + "list/content/";
        game.GoHome();
        BaseContext under = Singleton<ContextManager>.Instance.PeekOrNull();
        int coins = GameData.GetPlayerData().Coin;
        OnFriday(true, () =>
        {
            string shown = game.Run("tap UIRoot/HomeView/top/gold", "wait 1", "show");
            Assert.Contains(Shop + "gold/txtCoin text=\"" + coins + "\"", shown);
            // The regex takes the first path segment after the list content in the dump; Distinct
            // collapses each item's child lines, so the ids must match the shop list in order.
            Assert.Equal(IAPManager.GetShopIAPItems().Select(i => i.id), Regex.Matches(shown, Regex.Escape(Items) + "([^/]+)/").Select(m => m.Groups[1].Value).Distinct());
            Assert.Contains(Items + "480_coins_1_99_discount/txtTitle text=\"480 coins\"", shown);
            Assert.Contains(Items + "480_coins_1_99_discount/txtDesc text=\"100% extra\"", shown);
            Assert.Contains(Items + "480_coins_1_99_discount/txtOriginalPrice text=\"$3.98\"", shown);
            // The countdown is stable because OnFriday fixes the clock at noon and the clock does
            // not move during the test.
            Assert.Contains(Items + "480_coins_1_99_discount/txtCountDown text=\"11:59:59\"", shown);
            Assert.Contains(Items + "660_coins_4_99/btnBuy/txtPrice text=\"$4.99\"", shown);
            Assert.DoesNotContain(Items + "660_coins_4_99/txtOriginalPrice", shown);
            Assert.DoesNotContain(Items + "660_coins_4_99/txtCountDown", shown);
            // Badges checked by presence: hot on 660, no best on 660, best on 3120, no highlight
            // on 240.
            Assert.Equal(new[] { true, false, true, false }, new[] { "660_coins_4_99/imgHot", "660_coins_4_99/imgBest", "3120_coins_19_99/imgBest", "240_coins_1_99/imgHighlight" }
                .Select(mark => Commands.Find(Items + mark) != null));

            string log = LevelTests.Logged(() => game.Run("tap " + Items + "660_coins_4_99/btnBuy", "wait 1"));
            Assert.Contains("Purchase failed: 660_coins_4_99", log);
        });
        Assert.Equal(coins, GameData.GetPlayerData().Coin);
        Assert.IsType<ShopContext>(Singleton<ContextManager>.Instance.PeekOrNull());
        Assert.DoesNotContain(Shop, game.Run("tap " + Shop + "btnClose", "wait 1", "show"));
        Assert.Same(under, Singleton<ContextManager>.Instance.PeekOrNull());
    }

    [Fact]
    public void BuyingThePackShowsTheLoadingAndTheUnpaidStoreRunsTheFailurePath()
    {
        game.GoHome();
        int coins = GameData.GetPlayerData().Coin;
        PurchaseFailureReason? failed = null;
        Action<PurchaseFailureReason> onFail = reason => failed = reason;
        IAPManager.instance.RegisterPurchaseEvent(null, onFail);
        // A pack offer running for 10 more seconds, as DiscountLogic starts one.
        DateTimeManager.Instance.SaveTime(DateTimeManager.KEY_DiscountDialog + IAPConfig.DiscountType.Dialog_660__2_99, 10 / 3600f);
        Singleton<ContextManager>.Instance.Push(new PromotionsActivityContent(IAPConfig.DiscountType.Dialog_660__2_99));

        string shown = game.Run("wait 1", "tap UIRoot/PromotionsActivityView/panel/btnBuy", "show");
        // Unregistered right after the run, so later failures do not write into this test's local.
        IAPManager.instance.UnRegisterPurchaseEvent(null, onFail);

        Assert.Equal(PurchaseFailureReason.PurchasingUnavailable, failed);
        // The loading context was pushed for the buy and popped again after the failure, which is
        // why the loading view is no longer in the dump.
        Assert.IsType<ShopLoadingContext>(Singleton<ContextManager>.Instance.GetPopPreContext());
        Assert.DoesNotContain("UIRoot/ShopLoadingView", shown);
        Assert.Contains("UIRoot/PromotionsActivityView/panel/btnBuy/txtPrice text=\"$2.99\"", shown);
        Assert.Equal(coins, GameData.GetPlayerData().Coin);
        Assert.DoesNotContain("UIRoot/PromotionsActivityView", game.Run("tap UIRoot/PromotionsActivityView/btnClose", "wait 1", "show"));
    }

    [Fact]
    public void ADeliveredPurchaseFailsTheReceiptCheckAndGrantsNothing()
    {
        int coins = GameData.GetPlayerData().Coin;
        bool succeeded = false;
        Action<Product> onSuccess = p => succeeded = true;
        IAPManager.instance.RegisterPurchaseEvent(onSuccess);
        IAPManager.hasUserAction = true;

        // Complete is returned even though the receipt check fails; the success handler does not
        // run and nothing is granted.
        Assert.Equal(PurchaseProcessingResult.Complete, StandInStoreController.Current.DeliverPurchase(IAPConfig.ID_1440_COIN_NO_AD));
        IAPManager.instance.UnRegisterPurchaseEvent(onSuccess);

        Assert.False(succeeded);
        Assert.False(IAPManager.hasUserAction);
        Assert.Equal(coins, GameData.GetPlayerData().Coin);
        Assert.False(GameData.HasBoughtNoAd());
        Assert.False(GameData.IsRechargeUser);
    }

    [Fact]
    public void ShopMessagesCloseWithEitherButtonAndTheLoadingGoesWhenTheAppComesBack()
    {
        game.GoHome();
        ShopMessageView.ShowMessage("Purchase restored");
        Assert.Contains("UIRoot/ShopMessageView/txtMessage text=\"Purchase restored\"", game.Run("show"));
        Assert.DoesNotContain("UIRoot/ShopMessageView", game.Run("tap UIRoot/ShopMessageView/btnOK", "show"));
        ShopMessageView.ShowMessage("Try again");
        Assert.DoesNotContain("UIRoot/ShopMessageView", game.Run("tap UIRoot/ShopMessageView/btnClose", "show"));

        ShopLoadingView.Show();
        Assert.Contains("UIRoot/ShopLoadingView", game.Run("show"));
        // Pausing and resuming the app removes the loading view.
        Assert.DoesNotContain("UIRoot/ShopLoadingView", game.Run("pause", "resume", "show"));
        ShopLoadingView.Show();
        ShopLoadingView.Hide();
        // Show followed at once by Hide leaves Home on top of the context stack.
        Assert.IsType<HomeContext>(Singleton<ContextManager>.Instance.PeekOrNull());
    }
}
