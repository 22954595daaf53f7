using System;
using System.Collections.Generic;

/// <summary>
/// A section's levels as JSON: {"list":[level, ...]}.
/// </summary>
[Serializable]
public class BaseLevelList<L>
{
    public List<L> list;
}
