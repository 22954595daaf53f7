using System;
using System.IO;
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
        Run("wait 1", "tap InterstitialDisplay(Clone)/InterstitialDisplay/bg/Close", "wait 10");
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
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
