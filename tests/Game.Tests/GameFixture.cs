using System;
using System.Diagnostics;
using System.IO;
using Pelvavik;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game once per test run through the player's scene builders, with a fresh save folder,
/// and runs typed lines as the player does.
/// </summary>
public class GameFixture
{
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    public GameFixture()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        Scenes.Boot();
        Run("wait 1", "tap InterstitialDisplay(Clone)/InterstitialDisplay/bg/Close", "wait 10", "tap UIRoot/NewFeaturesView/btnClose");
        // A new player's reward comes on the next Home: taken, so that no test meets it unasked.
        GoHome();
        Run("tap UIRoot/NewPlayerRewardsView/btnClaim", "wait 1");
    }

    /// <summary>
    /// Runs typed lines and returns what they printed.
    /// </summary>
    public string Run(params string[] lines)
    {
        StringWriter output = new StringWriter();
        foreach (string line in lines)
        {
            Commands.Execute(line, output);
        }
        return output.ToString();
    }

    /// <summary>
    /// What the game printed on stdout (the share sheet and OpenURL stand-ins) while the lines ran.
    /// </summary>
    public string Printed(params string[] lines)
    {
        TextWriter stdout = System.Console.Out;
        StringWriter printed = new StringWriter();
        System.Console.SetOut(printed);
        try
        {
            Run(lines);
        }
        finally
        {
            System.Console.SetOut(stdout);
        }
        return printed.ToString();
    }

    /// <summary>
    /// Back to the Home screen the way the game leaves a screen for Home.
    /// </summary>
    public string GoHome()
    {
        Singleton<ContextManager>.Instance.PopAll(null);
        PelvavikSceneManager.DelayLoadToHome(0, true);
        return Run("wait 3", "show");
    }

    /// <summary>
    /// Runs the player in a process of its own (README's start) on typed lines; returns stdout.
    /// </summary>
    public static string RunPlayer(string dataPath, string serverUrl, params string[] lines)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.Environment["GAME_DATA_PATH"] = dataPath;
        start.Environment.Remove("GAME_SERVER_URL");
        if (serverUrl != null)
        {
            start.Environment["GAME_SERVER_URL"] = serverUrl;
        }
        using (Process player = Process.Start(start))
        {
            player.ErrorDataReceived += (sender, e) => { };
            player.BeginErrorReadLine();
            foreach (string line in lines)
            {
                player.StandardInput.WriteLine(line);
            }
            player.StandardInput.Close();
            string output = player.StandardOutput.ReadToEnd();
            player.WaitForExit();
            return output;
        }
    }
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
