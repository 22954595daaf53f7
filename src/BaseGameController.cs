/// <summary>
/// Base for a scene's level controller. On Awake it stores itself as the static instance and
/// subscribes its abstract hint, reset, skip-guide and undo handlers to the HUI events. On
/// OnDestroy it clears the instance and unsubscribes them. RefreshLevelData lets static callers
/// re-run InitLevel on the controller that is alive.
/// </summary>
public abstract class BaseGameController : UnityEngine.MonoBehaviour
{
    private static BaseGameController instance;


    protected abstract void ResetLevel(HUIEvent ev);


    protected abstract void LevelHint(HUIEvent ev);


    protected abstract void SkipGuide(HUIEvent ev);


    protected abstract void Undo(HUIEvent ev);


    protected abstract void InitLevel();

    void Awake()
    {
        instance = this;
        HUIEventHelper.AddHintListener(LevelHint);
        HUIEventHelper.AddResetListener(ResetLevel);
        HUIEventHelper.AddSkipGuideListener(SkipGuide);
        HUIEventHelper.AddUndoListener(Undo);
    }

    void OnDestroy()
    {
        instance = null;
        HUIEventHelper.RemoveHintListener(LevelHint);
        HUIEventHelper.RemoveResetListener(ResetLevel);
        HUIEventHelper.RemoveSkipGuideListener(SkipGuide);
        HUIEventHelper.RemoveUndoListener(Undo);
    }

    /// <summary>
    /// Returns false and does nothing when no controller has been awakened, or when the last one
    /// has been destroyed.
    /// </summary>
    public static bool RefreshLevelData()
    {
        if (instance != null)
        {
            instance.InitLevel();
            return true;
        }
        return false;
    }
}
