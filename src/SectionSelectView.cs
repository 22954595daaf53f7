using System.Collections.Generic;
using Pelvavik;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Section list of LevelManager.gameType: a row per section with its progress and lock mark; an open
/// row starts the section's next level, a locked one opens its unlock dialog.
/// </summary>
public class SectionSelectView : AnimateView
{
    public Text txtTitle;
    public Transform content;
    public GameObject sectionPrefab;

    private SectionSelectContext mContext;

    public override void OnEnter(BaseContext context)
    {
        mContext = context as SectionSelectContext;
        txtTitle.text = GameConfig.GetLocalDisplayName(LevelManager.gameType);
        BuildRows();
        SetActive(true);
        base.OnEnter(context);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        BuildRows();
    }

    protected override void OnExitAnimateEnd(BaseContext context)
    {
        SetActive(false);
    }

    /// <summary>
    /// Normal sections, then the extend sections; the old rows are removed first.
    /// </summary>
    private void BuildRows()
    {
        List<Transform> oldRows = new List<Transform>();
        foreach (Transform row in content)
        {
            oldRows.Add(row);
        }
        foreach (Transform row in oldRows)
        {
            row.SetParent(null);
            Destroy(row.gameObject);
        }

        GameType gameType = LevelManager.gameType;
        List<ResponseSection> sections = new List<ResponseSection>(GameConfig.GetNormalSections(gameType));
        if (GameConfig.HasExtendSections(gameType))
        {
            sections.AddRange(GameConfig.GetExtendSections(gameType));
        }
        foreach (ResponseSection section in sections)
        {
            AddRow(gameType, section);
        }
    }

    private void AddRow(GameType gameType, ResponseSection section)
    {
        // IsLock with unlockByLogic also unlocks the first unfinished normal section; a trial
        // section counts as open.
        bool isLock = MonoSingleton<GameLockData>.Instance.IsLock(gameType, section.Id, true)
            && !GameData.GetTempSectionUnlockData().IsUnlock(section.Id + "");
        int progress = LevelManager.getProgress(section.Id);

        GameObject row = Instantiate(sectionPrefab);
        row.name = section.Name;
        row.transform.SetParent(content);
        row.transform.localScale = Vector3.one;
        row.transform.Find("txtName").GetComponent<Text>().text = section.Name;
        row.transform.Find("txtProgress").GetComponent<Text>().text = progress + "/" + section.Count;
        row.transform.Find("lock").gameObject.SetActive(isLock);
        row.transform.Find("imgFocus").gameObject.SetActive(mContext.focusSection == section.Id);
        row.GetComponent<Button>().onClick.AddListener(() => OnSectionClicked(gameType, section, isLock));
    }

    /// <summary>
    /// A finished section is played again from its first level. playGame pops the stack itself.
    /// </summary>
    private void OnSectionClicked(GameType gameType, ResponseSection section, bool isLock)
    {
        if (isLock)
        {
            Singleton<ContextManager>.Instance.Push(new UnLockSectionContext(section.Id, false));
            return;
        }
        int progress = LevelManager.getProgress(section.Id);
        LevelManager.playGame(gameType, section.Id, progress < section.Count ? progress : 0);
    }

    /// <summary>
    /// The back key clicks every open screen's back button: the list leaves only when it is on top.
    /// </summary>
    public void OnBackClicked()
    {
        if (Singleton<ContextManager>.Instance.PeekOrNull() != mContext)
        {
            return;
        }
        Singleton<ContextManager>.Instance.PopAll(null);
        Singleton<ContextManager>.Instance.Push(new HomeContext());
    }
}
