using System;
using Pelvavik;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The language choice: one button per enLanguage value, labelled with its code, the current
/// setting marked. A tap sets the language (Home renames its rows) and closes the screen.
/// </summary>
public class LanguageSettingView : AnimateView
{
    [SerializeField]
    private Transform list;

    protected override void OnAwake()
    {
        foreach (enLanguage language in Enum.GetValues(typeof(enLanguage)))
        {
            enLanguage chosen = language;
            Transform item = list.Find(language.ToString());
            item.Find("txtCode").GetComponent<Text>().text = language.ToString();
            item.GetComponent<Button>().onClick.AddListener(() => OnLanguageClicked(chosen));
        }
    }

    public override void OnEnter(BaseContext context)
    {
        enLanguage current = MonoSingleton<LanguagesManager>.Instance.LanguageType;
        foreach (enLanguage language in Enum.GetValues(typeof(enLanguage)))
        {
            list.Find(language + "/imgMark").gameObject.SetActive(language == current);
        }
        base.OnEnter(context);
    }

    protected override void OnExitAnimateEnd(BaseContext context)
    {
        SetActive(false);
    }

    private void OnLanguageClicked(enLanguage language)
    {
        MonoSingleton<LanguagesManager>.Instance.LanguageType = language;
        UIPopSelf(UIType.LanguageSettingView);
    }

    public void OnBtnCloseClicked()
    {
        UIPopSelf(UIType.LanguageSettingView);
    }
}
