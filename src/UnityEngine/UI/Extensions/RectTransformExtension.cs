/*
 * Converts a UI element's position into the anchored-position space of another RectTransform. The
 * conversion passes through screen space using a null camera, so it matches overlay canvases. It
 * then subtracts the target's pivot offset.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public static class RectTransformExtension
    {
        //适用于ugui  rectTransform to rectTransform 坐标转换
        public static Vector2 switchToRectTransform(this RectTransform from, RectTransform to)
        {
            Vector2 localPoint;
            Vector2 fromPivotDerivedOffset = new Vector2(from.rect.width * from.pivot.x + from.rect.xMin, from.rect.height * from.pivot.y + from.rect.yMin);
            Vector2 screenP = UnityEngine.RectTransformUtility.WorldToScreenPoint(null, from.position);
            screenP += fromPivotDerivedOffset;
            UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(to, screenP, null, out localPoint);
            Vector2 pivotDerivedOffset = new Vector2(to.rect.width * to.pivot.x + to.rect.xMin, to.rect.height * to.pivot.y + to.rect.yMin);
            // Adds the local point to the target's current anchored position, minus the target
            // pivot offset, which is computed the same way as the source's.
            return to.anchoredPosition + localPoint - pivotDerivedOffset;
        }
    }
}
