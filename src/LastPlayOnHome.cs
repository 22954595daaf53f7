using System.Collections.Generic;
using Pelvavik;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Home panel offering the last played level; its continue and close buttons call HomeView's
/// OnLastPlayContinueClick and OnLastPlayCloseClick.
/// </summary>
public class LastPlayOnHome : MonoBehaviour
{
    [SerializeField]
    private Text txtGameName;
    [SerializeField]
    private Text txtLevel;

    private bool hasLastPlay;

    public void InitLastPlay(List<ResponseGameInfo> gameInfos)
    {
        GameType gameType = GameData.GetLastPlayGame();
        int level = GameData.GetLastPlayLevel(gameType);
        ResponseGameInfo info = gameInfos.Find(s => s.EGameType == gameType);
        ResponseSection section = info == null ? null : info.GetSection(GameData.GetLastPlaySection(gameType));
        // A challenge run or a finished section (level -1) leaves nothing to continue.
        hasLastPlay = gameType != GameType.CHALLENGE && section != null && level >= 0;
        if (hasLastPlay)
        {
            txtGameName.text = info.GetName();
            txtLevel.text = string.Format("{0} - {1}", section.Name, level + 1);
        }
        gameObject.SetActive(false);
    }

    public void PlayEnterAnim()
    {
        gameObject.SetActive(hasLastPlay);
        if (hasLastPlay)
        {
            GetComponent<Animator>().Play("OnEnter");
        }
    }

    public void PlayExitAnim()
    {
        gameObject.SetActive(false);
    }
}
