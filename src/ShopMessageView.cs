/*
 * Shows a shop message popup: ShowMessage pushes a context carrying the text, OnEnter copies that
 * text into the label, and both OK and close pop the view.
 */
using UnityEngine;
using UnityEngine.UI;
using Pelvavik;

public class ShopMessageContext : BaseContext
{
    public string message;

    public ShopMessageContext(string message) : base(UIType.ShopMessageView)
    {
        this.message = message;
    }
}

public class ShopMessageView : BaseView
{
    public Text message;

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        SetActive(true);

        // This is a direct cast, so a context of any other type throws here.
        message.text = ((ShopMessageContext)context).message;
    }

    public void OnClose()
    {
        UIPopSelf(UIType.ShopMessageView);
    }

    public void OnOK()
    {
        UIPopSelf(UIType.ShopMessageView);
    }

    public static void ShowMessage(string message)
    {
        Singleton<ContextManager>.Instance.Push(new ShopMessageContext(message));
    }
}
