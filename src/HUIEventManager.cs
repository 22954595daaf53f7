using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI event bus. Listeners are called in the order they were added; one that throws is logged and
/// the rest still run. A listener removed during a dispatch is not called after its removal, and
/// one added during a dispatch first hears the next event.
/// </summary>
public class HUIEventManager : Pelvavik.Singleton<HUIEventManager>
{
    public delegate void OnUIEventHandler(HUIEvent uiEvent);

    private readonly Dictionary<enUIEventID, OnUIEventHandler> mHandlers = new Dictionary<enUIEventID, OnUIEventHandler>();

    public void AddUIEventListener(enUIEventID eventID, OnUIEventHandler handler)
    {
        OnUIEventHandler handlers;
        mHandlers.TryGetValue(eventID, out handlers);
        mHandlers[eventID] = handlers + handler;
    }

    public void RemoveUIEventListener(enUIEventID eventID, OnUIEventHandler handler)
    {
        OnUIEventHandler handlers;
        if (mHandlers.TryGetValue(eventID, out handlers))
        {
            mHandlers[eventID] = handlers - handler;
        }
    }

    public void DispatchUIEvent(enUIEventID eventID, stUIEventParams eventParams = default(stUIEventParams))
    {
        OnUIEventHandler handlers;
        if (!mHandlers.TryGetValue(eventID, out handlers) || handlers == null)
        {
            return;
        }
        HUIEvent uiEvent = new HUIEvent { m_eventID = eventID, m_eventParams = eventParams, m_inUse = true };
        foreach (OnUIEventHandler handler in handlers.GetInvocationList())
        {
            OnUIEventHandler current;
            if (!mHandlers.TryGetValue(eventID, out current) || current == null || Array.IndexOf(current.GetInvocationList(), handler) < 0)
            {
                continue;
            }
            try
            {
                handler(uiEvent);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        uiEvent.m_inUse = false;
    }
}
