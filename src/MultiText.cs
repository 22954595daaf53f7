/// <summary>
/// A Text that shows the localised string for its key, optionally formatted with arguments, and
/// shows it again when the language changes. A fixed text is shown as given.
/// </summary>
public class MultiText : BaseMultiText
{
    [UnityEngine.SerializeField]
    private string key;

    private object[] mArgs;

    private string mFixedText;

    public void SetKey(string key)
    {
        Set(key, null, null);
    }

    public void SetFormatText(string key, params object[] args)
    {
        Set(key, args, null);
    }

    public void SetFixedText(string key, string text)
    {
        Set(key, null, text);
    }

    private void Set(string key, object[] args, string fixedText)
    {
        this.key = key;
        mArgs = args;
        mFixedText = fixedText;
        Refresh();
    }

    private void OnEnable()
    {
        MonoSingleton<LanguagesManager>.Instance.OnLanguageChangedEvent += OnLanguageChanged;
        Refresh();
    }

    private void OnDisable()
    {
        if (!mIsQuit)
        {
            MonoSingleton<LanguagesManager>.Instance.OnLanguageChangedEvent -= OnLanguageChanged;
        }
    }

    private void OnLanguageChanged(enLanguage oldLanguage, enLanguage newLanguage)
    {
        Refresh();
    }

    private void Refresh()
    {
        if (mFixedText != null)
        {
            textComp.text = mFixedText;
        }
        else if (!string.IsNullOrEmpty(key))
        {
            textComp.text = mArgs == null ? MultiUtils.GetString(key) : string.Format(MultiUtils.GetString(key), mArgs);
        }
    }
}
