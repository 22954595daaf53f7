/*
 * Each button logs an analytics event before acting: language pushes the language settings view,
 * and rate hands off to GamePlayTimeLogic.DoRateUs.
 */
using Pelvavik;

/// <summary>
/// Settings: the language screen and the store's rating page.
/// </summary>
public class SettingView : AnimateView
{
    /// <summary>
    /// Hides the view once its exit animation ends.
    /// </summary>
    protected override void OnExitAnimateEnd(BaseContext context)
    {
        SetActive(false);
    }

    public void OnBtnLanguageClicked()
    {
        PbAnalytics.LogAppEvent(enFirebase.language_click, null, null);
        Singleton<ContextManager>.Instance.Push(new BaseContext(UIType.LanguageSettingView));
    }

    public void OnBtnRateClicked()
    {
        PbAnalytics.LogAppEvent(enFirebase.setting_rateus, null, null);
        MonoSingleton<GamePlayTimeLogic>.Instance.DoRateUs();
    }
}
