// Stand-in for Unity's UI canvas types (not available here): canvases, groups and scalers hold their values;
// nothing is drawn. Screen points are taken to be world points (no camera projection).
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public float planeDistance = 100;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public bool overrideSorting;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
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
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }

        public ScreenMatchMode screenMatchMode;
        public float matchWidthOrHeight;
        public Vector2 referenceResolution = new Vector2(800, 600);
    }

    public class GraphicRaycaster : UIBehaviour { }
}
