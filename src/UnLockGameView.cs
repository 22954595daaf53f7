using Pelvavik;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A locked game: its name and the player level that unlocks it. Over a level whose trial is over
/// (IsTempUnlock) it also offers the way Home.
/// </summary>
public class UnLockGameView : AnimateView
{
    [SerializeField] private Text txtGameName;
    [SerializeField] private Text txtLocked;
    [SerializeField] private Text txtLevel;
    [SerializeField] private GameObject btnHome;

    public override void OnEnter(BaseContext context)
    {
        int level = UnlockLevel(LevelManager.gameType.ToString());
        txtGameName.text = GameConfig.GetLocalDisplayName(LevelManager.gameType);
        txtLocked.text = MultiUtils.GetString("str_LOCKED");
        txtLevel.text = "LV." + level;
        txtLevel.gameObject.SetActive(level >= 0);
        btnHome.SetActive((context as UnLockGameContext).IsTempUnlock);
        SetActive(true);
        base.OnEnter(context);
    }

    protected override void OnExitAnimateEnd(BaseContext context)
    {
        SetActive(false);
    }

    /// <summary>
    /// The lowest player level whose unlocked games include the game; -1 when none does.
    /// </summary>
    private static int UnlockLevel(string game)
    {
        gameUnclock unlocks = ServerConfig.Instance.ServerData.gameUnclock;
        for (int level = 0; level <= GameData.GetPlayerData().GetMaxLevel(); level++)
        {
            if (unlocks.GetLessEqualLevelGames(level).Contains(game))
            {
                return level;
            }
        }
        return -1;
    }

    public void OnBtnCloseClicked()
    {
        UIPopSelf(UIType.UnLockGameView);
    }

    public void OnBtnHomeClicked()
    {
        Singleton<UIManager>.Instance.GetView(UIType.GameView).GetComponent<GameView>().OnBtnHomeClicked();
    }
}
