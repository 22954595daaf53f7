/*
 * ServerFixture finds a free loopback port by binding a TcpListener to port 0 and reading the
 * assigned port. It then starts Server.dll with dotnet on that port and gathers its stdout into a
 * locked StringBuilder, waiting up to about ten seconds for the first line. ServerTests starts the
 * player with GameFixture.RunPlayer in a fresh data directory, against the server's URL, another
 * URL or none. Start prefixes the lines that get past the splash. Online records the length of the
 * server log before a run and returns only what was logged during it. EditPrefs rewrites
 * prefs.json between runs to set up saved state. Other tests use the shared game fixture and check
 * what share and mail taps print.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Pelvavik;
using UnityEngine;
using Xunit;

/// <summary>
/// The stand-in server (stubs/server) in a process of its own on a free port, and what it logged.
/// </summary>
public class ServerFixture : IDisposable
{
    public readonly string Url;
    readonly Process server;
    readonly StringBuilder log = new StringBuilder();

    public ServerFixture()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        // The port is read and the probe stopped before the server starts, so the server can bind
        // the same port.
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port;
        server = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Server.dll") + " " + port) { RedirectStandardOutput = true });
        // Output arrives on another thread, so both the append and the Log getter lock the
        // builder; a null line at end of stream appends an empty line.
        server.OutputDataReceived += (sender, e) => { lock (log) log.AppendLine(e.Data); };
        server.BeginOutputReadLine();
        // Up to 100 sleeps of 100 ms, stopping as soon as the server prints anything.
        for (int i = 0; i < 100 && Log.Length == 0; i++)
        {
            Thread.Sleep(100);
        }
    }

    public string Log
    {
        get { lock (log) return log.ToString(); }
    }

    public void Dispose()
    {
        server.Kill();
        server.Dispose();
    }
}

/// <summary>
/// The jobs that talk to the game's servers (the player with the stand-in server), honor, sharing and contact.
/// </summary>
[Collection("Game")]
public class ServerTests : IClassFixture<ServerFixture>
{
    const string Flow = "UIRoot/HomeView/scroll/content/FLOW/contUnlock/cont/txtBadge text=\"0/5\"";
    const string Coins300 = "UIRoot/HomeView/top/gold/txtCoin text=\"300\"";
    readonly GameFixture game;
    readonly ServerFixture server;

    public ServerTests(GameFixture game, ServerFixture server)
    {
        this.game = game;
        this.server = server;
    }

    /// <summary>
    /// A new temp directory on each call, so every run that uses it starts as a new player.
    /// </summary>
    static string NewDataPath() => Path.Combine(Path.GetTempPath(), "server-tests-" + Guid.NewGuid().ToString("N"));

    /// <summary>The player's lines from the splash to Home, then the given ones.</summary>
    static string[] Start(params string[] lines) =>
        new[] { "wait 1", "tap InterstitialDisplay(Clone)/InterstitialDisplay/bg/Close", "wait 10" }.Concat(lines).ToArray();

    /// <summary>Runs the player against the server; returns the screen and what the server logged meanwhile.</summary>
    (string screen, string served) Online(string dataPath, params string[] lines)
    {
        // Log offset taken before the run; after a 200 ms pause for late output, only the part
        // after it is returned.
        int from = server.Log.Length;
        string screen = GameFixture.RunPlayer(dataPath, server.Url, Start(lines));
        Thread.Sleep(200);
        return (screen, server.Log.Substring(from));
    }

    static void EditPrefs(string dataPath, Action<JObject> edit)
    {
        string path = Path.Combine(dataPath, "prefs.json");
        JObject prefs = JObject.Parse(File.ReadAllText(path));
        edit(prefs);
        File.WriteAllText(path, prefs.ToString());
    }

    static void PlayFlow(int level)
    {
        LevelManager.playGame(GameType.FLOW, GameConfig.GetFirstSection(GameType.FLOW).Id, level);
    }

    [Fact]
    public void ConfigUpdateDownloadsNewSectionsSavesTheConfigsAndTheNextStartUsesThem()
    {
        string data = NewDataPath();
        (string home, string served) = Online(data, "show");

        Assert.Contains(Flow, home);
        Assert.Contains(Coins300, home);
        Assert.Contains("GET /levels/flow_section_5 200", served);
        Assert.StartsWith("Placeholder", File.ReadAllText(Path.Combine(data, "Data", "leveldata", "flow_section_5.data")));
        Assert.Equal("2|2", File.ReadAllText(Path.Combine(data, "Data", "configversion.data")));

        // A new player on this device, offline: the saved level config and settings (starting coins) are used.
        File.Delete(Path.Combine(data, "prefs.json"));
        // A null URL runs the player offline, so Flow's five sections and 300 coins must come from
        // the files saved by the first run.
        string offline = GameFixture.RunPlayer(data, null, Start("show"));
        Assert.Contains(Flow, offline);
        Assert.Contains(Coins300, offline);

        // Section files already on disk are not downloaded again.
        (home, served) = Online(data, "show");
        Assert.Contains("GET /api/puzzlebox/gameconfig_v2?", served);
        // The config is asked for again, but the section files already on disk are not fetched.
        Assert.DoesNotContain("GET /levels/", served);
    }

    [Fact]
    public void ALevelConfigIsNotSavedWithoutItsSectionsWhenTheSettingsRequestFails()
    {
        // A server that answers the level config and nothing else.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        byte[] config = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "files", "api", "puzzlebox", "gameconfig_v2"));
        HttpListener half = new HttpListener();
        half.Prefixes.Add(url + "/");
        half.Start();
        half.BeginGetContext(Answer, null);
        // Re-arms BeginGetContext before answering, so the next request is accepted while this one
        // is handled; only the level config path gets 200 with the file, and all others get an
        // empty 404.
        void Answer(IAsyncResult request)
        {
            HttpListenerContext context = half.EndGetContext(request);
            half.BeginGetContext(Answer, null);
            bool level = context.Request.Url.AbsolutePath == "/api/puzzlebox/gameconfig_v2";
            context.Response.StatusCode = level ? 200 : 404;
            context.Response.OutputStream.Write(level ? config : new byte[0]);
            context.Response.Close();
        }
        string data = NewDataPath();

        string home = GameFixture.RunPlayer(data, url, Start("show"));
        half.Close();

        Assert.Contains("UIRoot/HomeView/scroll/content/FLOW/contUnlock/cont/txtBadge text=\"0/4\"", home);
        Assert.False(File.Exists(Path.Combine(data, "Data", "configversion.data")));
    }

    [Fact]
    public void AnUpgradeFrom130MovesTheEnterLogOfSudokuToNumberlinkThatHadNone()
    {
        string data = NewDataPath();
        // The first run only creates prefs.json. The edit then sets an older version and a Sudoku
        // enter log, which the second run moves to Numberlink.
        GameFixture.RunPlayer(data, null, Start());
        EditPrefs(data, prefs =>
        {
            prefs["VersionCode"] = "1.3.0";
            prefs["GameEnterLevelData"] = "{\"SUDOKU\":[{\"sectionId\":1,\"levelCount\":3}]}";
        });

        GameFixture.RunPlayer(data, null, Start());

        JObject log = JObject.Parse((string)JObject.Parse(File.ReadAllText(Path.Combine(data, "prefs.json")))["GameEnterLevelData"]);
        Assert.Equal(3, (int?)log.SelectToken("NUMBERLINK[0].levelCount"));
        Assert.Empty(log["SUDOKU"]);
    }

    [Fact]
    public void ADamagedSaveIsReportedWithTheDeviceAndVersion()
    {
        string data = NewDataPath();
        GameFixture.RunPlayer(data, null, Start());
        EditPrefs(data, prefs =>
        {
            JObject save = JObject.Parse((string)prefs["PUZZLEBOX_GAMEDATA"]);
            // Changing the player level inside the saved game data string makes the next load
            // fail, which is reported to the server.
            save["player"]["level"] = 5;
            prefs["PUZZLEBOX_GAMEDATA"] = save.ToString();
        });

        string served = Online(data).served;

        Assert.Contains("POST /api/puzzlebox/exception did=0123456789abcdef0123456789abcdef&p=1&v=1.0.0&e=baseInfo:version:1.0.0", served);
        Assert.Contains("Model=Stand-in Player", served);
        Assert.Contains("info:///GameData reload gameLevelData failured 2", served);
    }

    [Fact]
    public void HonorScreenShowsTheTwelveTiersEachGamesProgressAndTheServersRank()
    {
        string honor = Online(NewDataPath(), "tap UIRoot/HomeView/top/btnHonor", "wait 1", "show").screen;

        string tiers = "UIRoot/HonorView/honors/viewport/content/HonorItem(Clone)/normal/";
        // Splitting on a marker gives one more part than it has matches, so Length - 1 counts the
        // tiers.
        Assert.Equal(12, honor.Split(tiers + "txtLevel text=").Length - 1);
        Assert.Contains(tiers + "current/txtLevel text=\"LV.0\"", honor);
        Assert.Contains("UIRoot/HonorView/rank/txtDes text=\"Exceeded <color=\"#FFEA00FF\"><size=42>73%</size></color> of players\"", honor);
        string games = "UIRoot/HonorView/games/content/GameProgressInfo(Clone)/";
        Assert.Equal(13, honor.Split(games + "txtTitle text=").Length - 1);
        // The title, sections and levels lines of Flow's entry must appear consecutively in the
        // dump.
        Assert.Contains(games + "txtTitle text=\"Flow\"" + Environment.NewLine + games + "txtSections text=\"0 / 5\"" + Environment.NewLine + games + "txtLevels text=\"0/87\"", honor);
    }

    [Fact]
    public void HonorButtonInALevelPlaysTheChangeAnimationOnlyOnceTheTierChanged()
    {
        game.GoHome();
        int tier = HonorManager.getCurrentHonor();
        PlayFlow(1);
        game.Run("wait 3");
        HonorButton button = Commands.Find("UIRoot/GameView/top/btnHonor").GetComponent<HonorButton>();
        Assert.False(button.honorChangeParticle.activeSelf);

        // Adds exp 10 at a time until the current tier differs from the one recorded before the
        // level.
        while (HonorManager.getCurrentHonor() == tier)
        {
            GameData.GetPlayerData().AddExp(10, enXpChangeType.level_complete);
        }
        PlayFlow(2);
        game.Run("wait 3");

        Assert.True(button.honorChangeParticle.activeSelf);
        Assert.True(button.honorChangedAnimator.GetCurrentAnimatorStateInfo(0).IsName("honorChange"));
        // The button still shows the old tier's sprite while the change animation plays.
        Assert.Equal(tier.ToString(), button.honor.sprite.name);
        game.GoHome();
    }

    [Fact]
    public void CrossPromotionShowsTheFirstOfferAndPostsItsShowClickAndCloseEvents()
    {
        string data = NewDataPath();
        // Home shows one dialog a start: new features on the first, the new-player reward (taken) on the second,
        // the video promo on the third.
        GameFixture.RunPlayer(data, null, Start());
        GameFixture.RunPlayer(data, null, Start("tap UIRoot/NewPlayerRewardsView/btnClaim"));
        GameFixture.RunPlayer(data, null, Start());
        (string clicked, string served) = Online(data, "show", "tap PromotionDialog(Clone)/image", "wait 1", "show");

        Assert.Contains("GET /api/getpromotion?ch=Puzzle%20Collection&p=1 200", served);
        Assert.Contains("GET /img/colorsort_v.png 200", served);
        // The offer image is downloaded once and cached as one file.
        Assert.Single(Directory.GetFiles(Path.Combine(data, "ImageCache")));
        // Shown, then gone after the click.
        Assert.Single(clicked.Split(Environment.NewLine), line => line == "PromotionDialog(Clone)/btnClose [button]");
        Assert.Contains("OpenURL: http://www.games.example/to/colorsort", clicked);
        string feed = "POST /api/feedprom did=0123456789abcdef0123456789abcdef&ch=Puzzle Collection&p=1&gn=Color Sort&ev=";
        Assert.Contains(feed + "1&ts=", served);
        Assert.Contains(feed + "2&ts=", served);

        // Once a day: a day later it shows again, and closing it posts the close event.
        EditPrefs(data, prefs => prefs.Remove("PUZZLEBOX_LAST_PROMOTION_SHOWTIME"));
        served = Online(data, "tap PromotionDialog(Clone)/btnClose", "wait 1").served;
        Assert.Contains(feed + "3&ts=", served);
    }

    [Fact]
    public void APromotionImageTheServerAnswersWithAnErrorPageIsNeitherCachedNorShown()
    {
        string url = "http://www.promo-api.example/img/missing_v.png";
        string loaded = url;
        Sprite sprite = null;
        // The loader fetches through the server given in this variable; it is cleared in the
        // finally block so other tests run without it.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
        try
        {
            PromotionImageLoader.instance.loadImage(PromotionUtil.instance, url, (_url, _sprite) => { loaded = _url; sprite = _sprite; });
            game.Run("wait 1");
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        }

        // loaded starts as the url, so null shows the callback ran and was given no url and no
        // sprite.
        Assert.Null(loaded);
        Assert.Null(sprite);
        // The cache file would be named from the loader's path plus the url's hash code; its
        // absence shows the error page was not stored.
        Assert.False(File.Exists(PromotionImageLoader.instance.path + url.GetHashCode()));
    }

    [Fact]
    public void ShareFromTheResultsScreenHandsTheLevelCardTextAndLinkToTheShareSheet()
    {
        game.GoHome();
        PlayFlow(1);
        game.Run("wait 3");
        LevelManager.levelComplete();
        game.Run("wait 3");

        // Printed returns what the game printed during these lines, including the share call's
        // text, image and url.
        string shared = game.Printed("tap UIRoot/LevelSettleMentView/cont/buttons/shareBtn", "wait 1");

        string card = Path.Combine(game.DataPath, "levelsettlement_share.png");
        string link = "http://www.puzzle-service.example/api/puzzlebox/link?p=1&f=1";
        Assert.Contains("Share: text=I have solved a puzzle. Come and try it!" + Environment.NewLine + link + " image=" + card + " url=" + link, shared);
        Assert.True(File.Exists(card));
        game.GoHome();
    }

    [Fact]
    public void ShareFromTheLevelHudSharesTheScreenshot()
    {
        game.GoHome();
        PlayFlow(1);
        game.Run("wait 3");

        string shared = game.Printed("tap UIRoot/GameView/top/btnAsk", "wait 1");

        string link = "http://www.puzzle-service.example/api/puzzlebox/link?p=1&f=2";
        Assert.Contains("image=" + Path.Combine(game.DataPath, "level_share.jpg") + " url=" + link, shared);
        Assert.Contains("Share: text=Only 10% of people can solve this puzzle. Can you?", shared);
        game.GoHome();
    }

    [Fact]
    public void ContactMailCarriesTheVersionAndDeviceFields()
    {
        game.GoHome();

        string mail = game.Printed("tap UIRoot/HomeView/top/btnEmail");

        // Subject and body are URL-encoded: %20 is a space and %3D an equals sign, so the body
        // carries name=value fields.
        Assert.Contains("OpenURL: mailto:pb_support@puzzlebox.example?subject=PuzzleBox%20V1.0.0%20Android&body=", mail);
        Assert.Contains("Version%3D1.0.0%20native%3D13", mail);
        Assert.Contains("UDID%3D0123456789abcdef0123456789abcdef", mail);
        Assert.Contains("Model%3DStand-in%20Player", mail);
    }
}
