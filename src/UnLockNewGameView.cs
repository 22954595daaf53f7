/*
 * OnEnter keeps the context, and OnBtnOkClicked reads its game type later, so OK must come after
 * OnEnter.
 */
using Pelvavik;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A game has been unlocked: its name, and OK. Closing on Home redraws that game's row.
/// </summary>
public class UnLockNewGameView : AnimateView
{
    [SerializeField] private Text txtGameName;
    private UnLockNewGameContext mContext;

    public override void OnEnter(BaseContext context)
    {
        mContext = context as UnLockNewGameContext;
        // Games are matched by comparing their GameType with the context's string. With no match,
        // the raw string is shown as the name.
        ResponseGameInfo game = GameConfig.GetGames().Find(s => s.GameType == mContext.gameType);
        txtGameName.text = game != null ? game.GetName() : mContext.gameType;
        SetActive(true);
        base.OnEnter(context);
    }

    protected override void OnExitAnimateEnd(BaseContext context)
    {
        SetActive(false);
    }

    public void OnBtnOkClicked()
    {
        UIPopSelf(UIType.UnLockNewGameView);
        // The view is popped before the event is sent. An empty or null game type sends nothing.
        if (PelvavikSceneManager.IsHome() && !string.IsNullOrEmpty(mContext.gameType))
        {
            Singleton<HUIEventManager>.Instance.DispatchUIEvent(enUIEventID.UI_Refresh_UnLockGame, new stUIEventParams() { str_gameType = mContext.gameType });
        }
    }
}
