/*
 * OnEnter keeps the context and decides whether this section unlocks by video. Each watched video
 * reaches OnVideoWatched, which adds to GameLockData's count for the section; the view then either
 * closes or redraws the count.
 */
using Pelvavik;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A locked section: its name, and for a video game's section the videos watched of those it needs
/// and Watch. Over a level whose trial is over (IsTempUnlock) it also offers the way Home.
/// </summary>
public class UnLockSectionView : RewardVideoView
{
    [SerializeField] private Text txtSectionName;
    [SerializeField] private Text txtLocked;
    [SerializeField] private Text txtCount;
    [SerializeField] private GameObject btnWatch;
    [SerializeField] private GameObject btnHome;
    private UnLockSectionContext mContext;

    protected override string VideoFrom => VideoClickFrom.trial_section.ToString();

    private static GameLockData Locks => MonoSingleton<GameLockData>.Instance;

    public override void OnEnter(BaseContext context)
    {
        mContext = context as UnLockSectionContext;
        GameType gameType = LevelManager.gameType;
        // Both conditions are needed: a video game's section that is no longer locked hides the
        // count and Watch, as does any section of a level-unlocked game.
        bool byVideo = gameUnclock.IsVideoGame(gameType) && Locks.IsLock(gameType, mContext.SectionId);
        txtSectionName.text = GameConfig.GetSection(gameType, mContext.SectionId).Name;
        txtLocked.text = MultiUtils.GetString("str_LOCKED");
        txtCount.gameObject.SetActive(byVideo);
        btnWatch.SetActive(byVideo);
        btnHome.SetActive(mContext.IsTempUnlock);
        if (byVideo)
        {
            Refresh();
        }
        base.OnEnter(context);
    }

    private void Refresh()
    {
        ResponseSection section = GameConfig.GetSection(LevelManager.gameType, mContext.SectionId);
        // The count is shown against the section's UnlockCoins, for example 2 watched of 3 needed
        // gives "2/3".
        txtCount.text = Locks.GetCount(LevelManager.gameType, mContext.SectionId) + "/" + section.UnlockCoins;
    }

    protected override void OnVideoWatched()
    {
        // When AddCount returns true, the section's trial entry is removed, keyed by its id as
        // text, and the view closes. Otherwise only the count is redrawn.
        if (Locks.AddCount(LevelManager.gameType, mContext.SectionId))
        {
            GameData.GetTempSectionUnlockData().RemoveUnlockGame(mContext.SectionId + string.Empty);
            UIPopSelf(UIType.UnLockSectionView);
        }
        else
        {
            Refresh();
        }
    }

    public void OnBtnCloseClicked()
    {
        UIPopSelf(UIType.UnLockSectionView);
    }

    public void OnBtnHomeClicked()
    {
        Singleton<UIManager>.Instance.GetView(UIType.GameView).GetComponent<GameView>().OnBtnHomeClicked();
    }
}
