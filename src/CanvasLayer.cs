/*
 * Puts the Canvas on this object into the ForwardUI sorting layer, one order above a given base
 * layer plus its sibling position.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CanvasLayer: BaseAutoLayer
{

    public Canvas selfCanvas;
    public override void RefreshLayer(int targetLayer)
    {
        if (this.selfCanvas == null)
        {
            this.selfCanvas = this.GetComponent<Canvas>();
        }
        if (this.selfCanvas)
        {
            this.selfCanvas.sortingLayerName = LocalGlobalSetting.LAYER_FORWARD_UI;
            // Example: targetLayer 10 at sibling index 2 gives sorting order 13.
            this.selfCanvas.sortingOrder = targetLayer + this.transform.GetSiblingIndex() + 1;
        }
    }

    protected override void OnValidate()
    {
    }
}
