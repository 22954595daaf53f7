/*
 * A message popup. On enter it copies the text from its TipContent context before activating, it
 * pops itself on close, and it deactivates once the exit animation ends.
 */
using Pelvavik;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TipView : AnimateView
{
    public Text text;

    public override void OnEnter(BaseContext context)
    {
        text.text = (context as TipContent).message;
        SetActive(true);
        base.OnEnter(context);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    protected override void OnExitAnimateEnd(BaseContext context)
    {
        SetActive(false);
        base.OnExitAnimateEnd(context);
    }

    public void OnClose()
    {
        UIPopSelf(UIType.TipView);
    }
}
