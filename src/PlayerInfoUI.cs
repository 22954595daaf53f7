/*
 * Fills the header from GameData's player data and plays its enter and exit animations; PlayEnter
 * refreshes first, so the enter animation shows current values.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Home header: player level, experience bar and coins.
/// </summary>
public class PlayerInfoUI : MonoBehaviour
{
    [SerializeField]
    private Text txtLevel;
    [SerializeField]
    private Slider sliderExp;
    [SerializeField]
    private Text txtCoin;

    public void PlayEnter()
    {
        Refresh();
        GetComponent<Animator>().Play("OnEnter");
    }

    public void PlayExit()
    {
        GetComponent<Animator>().Play("OnExit");
    }

    public void Refresh()
    {
        PlayerData playerData = GameData.GetPlayerData();
        txtLevel.text = string.Format("LV.{0}", playerData.Level);
        // The bar spans the experience the next level costs, since PlayerData subtracts that cost
        // from Exp on each level up; at level 3 it uses GetLevelExp(4).
        sliderExp.maxValue = MonoSingleton<ServerConfig>.GetInstance().ServerData.userLevel.GetLevelExp(playerData.Level + 1);
        sliderExp.value = playerData.Exp;
        txtCoin.text = string.Format("{0}", playerData.Coin);
    }
}
