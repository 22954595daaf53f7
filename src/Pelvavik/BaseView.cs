using UnityEngine;

namespace Pelvavik
{
    /// <summary>
    /// A screen driven by ContextManager: entered when its context is pushed, paused and resumed
    /// while another context covers it, exited when popped.
    /// </summary>
    public abstract class BaseView : MonoBehaviour
    {
        public virtual void OnEnter(BaseContext context)
        {
            SetActive(true);
        }

        public virtual void OnExit(BaseContext context)
        {
            SetActive(false);
        }

        public virtual void OnPause(BaseContext context)
        {
        }

        public virtual void OnResume(BaseContext context)
        {
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        protected void UIPopSelf(UIType uiType)
        {
            Singleton<ContextManager>.Instance.Pop(uiType, true);
        }

        /// <summary>
        /// For a back button wired in a prefab ("onClick"): pops the context on top when it is this view's.
        /// </summary>
        protected void OnBtnBackClicked()
        {
            BaseContext top = Singleton<ContextManager>.Instance.PeekOrNull();
            if (top != null && Singleton<UIManager>.Instance.GetView(top.ViewType) == gameObject)
            {
                UIPopSelf(top.ViewType);
            }
        }
    }
}
