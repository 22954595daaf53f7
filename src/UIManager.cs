/*
 * GetView returns the cached instance of a view if it is still alive, otherwise instantiates its
 * prefab, which comes from a separate prefab cache filled on first use. PreLoadObject only fills
 * that prefab cache: it loads at once, then yields one frame.
 */
using System.Collections;
using System.Collections.Generic;
using Pelvavik;
using UnityEngine;

/// <summary>
/// Loads view prefabs from Resources (UIType.Path) and keeps one instance per view, named after the
/// UIType, under a "UIRoot" object that survives scene loads.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    private readonly Dictionary<string, Object> mPrefabs = new Dictionary<string, Object>();

    private readonly Dictionary<UIType, GameObject> mViews = new Dictionary<UIType, GameObject>();

    private Transform mRoot;

    public GameObject GetView(UIType uiType)
    {
        GameObject view;
        // A view destroyed elsewhere compares equal to null in Unity, so it is rebuilt instead of
        // returned.
        if (mViews.TryGetValue(uiType, out view) && view != null)
        {
            return view;
        }
        if (mRoot == null)
        {
            mRoot = new GameObject("UIRoot").transform;
            Object.DontDestroyOnLoad(mRoot.gameObject);
        }
        view = Object.Instantiate(LoadObject<GameObject>(uiType));
        view.name = uiType.Name;
        view.transform.SetParent(mRoot);
        mViews[uiType] = view;
        return view;
    }

    public IEnumerator PreLoadObject<T>(UIType uiType) where T : Object
    {
        LoadObject<T>(uiType);
        yield return null;
    }

    private T LoadObject<T>(UIType uiType) where T : Object
    {
        Object prefab;
        // Prefabs are keyed by Path, so UITypes sharing a path share one load. A null from
        // Resources.Load is stored but retried on the next call.
        if (!mPrefabs.TryGetValue(uiType.Path, out prefab) || prefab == null)
        {
            prefab = Resources.Load<T>(uiType.Path);
            mPrefabs[uiType.Path] = prefab;
        }
        return (T)prefab;
    }
}
