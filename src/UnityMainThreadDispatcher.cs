using System;
using System.Collections.Generic;

/// <summary>
/// Runs actions queued from any thread on the main thread, in order, on the next Update.
/// </summary>
public class UnityMainThreadDispatcher : BaseMonoSingleton<UnityMainThreadDispatcher>
{
    private static readonly Queue<Action> sActions = new Queue<Action>();

    public static void EnqueueAction(Action action)
    {
        lock (sActions)
        {
            sActions.Enqueue(action);
        }
    }

    private void Update()
    {
        while (true)
        {
            Action action;
            lock (sActions)
            {
                if (sActions.Count == 0)
                {
                    return;
                }
                action = sActions.Dequeue();
            }
            action();
        }
    }
}
