/*
 * Reusable UI event record; Clear resets the ID and in-use flag but leaves the parameters
 * untouched.
 */
using UnityEngine;


//UI事件类.
public class HUIEvent
{
    //UI事件ID,具体事件.
    public enUIEventID m_eventID;
    //事件参数.
    public stUIEventParams m_eventParams;
    //该事件是否正在使用.
    public bool m_inUse = false;

    public HUIEvent()
    {
    }
    //清空
    public  void Clear()
    {
        m_eventID = enUIEventID.None;
        m_inUse = false;
    }
}
