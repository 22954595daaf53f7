/*
 * Drives the running game through the shared fixture's scripted commands to test the slot machine,
 * and reads back the shown UI tree, the player's coins, experience and half-off time, and stored
 * prefs. Each test runs inside With, which gives weight only to the named reward. Afterwards With
 * restores the weights and half-off time and returns home, so tests sharing the fixture start
 * alike.
 */
using System;
using System.Collections.Generic;
using Pelvavik;
using Xunit;

/// <summary>
/// The slot machine: from the timed reward on Home or a results panel, reels, rewards, the one extra spin.
/// </summary>
[Collection("Game")]
public class SlotTests
{
    /// <summary>
    /// Prefix of every slot view path in the shown UI; its absence means the view has closed.
    /// </summary>
    const string S = "UIRoot/SlotView/";
    readonly GameFixture game;

    public SlotTests(GameFixture game)
    {
        this.game = game;
    }

    static int Coin => GameData.GetPlayerData().Coin;

    /// <summary>
    /// Runs a test with the server config's draw made certain: only `reward` has weight.
    /// </summary>
    void With(string reward, Action test)
    {
        timedReward config = MonoSingleton<ServerConfig>.Instance.ServerData.timedReward;
        // Kept so finally can put the original list back, since ConvertAll builds a new list that
        // replaces it.
        List<int> weights = config.weights;
        // Saved because a halfOff reward moves this time forward.
        DateTime halfOff = GameData.GetHalfOffOverTime();
        // An entry equal to reward gets weight 1 and every other entry gets 0, e.g. rewards
        // [coin20, coin50] with coin50 give [0, 1].
        config.weights = config.rewards.ConvertAll(r => r == reward ? 1 : 0);
        try
        {
            test();
        }
        finally
        {
            config.weights = weights;
            GameData.Instance.mHalfOffOverTime = halfOff;
            // Returning home in finally means the next test starts from Home even if this one
            // failed partway.
            game.GoHome();
        }
    }

    [Fact]
    public void TheTimedRewardSpinsBehindAVideoAndAllReelsStopOnTheServersPick() => With("coin50", () =>
    {
        // Starts with one stored spin, which the spin is checked to use up, leaving 0.
        HPrefs.SetValue(HPrefs.KEY_SLOT_COUNT, 1);
        game.GoHome();
        int coin = Coin;

        string shown = game.Run("tap UIRoot/HomeView/top/btnTimeReward", "wait 1", "tap " + S + "panelNewPlayer/btnSpin",
            "wait 21", ResultsTests.CloseVideo, "wait 4", "show");

        foreach (string reel in new[] { "s1", "s2", "s3" })
        {
            Assert.Contains(S + "panelNewPlayer/reels/" + reel + "/SlotCell(Clone)/txtName text=\"coin50\"", shown);
        }
        Assert.Contains(S + "rewardTit/txtRewardTit text=\"50 coins\"", shown);
        Assert.Equal(coin + 50, Coin);
        Assert.Equal(0, HPrefs.GetValue<int>(HPrefs.KEY_SLOT_COUNT));
        // Four more seconds later the slot view must have closed.
        Assert.DoesNotContain(S, game.Run("wait 4", "show"));
    });

    /// <summary>
    /// A full 21-second watch earns the extra spin's 20 coins (120 to 140), while stopping after 5
    /// seconds leaves 120.
    /// </summary>
    [Theory]
    [InlineData("wait 21", 140)]
    [InlineData("wait 5", 120)]
    public void AResultsPanelSpinsAtOnceAndOffersOneMoreSpinBehindAVideoThenGoesOn(string watch, int coin) => With("coin20", () =>
    {
        ResultsTests.Play(game, GameType.UNROLLBALL, 1, 0);
        HPrefs.SetValue("KEY_SLOT_CUMULATIVE_LEVEL_COUNT", 10);
        HPrefs.SetValue("KEY_SLOT_T_OR_BOX_F", true);

        string shown = game.Run("complete", "wait 2", "tap " + ResultsTests.R + "contSlot/btnSlot", "wait 21", ResultsTests.CloseVideo, "wait 10", "show");
        Assert.Contains(S + "panelDouble/btnWatch/txtDoubleSpin text=\"<color=#FFF000FF>Spin</color>+1\"", shown);
        Assert.Equal(120, Coin);
        shown = game.Run("tap " + S + "panelDouble/btnWatch", watch, ResultsTests.CloseVideo, "wait 12", "show");

        Assert.Equal(coin, Coin);
        Assert.DoesNotContain(S, shown);
        Assert.Contains("UIRoot/GameView/top/txtLevel text=\"Novice - 2\"", shown);
    });

    [Theory]
    [InlineData("xp10")]
    [InlineData("halfOff1")]
    [InlineData("oneMore20")]
    public void EachKindOfRewardIsGranted(string reward) => With(reward, () =>
    {
        game.GoHome();
        // Sets the values the checks below expect before any reward: 0 experience and 100 coins.
        GameData.GetPlayerData().SetDefaultValue(10, 0, 100);
        DateTime halfOff = GameData.GetHalfOffOverTime();

        // Opens the slot view directly instead of through a tap, and the wait lets the spin
        // finish.
        Singleton<ContextManager>.Instance.Push(new SlotContext(true));
        game.Run("wait 5");

        // Only the drawn reward changes its own value: xp10 adds 10 experience, oneMore20 adds 20
        // coins, and halfOff1 moves the half-off end later and makes it active.
        Assert.Equal(reward == "xp10" ? 10 : 0, GameData.GetPlayerData().Exp);
        Assert.Equal(reward == "oneMore20" ? 120 : 100, Coin);
        Assert.Equal(reward == "halfOff1", GameData.GetHalfOffOverTime() > halfOff && GameData.IsInHalfOffTime());
    });
}
