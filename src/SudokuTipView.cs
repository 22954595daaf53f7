/*
 * A two-step tip popup. OnEnter shows the first tip. onContinue swaps in the second tip and shows
 * the OK button. OnClose pops the view, then dispatches the game-skip and newbie-guide-skip UI
 * events.
 */
using Pelvavik;
using UnityEngine;

/// <summary>
/// Binds this popup's context to the SudokuTipView UI type.
/// </summary>
public class SudokuTipContext : BaseContext
{
    public SudokuTipContext() : base(UIType.SudokuTipView) { }
}

public class SudokuTipView : BaseView
{
    public GameObject tip1;
    public GameObject tip2;
    public GameObject okBtn;
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        SetActive(true);

        tip1.SetActive(true);
        tip2.SetActive(false);
        okBtn.SetActive(false);
    }

    public void OnClose()
    {
        UIPopSelf(UIType.SudokuTipView);
        Singleton<HUIEventManager>.Instance.DispatchUIEvent(enUIEventID.UI_Game_Skip);
        Singleton<HUIEventManager>.Instance.DispatchUIEvent(enUIEventID.UI_Skip_NewbieGuide);
    }

    public void onContinue()
    {
        tip1.SetActive(false);
        tip2.SetActive(true);
        okBtn.SetActive(true);
    }
}
