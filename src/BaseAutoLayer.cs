using UnityEngine;

/// <summary>
/// Base for components that set their render order relative to a given layer value.
/// </summary>
public abstract class BaseAutoLayer : MonoBehaviour {

    /// <summary>
    /// 当检视视图内的数值发生改变时会调用该函数
    /// </summary>
    abstract protected void OnValidate();

    /// <summary>
    /// 刷新layer的渲染的层级
    /// </summary>
    /// <param name="targetLayer"></param>
    abstract public void RefreshLayer(int targetLayer);

}
