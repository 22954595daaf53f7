using System;
using UnityEngine;


internal interface IDateTime
{
    /// <summary>
    /// Pairs a clock reading with a flag; read IsException alongside Now.
    /// </summary>
    bool IsException { get; }
    DateTime Now { get; }
}
