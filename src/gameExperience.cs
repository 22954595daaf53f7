using System;
using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// Experience for completing a new level, by section difficulty.
/// </summary>
[Serializable]
[ProtoContract]
public class gameExperience
{
    [ProtoMember(1)]
    public Dictionary<string, int> exps = new Dictionary<string, int>();

    public int GetExp(string difficulty)
    {
        int exp;
        return difficulty != null && exps.TryGetValue(difficulty, out exp) ? exp : 0;
    }
}
