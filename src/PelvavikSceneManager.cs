using System;
using System.Collections;
using Pelvavik;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene switches behind the scene-loading view, which is popped once the new scene is active.
/// </summary>
public static class PelvavikSceneManager
{
    private static string sGameScene;

    public static bool IsHome()
    {
        return SceneManager.GetActiveScene().name == LocalGlobalSetting.SCENE_HOME;
    }

    /// <summary>
    /// True while the puzzle scene loaded last is the active one.
    /// </summary>
    public static bool IsGame()
    {
        return sGameScene != null && SceneManager.GetActiveScene().name == sGameScene;
    }

    /// <summary>
    /// Loads a puzzle scene.
    /// </summary>
    public static void LoadSceneAsync(string sceneName)
    {
        sGameScene = sceneName;
        Load(sceneName, null);
    }

    /// <summary>
    /// Loads the home scene after the delay; once it is active, pushes the home screen if pushHome
    /// is set, then calls onLoaded.
    /// </summary>
    public static void DelayLoadToHome(float delay, bool pushHome, Action onLoaded = null)
    {
        Timer.Register(delay, () => Load(LocalGlobalSetting.SCENE_HOME, () =>
        {
            if (pushHome)
            {
                Singleton<ContextManager>.Instance.Push(new HomeContext());
            }
            if (onLoaded != null)
            {
                onLoaded();
            }
        }));
    }

    private static void Load(string sceneName, Action onLoaded)
    {
        Singleton<ContextManager>.Instance.Push(new BaseContext(UIType.SceneLoadingView));
        MonoSingleton<UnityMainThreadDispatcher>.Instance.StartCoroutine(LoadScene(sceneName, onLoaded));
    }

    private static IEnumerator LoadScene(string sceneName, Action onLoaded)
    {
        yield return SceneManager.LoadSceneAsync(sceneName);
        Singleton<ContextManager>.Instance.Pop(UIType.SceneLoadingView, true);
        if (onLoaded != null)
        {
            onLoaded();
        }
    }
}
