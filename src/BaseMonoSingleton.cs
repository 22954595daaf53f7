/*
 * Adds hooks around MonoSingleton's Awake. Initialize runs before the base singleton setup and
 * onAwake runs after it; Awake is sealed so subclasses override these hooks instead. The log
 * helpers prefix the object's name in brackets and use this component as context when none is
 * given.
 */
using UnityEngine;

public class BaseMonoSingleton<T> : MonoSingleton<T> where T : MonoBehaviour
{
    public virtual void Initialize() { }

    protected virtual void onAwake() { }

    protected sealed override void Awake()
    {
        Initialize();
        base.Awake();
        onAwake();
    }

    protected void Log(string log, Object context = null)
    {
        LogUtil.Log(string.Format("[{0}]{1}", name, log), context == null ? this : context);
    }

    protected void LogError(string log, Object context = null)
    {
        LogUtil.LogError(string.Format("[{0}]{1}", name, log), context == null ? this : context);
    }
}
