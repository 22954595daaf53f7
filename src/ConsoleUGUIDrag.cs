/*
 * A button that can be moved by dragging. moved is cleared on each press, set by OnDrag, and
 * checked in OnPointerClick, so a press that turns into a drag does not fire the click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ConsoleUGUIDrag: Button, IDragHandler
{
    private bool moved = false;

    public override void OnPointerDown(PointerEventData eventData)
    {
        moved = false;
        base.OnPointerDown(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Moves only while this button is the event's selected object.
        if (eventData.selectedObject != gameObject)
            return;

        moved = true;
        // Follows the pointer with no grab offset, so the button's pivot jumps to the pointer.
        transform.position = eventData.position;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (moved)
        {
            return;
        }

        base.OnPointerClick(eventData);
    }
}
