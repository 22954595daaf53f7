/*
 * Shows the unlock-new-game dialog on the home screen for a game waiting in UIQueueTempData,
 * unless the static PauseShow flag holds it back.
 */
using Pelvavik;

public class UnlockGameLogic : BaseMonoSingleton<UnlockGameLogic>,IDiaplayDialog
{
    public static bool PauseShow = false;

    public bool NeedShow()
    {
        if (PauseShow)
        {
            return false;
        }
        return PelvavikSceneManager.IsHome() 
               && ContextManager.Instance.IsTargetContext(new HomeContext())
	           && UIQueueTempData.HasWaitShowUnlockGame();
    }

    public bool Show()
    {
        if (NeedShow())
        {
            // Reached only after Show rechecks NeedShow, so setting PauseShow between the two
            // calls stops the push.
            ContextManager.Instance.Push(new UnLockNewGameContext(UIQueueTempData.GetWaitUnlockGame()));
            return true;
        }
        return false;
    }
}
