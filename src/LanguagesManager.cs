using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chosen language, kept in prefs. "system" follows the device language, falling back to
/// English.
/// </summary>
public class LanguagesManager : MonoSingleton<LanguagesManager>
{
    private const string KEY_LANGUAGE = "KEY_LANGUAGE";

    private static readonly Dictionary<string, enLanguage> sSystemLanguages = new Dictionary<string, enLanguage>
    {
        { "Indonesian", enLanguage.id }, { "German", enLanguage.de }, { "English", enLanguage.en },
        { "Spanish", enLanguage.es }, { "French", enLanguage.fr }, { "Portuguese", enLanguage.pt },
        { "Russian", enLanguage.ru }, { "Turkish", enLanguage.tr }, { "Chinese", enLanguage.zh },
        { "ChineseSimplified", enLanguage.zh }, { "ChineseTraditional", enLanguage.zf }
    };

    private enLanguage mLanguageType;

    /// <summary>
    /// Old and new setting, raised when the language changes.
    /// </summary>
    public event Action<enLanguage, enLanguage> OnLanguageChangedEvent;

    public enLanguage LanguageType
    {
        get { return mLanguageType; }
        set
        {
            enLanguage old = mLanguageType;
            mLanguageType = value;
            HPrefs.SetValue(KEY_LANGUAGE, (int)value);
            MultiUtils.Load(GetLanguageType(value));
            if (old != value && OnLanguageChangedEvent != null)
            {
                OnLanguageChangedEvent(old, value);
            }
        }
    }

    public void Initialize()
    {
        mLanguageType = (enLanguage)HPrefs.GetValue<int>(KEY_LANGUAGE, (int)enLanguage.system);
        MultiUtils.Load(GetLanguageType(mLanguageType));
    }

    /// <summary>
    /// The language a setting stands for: "system" becomes the device language.
    /// </summary>
    public enLanguage GetLanguageType(enLanguage language)
    {
        enLanguage system;
        if (language != enLanguage.system)
        {
            return language;
        }
        return sSystemLanguages.TryGetValue(Application.systemLanguage.ToString(), out system) ? system : enLanguage.en;
    }
}
