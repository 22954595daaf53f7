/*
 * On enter, lists each new game's local display name, one per line. Closing pops the view, and it
 * hides itself once the exit animation ends.
 */
using System.Collections.Generic;
using Pelvavik;
using UnityEngine.UI;

/// <summary>
/// Notice naming the games that are new in this version (GameData.Instance.NewGame).
/// </summary>
public class NewFeaturesView : AnimateView
{
    public Text txtGames;

    public override void OnEnter(BaseContext context)
    {
        List<string> names = new List<string>();
        foreach (GameType gameType in GameData.Instance.NewGame)
        {
            names.Add(GameConfig.GetLocalDisplayName(gameType));
        }
        // An empty NewGame list leaves the text blank.
        txtGames.text = string.Join("\n", names);
        SetActive(true);
        base.OnEnter(context);
    }

    protected override void OnExitAnimateEnd(BaseContext context)
    {
        SetActive(false);
    }

    public void OnClose()
    {
        UIPopSelf(UIType.NewFeaturesView);
    }
}
