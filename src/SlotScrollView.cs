/*
 * Drives a reel of slot cells. The position controller reports scroll positions back to the view's
 * UpdatePosition. While spinning, a coroutine keeps scrolling to the next index, and each step's
 * duration eases from startSpeed toward endLoopSpeed. UpdateData must fill cellData before a spin,
 * because the loop walks through it. Pressing a cell scrolls to that cell and stores it as the
 * context's selected index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FancyScrollView;
using UnityEngine;

public class SlotScrollView : FancyScrollView<SlotScrollData, SlotScrollContext>
{
    [SerializeField] private ScrollPositionController scrollPositionController;

    private int nextIndex = 0;

    bool isSpin;
    Coroutine coroutine;

    float delay = 0.1f;
    [SerializeField] private float startSpeed = 0.4f;
    [SerializeField] private float intervalSpeed = 10.0f;
    [SerializeField] private float endLoopSpeed = 0.25f;

    private void Awake()
    {
        scrollPositionController.OnUpdatePosition(UpdatePosition);
        SetContext(new SlotScrollContext()
        {
            OnPressedCell = OnPressedCell
        });
    }

    public bool IsSpin
    {
        get { return isSpin; }
        private set
        {
            isSpin = value;
            // Any running loop is stopped first. Setting true twice therefore restarts one loop
            // with t back at zero instead of running two, and setting false only stops it. This
            // stops every coroutine on this component.
            StopAllCoroutines();
            if (value)
            {
                coroutine = StartCoroutine(LoopSpin());
            }
        }
    }

    IEnumerator LoopSpin()
    {
        float t = 0;
        while (isSpin)
        {
            // Lerp clamps t. With deltaTime 0.02 and the default intervalSpeed of 10, t grows by
            // 0.2 per step: the first step takes 0.4 s, and from the sixth step on each step takes
            // 0.25 s.
            var realDelay = Mathf.Lerp(startSpeed, endLoopSpeed, t);
            t += Time.deltaTime * intervalSpeed;
            scrollPositionController.ScrollTo(nextIndex, realDelay);
            yield return new WaitForSeconds(realDelay);
            // The index advances only after the wait, so the scroll just issued gets its full
            // duration before the next target is picked.
            nextIndex = cellData.GetNextIndex(nextIndex);
        }
    }

    public void UpdateData(List<SlotScrollData> data)
    {
        cellData = data;
        scrollPositionController.SetDataCount(cellData.Count);
        UpdateContents();
    }

    void OnPressedCell(SlotCell cell)
    {
        scrollPositionController.ScrollTo(cell.DataIndex, 0.4f);
        context.SelectedIndex = cell.DataIndex;
        UpdateContents();
    }

    public void BeginSpin(bool isSpin)
    {
        IsSpin = isSpin;
    }
}
