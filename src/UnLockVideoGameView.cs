using Pelvavik;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A game that only videos unlock: the videos watched of those it needs, and Watch. The last one
/// unlocks the game, and Home then shows the new-game screen.
/// </summary>
public class UnLockVideoGameView : RewardVideoView
{
    [SerializeField] private Text txtGameName;
    [SerializeField] private Text txtCount;
    private GameType gameType;

    protected override string VideoFrom => gameType.ToString();

    public override void OnEnter(BaseContext context)
    {
        gameType = LevelManager.gameType;
        txtGameName.text = GameConfig.GetLocalDisplayName(gameType);
        Refresh();
        base.OnEnter(context);
    }

    private int VideoCount()
    {
        return LocalData.Instance.OnlyVideoUnlockGames.Find(s => s.gameType == gameType).videoCount;
    }

    private void Refresh()
    {
        txtCount.text = GameData.Instance.VideoGameUnlockData.GetCountByGameType(gameType) + "/" + VideoCount();
    }

    protected override void OnVideoWatched()
    {
        GameData.Instance.VideoGameUnlockData.AddCountTo(gameType);
        Refresh();
        if (GameData.Instance.VideoGameUnlockData.GetCountByGameType(gameType) >= VideoCount())
        {
            UIPopSelf(UIType.UnLockVideoGameView);
            GameData.GetGameUnLockData().DoUnlockGame(gameType.ToString(), enUnlockGameType.buy, true);
        }
    }

    public void OnBtnCloseClicked()
    {
        UIPopSelf(UIType.UnLockVideoGameView);
    }
}
