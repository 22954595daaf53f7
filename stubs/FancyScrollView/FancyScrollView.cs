// Stand-in for FancyScrollView (not available here): the scroll view makes cells from its cell prefab, gives each
// visible cell its data and its position (0..1 across the view), and the position controller moves the scroll
// position over simulated time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FancyScrollView
{
    public class FancyScrollViewCell<TData, TContext> : MonoBehaviour where TContext : class
    {
        public int DataIndex { get; set; }
        internal bool IsVisible { get { return gameObject.activeSelf; } }
        public virtual void SetContext(TContext context) { }
        internal void SetVisible(bool visible) { gameObject.SetActive(visible); }
        public virtual void UpdateContent(TData itemData) { }
        public virtual void UpdatePosition(float position) { }
    }

    public class FancyScrollView<TData, TContext> : MonoBehaviour where TContext : class
    {
        [SerializeField] protected float cellInterval = 0.2f;
        [SerializeField] protected float cellOffset = 0.5f;
        [SerializeField] protected bool loop;
        [SerializeField] protected GameObject cellBase;
        [SerializeField] protected Transform cellContainer;

        protected List<TData> cellData = new List<TData>();
        protected TContext context;
        private readonly List<FancyScrollViewCell<TData, TContext>> cells = new List<FancyScrollViewCell<TData, TContext>>();
        private float currentPosition;

        protected void SetContext(TContext context)
        {
            this.context = context;
            foreach (var cell in cells) cell.SetContext(context);
        }

        protected void UpdateContents() { Refresh(currentPosition, true); }

        protected void UpdatePosition(float position) { Refresh(position, false); }

        private void Refresh(float position, bool contentsChanged)
        {
            currentPosition = position;
            if (cellBase == null || cellInterval <= 0) return;
            int visible = (int)Math.Ceiling(1 / cellInterval);
            while (cells.Count < visible)
            {
                var go = Instantiate(cellBase, cellContainer != null ? cellContainer : transform);
                go.SetActive(true);
                var cell = go.GetComponent<FancyScrollViewCell<TData, TContext>>();
                cell.SetContext(context);
                cell.SetVisible(false);
                cells.Add(cell);
            }
            // The data index shown at view position 0, then one cell every cellInterval.
            float first = position - cellOffset / cellInterval;
            int firstIndex = (int)Math.Ceiling(first);
            for (int i = 0; i < cells.Count; i++)
            {
                var cell = cells[i];
                int index = firstIndex + i, count = cellData == null ? 0 : cellData.Count;
                if (loop && count > 0) index = (index % count + count) % count;
                if (index < 0 || index >= count) { cell.SetVisible(false); continue; }
                if (contentsChanged || cell.DataIndex != index || !cell.IsVisible)
                {
                    cell.DataIndex = index;
                    cell.SetVisible(true);
                    cell.UpdateContent(cellData[index]);
                }
                cell.UpdatePosition((firstIndex + i - first) * cellInterval);
            }
        }
    }

    public class ScrollPositionController : MonoBehaviour
    {
        [SerializeField] private bool loop;

        private Action<float> onUpdatePosition;
        private int dataCount;
        private float position, from, to, duration, elapsed;
        private bool scrolling;

        public void OnUpdatePosition(Action<float> callback) { onUpdatePosition = callback; }

        public void SetDataCount(int count) { dataCount = count; }

        // Scrolls to the cell with an ease-out over the duration; a looping reel takes the shorter way round.
        public void ScrollTo(int index, float duration)
        {
            float target = index;
            if (loop && dataCount > 0)
            {
                float d = ((index - position) % dataCount + dataCount) % dataCount;
                target = position + (d > dataCount / 2f ? d - dataCount : d);
            }
            from = position;
            to = target;
            this.duration = duration;
            elapsed = 0;
            scrolling = true;
            if (duration <= 0) Step(0);
        }

        private void Update() { if (scrolling) Step(Time.deltaTime); }

        private void Step(float dt)
        {
            elapsed += dt;
            float t = duration > 0 ? Math.Min(elapsed / duration, 1) : 1;
            position = from + (to - from) * (1 - (1 - t) * (1 - t) * (1 - t));
            if (t >= 1) scrolling = false;
            if (onUpdatePosition != null) onUpdatePosition(position);
        }
    }
}
