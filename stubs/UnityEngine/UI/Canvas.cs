// Stand-in for Unity's UI canvas types (not available here): they hold their values; nothing is drawn. Screen
// points are taken to be world points (no camera projection).
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public bool interactable = true;
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return worldPoint; }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public enum ScreenMatchMode { MatchWidthOrHeight }
    }
}
