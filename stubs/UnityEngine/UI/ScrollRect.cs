// Stand-in for Unity UI's ScrollRect (not available here): nothing is laid out, so a scroll position set is kept.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition { get; set; } = 1;
    }
}
