/*
 * Holds what the slot scroll view shares with its cells: the press callback and a selected data
 * index.
 */
using System;

public class SlotScrollContext
{
    public Action<SlotCell> OnPressedCell;
    public int SelectedIndex;
}
