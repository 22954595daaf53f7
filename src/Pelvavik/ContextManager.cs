using System.Collections.Generic;
using UnityEngine;

namespace Pelvavik
{
    /// <summary>
    /// The UI stack. Pushing a context pauses the view below and enters the context's view;
    /// popping exits it and resumes the view that comes back on top. A view object without a
    /// BaseView (a screen whose class is not in the game) is only shown and hidden.
    /// </summary>
    public class ContextManager : Singleton<ContextManager>
    {
        private readonly List<BaseContext> mContexts = new List<BaseContext>();

        private BaseContext mPopPreContext;

        /// <summary>
        /// A context for the view already on top replaces the one there: the view exits and enters
        /// again with the new context.
        /// </summary>
        public void Push(BaseContext context)
        {
            BaseContext top = PeekOrNull();
            if (top != null && top.ViewType == context.ViewType)
            {
                mContexts.RemoveAt(mContexts.Count - 1);
                Exit(top);
            }
            else if (top != null && GetView(top) != null)
            {
                GetView(top).OnPause(top);
            }
            mContexts.Add(context);
            BaseView view = GetView(context);
            if (view != null)
            {
                view.OnEnter(context);
            }
            else
            {
                GetObject(context).SetActive(true);
            }
        }

        /// <summary>
        /// Pops the uppermost context of that view, wherever it is in the stack. The view below is
        /// resumed when the popped one was on top and resume is set.
        /// </summary>
        public void Pop(UIType uiType, bool resume)
        {
            int index = mContexts.FindLastIndex(c => c.ViewType == uiType);
            if (index < 0)
            {
                return;
            }
            BaseContext context = mContexts[index];
            mContexts.RemoveAt(index);
            mPopPreContext = context;
            Exit(context);
            BaseContext top = PeekOrNull();
            if (resume && index == mContexts.Count && top != null && GetView(top) != null)
            {
                GetView(top).OnResume(top);
            }
        }

        /// <summary>
        /// Exits every context from the top down, except those of the listed views.
        /// </summary>
        public void PopAll(List<UIType> except = null)
        {
            List<BaseContext> popped = mContexts.FindAll(c => except == null || !except.Contains(c.ViewType));
            mContexts.RemoveAll(popped.Contains);
            for (int i = popped.Count - 1; i >= 0; i--)
            {
                mPopPreContext = popped[i];
                Exit(popped[i]);
            }
        }

        public BaseContext PeekOrNull()
        {
            return mContexts.Count > 0 ? mContexts[mContexts.Count - 1] : null;
        }

        /// <summary>
        /// The context popped last, so a resumed view can tell what closed above it.
        /// </summary>
        public BaseContext GetPopPreContext()
        {
            return mPopPreContext;
        }

        public bool IsTargetContext(BaseContext context)
        {
            BaseContext top = PeekOrNull();
            return top != null && top.ViewType == context.ViewType;
        }

        private void Exit(BaseContext context)
        {
            BaseView view = GetView(context);
            if (view != null)
            {
                view.OnExit(context);
            }
            else
            {
                GetObject(context).SetActive(false);
            }
        }

        private static GameObject GetObject(BaseContext context)
        {
            return Singleton<UIManager>.Instance.GetView(context.ViewType);
        }

        private static BaseView GetView(BaseContext context)
        {
            return GetObject(context).GetComponent<BaseView>();
        }
    }
}
