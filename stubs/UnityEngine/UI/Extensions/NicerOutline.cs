// Stand-in for the Unity UI Extensions library (not available here): NicerOutline holds its colour; nothing is drawn.
namespace UnityEngine.UI.Extensions
{
    public class NicerOutline : EventSystems.UIBehaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
    }
}
