/// <summary>
/// Static shortcuts over HUIEventManager.Instance, so every call needs that singleton to exist
/// first; GameLauncher creates it at startup. Each Add/Remove pair binds a handler to one fixed
/// enUIEventID: hint, reset, skip-guide or undo. The other methods dispatch events instead.
/// SetGameHintButtonEnable carries its flag in bool_param1, and ShowGameUndoButton defers its
/// dispatch by delay seconds through Timer.Register, 0.1 by default. DispatchUIEvent forwards any
/// event id with no parameters.
/// </summary>
public class HUIEventHelper
{
	public static void AddUIEventListener( enUIEventID eventID, HUIEventManager.OnUIEventHandler onUIEventHandler)
	{
		HUIEventManager.Instance.AddUIEventListener(eventID, onUIEventHandler);
	}

	public static void RemoveUIEventListener( enUIEventID eventID, HUIEventManager.OnUIEventHandler onUIEventHandler)
	{
		HUIEventManager.Instance.RemoveUIEventListener(eventID, onUIEventHandler);
	}

	public static void AddHintListener(HUIEventManager.OnUIEventHandler onUIEventHandler)
	{
		AddUIEventListener(enUIEventID.UI_Game_Hint, onUIEventHandler);
	}
	public static void RemoveHintListener(HUIEventManager.OnUIEventHandler onUIEventHandler)
	{
		RemoveUIEventListener(enUIEventID.UI_Game_Hint, onUIEventHandler);
	}
	public static void AddResetListener(HUIEventManager.OnUIEventHandler onUIEventHandler)
	{
		AddUIEventListener(enUIEventID.UI_Game_Reset, onUIEventHandler);
	}
	public static void RemoveResetListener(HUIEventManager.OnUIEventHandler onUIEventHandler)
	{
		RemoveUIEventListener(enUIEventID.UI_Game_Reset, onUIEventHandler);
	}
	public static void AddSkipGuideListener(HUIEventManager.OnUIEventHandler onUIEventHandler)
	{
		AddUIEventListener(enUIEventID.UI_Skip_NewbieGuide, onUIEventHandler);
	}
	public static void RemoveSkipGuideListener(HUIEventManager.OnUIEventHandler onUIEventHandler)
	{
		RemoveUIEventListener(enUIEventID.UI_Skip_NewbieGuide, onUIEventHandler);
	}

    public static void DisableGameViewButtons ()
    {
        HUIEventManager.Instance.DispatchUIEvent(enUIEventID.UI_Disable_GameViewButtons);
    }

	public static void SetGameHintButtonEnable(bool isEnable)
	{
		HUIEventManager.Instance.DispatchUIEvent(enUIEventID.UI_Set_GameHitButtonInteractable, new stUIEventParams() {bool_param1 = isEnable });
	}

    public static void ShowGameUndoButton(float delay = 0.1f)
    {
        Timer.Register(delay, ()=>{
            HUIEventManager.Instance.DispatchUIEvent(enUIEventID.UI_Enable_GameViewUndoButton);
        }, null, false, false);
    }

    public static void AddUndoListener(HUIEventManager.OnUIEventHandler onUIEventHandler)
    {
        AddUIEventListener(enUIEventID.UI_Game_Undo, onUIEventHandler);
    }

    public static void RemoveUndoListener(HUIEventManager.OnUIEventHandler onUIEventHandler)
    {
        RemoveUIEventListener(enUIEventID.UI_Game_Undo, onUIEventHandler);
    }

	public static void DispatchUIEvent(enUIEventID enUIEventID)
	{
        HUIEventManager.Instance.DispatchUIEvent(enUIEventID);
	}
}
