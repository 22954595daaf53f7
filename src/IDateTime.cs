/*
 * Supplies the current DateTime together with an IsException flag for callers to check.
 */
using System;
using UnityEngine;


public interface IDateTime
{
    bool IsException { get; }
    DateTime Now { get; }
}
