using UnityEngine.SceneManagement;

/// <summary>
/// Level manager of a game played in a scene of its own: the scene's controller reads
/// LevelManager.currentSection/currentLevel, so a level starts by loading the scene, or by the
/// live controller reloading when the scene is already open.
/// </summary>
public abstract class SceneLevelManager : ILevelManager
{
    private readonly string mSceneName;

    protected SceneLevelManager(string sceneName)
    {
        mSceneName = sceneName;
    }

    public void playGame(int section, int level)
    {
        if (SceneManager.GetActiveScene().name != mSceneName || !BaseGameController.RefreshLevelData())
        {
            PelvavikSceneManager.LoadSceneAsync(mSceneName);
        }
    }
}
