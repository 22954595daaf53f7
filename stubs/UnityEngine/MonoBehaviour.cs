// Stand-in for Unity's engine (not available here): MonoBehaviour with coroutines and Invoke, and ScriptableObject.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.Start(this, routine);
        public void StopCoroutine(Coroutine routine) => Scheduler.Stop(this, routine);

        // As in Unity, a name stops only coroutines started by name, and the scripts start none that way.
        public void StopCoroutine(string methodName) { }

        public void StopAllCoroutines() => Scheduler.StopAll(this);
        public void Invoke(string methodName, float time) => Scheduler.Invoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Scheduler.Invoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Scheduler.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Scheduler.CancelInvoke(this, methodName);
        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object { }
}
