/*
 * Tests that drive the running game through the shared fixture and check the level HUD. Each test
 * starts a level, either by tapping a game on Home or through Play and LevelManager.playGame. It
 * then reads the screen dump from game.Run("show") and checks element paths and texts in it, along
 * with GameData state. HUD callbacks are observed by adding a Listener to a GameObject named after
 * the scene's controller. The Listener records each callback as a word in call order. Logged
 * captures stderr around an action so tests can assert on what the game printed, and PurchaseTests
 * calls it too. Tests that change coins, the half-price window or open views put them back in
 * finally blocks or end by going Home.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Pelvavik;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Starting a level, the in-level HUD and its buttons, the Blendoku level path.
/// </summary>
[Collection("Game")]
public class LevelTests
{
    /// <summary>
    /// Root of the level HUD in screen dumps; every HUD assertion appends a child path to it.
    /// </summary>
    const string Hud = "UIRoot/GameView/";
    readonly GameFixture game;

    public LevelTests(GameFixture game)
    {
        this.game = game;
    }

    /// <summary>What a puzzle scene's controller hears from the HUD.</summary>
    class Listener : BaseGameController
    {
        /// <summary>
        /// Filled in call order; tests compare whole sequences, so the order of taps matters as
        /// much as which taps arrived.
        /// </summary>
        public List<string> Heard = new List<string>();
        protected override void ResetLevel(HUIEvent ev) { Heard.Add("reset"); }
        protected override void LevelHint(HUIEvent ev) { Heard.Add("hint"); }
        protected override void SkipGuide(HUIEvent ev) { Heard.Add("skip"); }
        protected override void Undo(HUIEvent ev) { Heard.Add("undo"); }
        protected override void InitLevel() { Heard.Add("init"); }
    }

    /// <summary>
    /// Going Home first gives playGame a known starting screen; the first section of the type is
    /// used and returned so callers can build level titles ("name - n") or play a later level of
    /// the same section.
    /// </summary>
    ResponseSection Play(GameType type, int level)
    {
        game.GoHome();
        ResponseSection section = GameConfig.GetFirstSection(type);
        GameData.SetDelayDialogDisplay(true); // no automatic dialog over the HUD this time
        LevelManager.playGame(type, section.Id, level);
        game.Run("wait 3");
        // Cleared again once the level has loaded, so screens opened later in the test show their
        // dialogs normally.
        GameData.SetDelayDialogDisplay(false);
        return section;
    }

    /// <summary>
    /// Read from player data on every use, so a value taken before a tap and one read after it
    /// differ by what the tap spent.
    /// </summary>
    static int Coin => GameData.GetPlayerData().Coin;

    /// <summary>
    /// Swaps Console.Error for a StringWriter while run executes; the finally puts the old writer
    /// back even if run throws, in which case the exception propagates and nothing is returned.
    /// </summary>
    internal static string Logged(Action run)
    {
        TextWriter stderr = System.Console.Error;
        StringWriter log = new StringWriter();
        System.Console.SetError(log);
        try
        {
            run();
        }
        finally
        {
            System.Console.SetError(stderr);
        }
        return log.ToString();
    }

    [Fact]
    public void TappingAGameWithNoCompletedLevelStartsItsNewbieLevel()
    {
        game.GoHome();
        // Picks the first of these six types with no completed level; First throws if all six have
        // completions, which fails the test instead of tapping a played game.
        GameType type = new[] { GameType.TANGRAM, GameType.PLUMBER, GameType.BLOCKS, GameType.FILL, GameType.SUDOKU, GameType.FLOW }
            .First(t => GameData.GetAllCompletedLevelsCount(t) == 0);
        ResponseSection first = GameConfig.GetFirstSection(type);

        string hud = game.Run("tap UIRoot/HomeView/scroll/content/" + type, "wait 3", "show");

        Assert.Contains(Hud + "top/txtLevel text=\"" + first.Name + " - 1\"", hud);
        Assert.Contains(Hud + "top/gold/txtGold text=\"" + Coin + "\"", hud);
        Assert.Contains(Hud + "btnSkip [button]", hud);
        // A level with no completions shows only the skip button, with no buttons group.
        Assert.DoesNotContain(Hud + "buttons/", hud);
        Assert.DoesNotContain("UIRoot/HomeView", hud);
        Assert.True(PelvavikSceneManager.IsGame());
        Assert.Equal((type, first.Id, 0), (GameData.GetLastPlayGame(), GameData.GetLastPlaySection(type), GameData.GetLastPlayLevel(type)));
        Assert.True(GameData.Instance.mGameEnterLevelData.HasEnterGame(type));
    }

    [Fact]
    public void HalfPriceWindowHalvesTheHintPriceAndShowsItsCountdown()
    {
        DateTime original = GameData.GetHalfOffOverTime();
        // Extends the half-price end by an hour so the window is surely open while the level
        // loads; the earlier end is kept for the finally block.
        GameData.AddHalfOverTime(3600);
        try
        {
            Play(GameType.FLOW, 2);
            int before = Coin;
            string hud = game.Run("show");
            TimeSpan left = GameData.GetHalfOffOverTime() - DateTime.Now;
            Assert.Contains(Hud + "buttons/btnHint/txtHintCoin text=\"12\"", hud);
            // The countdown digits are parsed as a TimeSpan; the range below lets the shown time
            // trail the real remaining time by up to 2 s or lead it by 1 s, covering rounding and
            // the gap between the dump and DateTime.Now.
            TimeSpan shown = TimeSpan.Parse(Regex.Match(hud, "halfTip/txtHalfCountDown text=\"([0-9:]+)\"").Groups[1].Value);
            Assert.InRange((left - shown).TotalSeconds, -1, 2);
            Assert.DoesNotContain("btnSkip", hud);

            game.Run("tap " + Hud + "buttons/btnHint");
            Assert.Equal(before - 12, Coin);
        }
        finally
        {
            // If the saved end had already passed, the end goes to one second ago so the window is
            // closed; otherwise the saved end is restored.
            DateTime back = original < DateTime.Now ? DateTime.Now.AddSeconds(-1) : original;
            // AddHalfOverTime takes a delta in seconds, so the difference from the current end is
            // passed: with a future saved end this is about -3600.
            GameData.AddHalfOverTime((back - GameData.GetHalfOffOverTime()).TotalSeconds);
        }
        // After restoring, halfTip must be in the HUD exactly when the game still reports the
        // window as open.
        Assert.Equal(GameData.IsInHalfOffTime(), game.Run("wait 2", "show").Contains("halfTip"));
    }

    [Fact]
    public void LeavingALevelStopsItsHalfPriceCountdown()
    {
        DateTime original = GameData.GetHalfOffOverTime();
        GameData.AddHalfOverTime(3600);
        Play(GameType.FLOW, 2);
        Text countdown = Commands.Find(Hud + "buttons/btnHint/halfTip/txtHalfCountDown").GetComponent<Text>();
        string shown = countdown.text;

        game.GoHome();
        // Ends the window by writing the field directly; if the countdown still ran it would
        // change within the 2 s wait, so an unchanged text shows it stopped. The field is then put
        // back.
        GameData.Instance.mHalfOffOverTime = DateTime.Now.AddSeconds(-1);
        game.Run("wait 2");
        GameData.Instance.mHalfOffOverTime = original;
        Assert.Equal(shown, countdown.text);
    }

    [Fact]
    public void HudButtonsReachTheSceneController()
    {
        ResponseSection first = Play(GameType.PLUMBER, 0);
        // HUD events reach this Listener only because the GameObject is named after the Plumber
        // scene's controller.
        Listener scene = new GameObject("PlumberController").AddComponent<Listener>();
        string hud = game.Run("tap " + Hud + "btnSkip", "show");
        Assert.DoesNotContain("btnSkip", hud);
        Assert.DoesNotContain("undo/btnUndo", hud);

        int before = Coin, price = GameData.GetHintCoin();
        game.Run("tap " + Hud + "buttons/btnHint", "tap " + Hud + "buttons/btnReset");
        Singleton<HUIEventManager>.Instance.DispatchUIEvent(enUIEventID.UI_Enable_GameViewUndoButton);
        game.Run("tap " + Hud + "buttons/undo/btnUndo");
        Assert.Equal(new[] { "skip", "hint", "reset", "undo" }, scene.Heard);
        Assert.Equal(before - price, Coin);

        // Next level in the open scene: the live controller reloads instead of the scene.
        LevelManager.playGame(GameType.PLUMBER, first.Id, 1);
        hud = game.Run("wait 1", "show");
        Assert.True(scene != null);
        Assert.Equal("init", scene.Heard.Last());
        Assert.Contains(Hud + "top/txtLevel text=\"" + first.Name + " - 2\"", hud);

        hud = game.Run("tap " + Hud + "top/btnHome", "wait 3", "show");
        Assert.Contains("UIRoot/HomeView/scroll", hud);
        Assert.DoesNotContain(Hud, hud);
        Assert.True(scene == null);
    }

    [Fact]
    public void PauseAndShopCoverTheHudUntilClosedOrTheBackKey()
    {
        Play(GameType.FLOW, 2);
        Listener scene = new GameObject("FlowController").AddComponent<Listener>();

        string shown = game.Run("tap " + Hud + "top/btnPause", "show");
        Assert.Contains("UIRoot/PauseView/btnResume [button]", shown);
        game.Run("tap " + Hud + "buttons/btnReset");
        Assert.Empty(scene.Heard);
        game.Run("key Escape", "tap " + Hud + "buttons/btnReset"); // the back key clicks Resume
        Assert.Equal(new[] { "reset" }, scene.Heard);

        // Tapping the gold counter opens the shop, which blocks HUD taps the same way until it is
        // closed and a second has passed.
        game.Run("tap " + Hud + "top/gold");
        Assert.NotNull(Commands.Find("UIRoot/ShopView"));
        game.Run("tap " + Hud + "buttons/btnReset");
        Assert.Single(scene.Heard);
        game.Run("tap UIRoot/ShopView/btnClose", "wait 1", "tap " + Hud + "buttons/btnReset");
        Assert.Null(Commands.Find("UIRoot/ShopView"));
        Assert.Equal(new[] { "reset", "reset" }, scene.Heard);
        game.GoHome();
    }

    [Fact]
    public void HintWithTooFewCoinsOpensTheShopAndSpendsNothing()
    {
        Play(GameType.FLOW, 2);
        Listener scene = new GameObject("FlowController").AddComponent<Listener>();
        // Removing this many coins leaves one fewer than the hint price: for example 100 coins and
        // a price of 25 give 76 removed, leaving 24.
        int spare = Coin - GameData.GetHintCoin() + 1;
        game.Run("console addcoin -" + spare);
        try
        {
            int before = Coin;
            game.Run("tap " + Hud + "buttons/btnHint");
            Assert.Equal(before, Coin);
            Assert.Empty(scene.Heard);
            Assert.NotNull(Commands.Find("UIRoot/ShopView"));

            // Coins gained during the level fly to the HUD's counter; then the hint and Home work again.
            game.Run("tap UIRoot/ShopView/btnClose", "wait 1");
            // Adding the coins back during the level makes them fly to the HUD counter; stderr is
            // captured to prove no exception was logged along the way.
            string log = Logged(() => game.Run("console addcoin " + spare, "wait 2"));
            // Zeroed once the coins are returned, so the finally block does not add them a second
            // time.
            spare = 0;
            Assert.DoesNotContain("[Exception]", log);
            Assert.Contains(Hud + "top/gold/txtGold text=\"" + Coin + "\"", game.Run("show"));
            before = Coin;
            game.Run("tap " + Hud + "buttons/btnHint");
            Assert.Equal(new[] { "hint" }, scene.Heard);
            Assert.Equal(before - GameData.GetHintCoin(), Coin);
            Assert.Contains("UIRoot/HomeView/scroll", game.Run("tap " + Hud + "top/btnHome", "wait 3", "show"));
        }
        finally
        {
            if (spare > 0)
            {
                game.Run("console addcoin " + spare);
            }
            game.GoHome();
        }
    }

    [Fact]
    public void HintButtonIsNudgedAfterTheServersIdleTime()
    {
        Play(GameType.FLOW, 2);
        Animator hint = Commands.Find(Hud + "buttons/btnHint").GetComponent<Animator>();
        // The idle time comes from the server config. After idle-5 s the button is still calm; a
        // tap restarts the count, and 6 s later it is still calm. After idle-5 s more, idle+1 s
        // have passed since the tap, so the shake state must be active.
        float idle = MonoSingleton<ServerConfig>.GetInstance().ServerData.global.hintGuideTime;
        game.Run("wait " + (idle - 5));
        Assert.False(hint.GetCurrentAnimatorStateInfo(0).IsName("ShakeReady"));
        game.Run("tap " + Hud + "top/txtLevel", "wait 6"); // a touch starts the idle time over
        Assert.False(hint.GetCurrentAnimatorStateInfo(0).IsName("ShakeReady"));
        game.Run("wait " + (idle - 5));
        Assert.True(hint.GetCurrentAnimatorStateInfo(0).IsName("ShakeReady"));
        game.GoHome();
    }

    [Fact]
    public void BlendokuLevelGoesToTheControllerWhichFindsNoSectionText()
    {
        ResponseSection first = null;
        BlendokuController controller = null;
        // The whole load runs inside Logged so that the messages printed while the section text is
        // missing are captured.
        string log = Logged(() =>
        {
            first = Play(GameType.BLENDOKU, 0);
            Assert.Equal("BlendokuGame", SceneManager.GetActiveScene().name);
            controller = BlendokuController.Instance;
            LevelManager.playGame(GameType.BLENDOKU, first.Id, 1);
            game.Run("wait 1");
        });
        Assert.NotNull(controller);
        // The second playGame reuses the same controller instance instead of loading a new scene.
        Assert.Same(controller, BlendokuController.Instance);
        Assert.Contains("get sectionstr failured BLENDOKU-" + first.Id, log);
        // The reload flag is False for the first load (level 0) and True for the second (level 1)
        // in the open scene.
        Assert.Contains(string.Format("level {0}-0 not found (reload:False)", first.Id), log);
        Assert.Contains(string.Format("level {0}-1 not found (reload:True)", first.Id), log);
        game.GoHome();
    }
}
