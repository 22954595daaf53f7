/*
 * Moves the particle systems under this object into the ForwardUI sorting layer, one order above
 * the base layer plus this object's sibling index, re-collecting them on each refresh and on
 * inspector edits.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class ParticleLayer : BaseAutoLayer
{

    private List<ParticleSystem> particleSystems = new List<ParticleSystem>();

    protected override void OnValidate()
    {
        this.InitChild();
    }

    public override void RefreshLayer(int targetLayer)
    {
        this.InitChild();
        foreach (var item in particleSystems)
        {
            Renderer rd = item.GetComponent<Renderer>();
            rd.sortingLayerName = LocalGlobalSetting.LAYER_FORWARD_UI;
            rd.sortingOrder =  targetLayer + this.transform.GetSiblingIndex() + 1;
        }
    }


    private void InitChild()
    {
        this.particleSystems.Clear();
        // GetComponentsInChildren also returns systems on this object itself and, by default,
        // skips inactive ones.
        this.particleSystems.AddRange(this.GetComponentsInChildren<ParticleSystem>());


    }

}
