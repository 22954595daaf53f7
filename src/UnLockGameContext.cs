/*
 * Context for the unlock-game view, with a temporary-unlock flag that defaults to false.
 */
using Pelvavik;
using UnityEngine;
using UnityEngine.UI;

public class UnLockGameContext : BaseContext
{
    public bool IsTempUnlock;
    public UnLockGameContext(bool isTempUnlock = false) : base(UIType.UnLockGameView)
    {
        IsTempUnlock = isTempUnlock;
    }
}
