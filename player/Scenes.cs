/*
 * Sets up the player's scenes: Boot routes console output to stdout, registers a builder for the
 * splash, launcher and Blendoku scenes, and then loads the splash. Each builder creates that
 * scene's objects and components in code.
 */
using Pelvavik;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What the game's scenes hold (the scenes themselves are not written): the splash, the launch
/// scene's objects, Home and the puzzle scenes, which load empty.
/// </summary>
public static class Scenes
{
    public const string SPLASH = "Splash";

    public static void Boot()
    {
        // Set before any scene loads, so console output goes through PrintConsoleUI from the
        // splash on.
        Console.UI = new PrintConsoleUI();
        EngineHost.RegisterScene(SPLASH, BuildSplash);
        EngineHost.RegisterScene(LocalGlobalSetting.SCENE_LAUNCHER, BuildLauncher);
        EngineHost.RegisterScene("BlendokuGame", () => new GameObject("BlendokuController").AddComponent<BlendokuController>());
        SceneManager.LoadScene(SPLASH);
    }

    static void BuildSplash()
    {
        LauncherAds splash = new GameObject("LauncherAds").AddComponent<LauncherAds>();
        splash.text = new GameObject("txtCountDown").AddComponent<Text>();
        // The countdown Text is parented under LauncherAds, so it appears as
        // LauncherAds/txtCountDown.
        splash.text.transform.SetParent(splash.transform);
    }

    static void BuildLauncher()
    {
        new GameObject("GameLauncherConfigCtl").AddComponent<GameLauncherConfigCtl>().gameLauncherConfig =
            Resources.Load<GameLauncherConfig>("GameLauncherConfig");
        GameLauncher launcher = new GameObject("GameLauncher").AddComponent<GameLauncher>();
        launcher.debugViewPrefab = Resources.Load<GameObject>("View/DebugView");
        // PromotionUtil and IAPManager also get a DontDestroyOnLoad component.
        new GameObject("PromotionUtil").AddComponent<PromotionUtil>().gameObject.AddComponent<DontDestroyOnLoad>();
        new GameObject("IAPManager").AddComponent<IAPManager>().gameObject.AddComponent<DontDestroyOnLoad>();
        new GameObject("ConsoleCommandInit").AddComponent<ConsoleCommandInit>();
    }
}
