using System.Collections.Generic;
using System.Linq;
using Pelvavik;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's level: LV and the experience toward the next level, then what the next level
/// brings (its coins and the games it unlocks), hidden at the top level. GameData gives those
/// rewards by itself on a level up.
/// </summary>
public class PlayerLevelView : AnimateView
{
    [SerializeField]
    private Text txtLevel;
    [SerializeField]
    private Slider sliderExp;
    [SerializeField]
    private GameObject next;
    [SerializeField]
    private Text txtNextCoin;
    [SerializeField]
    private Text txtNextGames;

    public override void OnEnter(BaseContext context)
    {
        PlayerData player = GameData.GetPlayerData();
        ServerData data = MonoSingleton<ServerConfig>.Instance.ServerData;
        txtLevel.text = string.Format("LV.{0}", player.Level);
        sliderExp.maxValue = data.userLevel.GetLevelExp(player.Level + 1);
        sliderExp.value = player.Exp;
        next.SetActive(player.Level < player.GetMaxLevel());
        txtNextCoin.text = data.userLevel.GetLevelUpCoin(player.Level + 1).ToString();
        List<string> games = data.gameUnclock.GetLessEqualLevelGames(player.Level + 1);
        games.RemoveAll(data.gameUnclock.GetLessEqualLevelGames(player.Level).Contains);
        txtNextGames.text = string.Join(", ", games.Select(g => GameConfig.GetLocalDisplayName(g.ToGameType())));
        base.OnEnter(context);
    }

    protected override void OnExitAnimateEnd(BaseContext context)
    {
        SetActive(false);
    }

    public void OnBtnCloseClicked()
    {
        UIPopSelf(UIType.PlayerLevelView);
    }
}
