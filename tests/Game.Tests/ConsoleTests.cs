/*
 * Checks the debug console commands and the debug view. Type runs each line as "console LINE" and
 * captures what the console prints to Console.Out. The tests then compare that text with the
 * coins, prefs and challenge entries the commands changed. Each test that changes prefs or views
 * puts them back in finally.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The debug console's commands (typed as the player's "console LINE") and the test build's debug view.
/// </summary>
[Collection("Game")]
public class ConsoleTests
{
    readonly GameFixture game;

    public ConsoleTests(GameFixture game)
    {
        this.game = game;
    }

    /// <summary>
    /// Types console lines; returns what the player's console UI printed.
    /// </summary>
    string Type(params string[] lines)
    {
        // Console.Out is swapped for a StringWriter and restored in finally, even when a step
        // throws.
        TextWriter screen = System.Console.Out;
        StringWriter printed = new StringWriter();
        System.Console.SetOut(printed);
        try
        {
            foreach (string line in lines)
            {
                game.Run("console " + line);
            }
        }
        finally
        {
            System.Console.SetOut(screen);
        }
        // Line breaks become '|' once \r is dropped. For example, "a\r\nb\r\n" becomes "a|b", so
        // several printed lines compare as one string.
        return printed.ToString().Trim().Replace("\r", "").Replace("\n", "|");
    }

    [Theory]
    [InlineData("addcoin 50", 50, "console: closed")]
    [InlineData("addcoin -20", -20, "console: closed")]
    [InlineData("addcoin", 0, "console: Error: 参数错误")]
    [InlineData("addcoin ten", 0, "console: Error: 参数错误")]
    public void AddCoin(string line, int added, string printed)
    {
        // Valid amounts change the coins and print "console: closed". A missing or non-numeric
        // amount prints the error and leaves the coins unchanged, so added is 0.
        int coins = GameData.GetPlayerData().Coin;
        Assert.Equal(printed, Type(line));
        Assert.Equal(coins + added, GameData.GetPlayerData().Coin);
    }

    [Fact]
    public void SlotAndChallengeCommands()
    {
        // The slot interval is read with a default of 10, the same default used when checking it
        // again after the bad lines.
        int interval = HPrefs.GetValue("KEY_SLOT_LEVEL_INTERVAL", 10), slots = HPrefs.GetValue<int>("KEY_SLOT_COUNT");
        ChallengeLevelData challenge = ChallengeController.LevelData;
        int entries = challenge.countByToDay;
        try
        {
            // Both bad lines, one with no argument and one with a non-number, print an error line
            // each and leave the interval unchanged.
            Assert.Matches("^console: Error: .+\\|console: Error: .+$", Type("changeIntervalLevel", "changeIntervalLevel x"));
            Assert.Equal(interval, HPrefs.GetValue("KEY_SLOT_LEVEL_INTERVAL", 10));
            // The valid commands print nothing. They store interval 7, add one slot and add one
            // challenge entry to the saved data.
            Assert.Equal("", Type("changeIntervalLevel 7", "addSlotCount", "addChallengeCount"));
            Assert.Equal((7, slots + 1), (HPrefs.GetValue<int>("KEY_SLOT_LEVEL_INTERVAL"), HPrefs.GetValue<int>("KEY_SLOT_COUNT")));
            Assert.Equal(entries + 1, HPrefs.GetValue<ChallengeLevelData>("KEY_CHALLENGE_LEVEL_DATA").countByToDay);
        }
        finally
        {
            // The prefs are restored and the challenge count is saved back, so later tests see the
            // earlier entries.
            HPrefs.SetValue("KEY_SLOT_LEVEL_INTERVAL", interval);
            HPrefs.SetValue("KEY_SLOT_COUNT", slots);
            challenge.countByToDay = entries;
            challenge.Save();
        }
    }

    [Theory]
    [InlineData("ad", "console: Error: 参数有误")]
    [InlineData("ad b s x", "console: Error: 参数有误")]
    [InlineData("ad x s", "console: Error: 参数1只能是 b r i")]
    [InlineData("ad b x", "console: Error: 参数2只能是 b r i|console: 处理结束")]
    [InlineData("ad r x", "console: Error: 参数2只能是 b r i|console: 处理结束")]
    [InlineData("ad r i", "console: True|console: 处理结束")]
    [InlineData("ad i i", "console: True|console: 处理结束")]
    public void AdCommandChecksItsArguments(string line, string printed)
    {
        // A wrong argument count or a bad first argument prints only an error. A bad second
        // argument prints its error and then the closing line that valid rows also print. A valid
        // row prints True and then that closing line.
        Assert.Equal(printed, Type(line));
    }

    [Fact]
    public void DebugViewOpensTestInfoWhoseSwitchTurnsLoggingOnAndOff()
    {
        // Placed as GameLauncher places it in a test build.
        GameObject placed = Object.Instantiate(Resources.Load<GameObject>("View/DebugView"));
        // The debug view is set to test server and dev mode, which the mode label then reads as
        // "Test server | dev mode".
        placed.GetComponent<DebugView>().SetTestServer(true);
        placed.GetComponent<DebugView>().SetDevMode(true);
        bool logOn = LogUtil.isLogOn;
        ConfigVersion versions = ConfigVersion.GetConfigVersion();
        try
        {
            string shown = game.Run("tap DebugView(Clone)/btnTestInfo", "wait 1", "show");
            Assert.Contains("DebugView(Clone)/txtMode text=\"Test server | dev mode\"", shown);
            Assert.Contains("UIRoot/TestInfoView/txtLevelVersion text=\"L-" + versions.GameConfigVersion + "\"", shown);
            Assert.Contains("UIRoot/TestInfoView/txtDataVersion text=\"D-" + versions.ServerConfigVersion + "\"", shown);
            // The log toggle starts from LogUtil.isLogOn. The two version labels are
            // ConfigVersion's values, prefixed L- and D-.
            Assert.Contains("UIRoot/TestInfoView/tglLog toggle=" + (logOn ? "on" : "off"), shown);
            // One tap flips isLogOn and stores test_log as 1 when logging turns on, 0 when it
            // turns off. A second tap restores the earlier state.
            game.Run("tap UIRoot/TestInfoView/tglLog");
            Assert.Equal((!logOn, logOn ? 0 : 1), (LogUtil.isLogOn, PlayerPrefs.GetInt("test_log")));
            game.Run("tap UIRoot/TestInfoView/tglLog");
            Assert.Equal(logOn, LogUtil.isLogOn);
        }
        finally
        {
            Object.Destroy(placed);
            game.GoHome();
        }
    }
}
