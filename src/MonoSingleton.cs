using UnityEngine;

/// <summary>
/// Single component of type T: the one already in the scene, or one made on first use on a new
/// GameObject named after T that survives scene loads.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T sInstance;

    public static T Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = FindObjectOfType<T>();
            }
            if (sInstance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                // AddComponent runs Awake at once, which registers the instance.
                sInstance = go.AddComponent<T>();
            }
            return sInstance;
        }
    }

    public static T GetInstance()
    {
        return Instance;
    }

    protected virtual void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this as T;
        }
    }
}
