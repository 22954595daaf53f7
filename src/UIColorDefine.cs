using UnityEngine;

public static class UIColorDefine
{
    /// <summary>
    /// Row background for a game with no colour of its own.
    /// </summary>
    public static readonly Color Color1 = new Color(0.255f, 0.58f, 0.859f);
}
