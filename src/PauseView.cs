using Pelvavik;

/// <summary>
/// Pause dialog. Its section and ask-friend entries keep a red dot until they are opened.
/// </summary>
public class PauseView : BaseView
{
    public static bool IsNeedRedDot()
    {
        return GameData.IsNeedRedDot(HPrefs.KEY_PAUSE_SECTION) || GameData.IsNeedRedDot(HPrefs.KEY_PAUSE_ASK_FRIEND);
    }

    public void OnBtnResumeClicked()
    {
        UIPopSelf(UIType.PauseView);
    }
}
