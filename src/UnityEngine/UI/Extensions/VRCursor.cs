/*
 * Moves a trigger collider cursor with the mouse and forwards pointer enter, exit and submit
 * events to VRInputModule for whatever collider it touches.
 */
using UnityEngine;
 
namespace UnityEngine.UI.Extensions{

    [AddComponentMenu("UI/Extensions/VR Cursor")]
    public class VRCursor : MonoBehaviour {

        public float xSens;
        public float ySens;
        Collider currentCollider;

        void Update () {
            Vector3 position;
            position.x = Input.mousePosition.x * xSens;
            // Mouse x and y are scaled by xSens and ySens, and y is then lowered by one unit; z
            // keeps the cursor's own depth. For example, mouse (100, 50) with both sensitivities
            // at 0.01 gives (1, -0.5).
            position.y = (Input.mousePosition.y * ySens) - 1.0f;
            position.z = transform.position.z;
            transform.position = position;

            VRInputModule.cursorPosition = transform.position;
            if(Input.GetMouseButtonDown(0) && currentCollider){
                VRInputModule.PointerSubmit(currentCollider.gameObject);
            }
        }
        void OnTriggerEnter(Collider other) {
            VRInputModule.PointerEnter(other.gameObject);
            currentCollider = other;
        }
        void OnTriggerExit(Collider other) {
            VRInputModule.PointerExit(other.gameObject);
            // Clears the target only when the collider being exited is the current one, so leaving
            // an older overlapping collider keeps clicks going to the newer one.
            if (currentCollider == other) currentCollider = null;
        }
    }
}
