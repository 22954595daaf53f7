using System;
using System.Collections;
using UnityEngine;

namespace Pelvavik
{
    /// <summary>
    /// A view with "OnEnter" and "OnExit" animator states; the hooks run when the state has played
    /// out. A new animation replaces one still playing, so its end hook never runs.
    /// </summary>
    public abstract class AnimateView : BaseView
    {
        [SerializeField]
        protected Animator _animator;

        private Coroutine mAnimCoroutine;

        private void Awake()
        {
            if (_animator == null)
            {
                _animator = GetComponent<Animator>();
            }
            OnAwake();
        }

        protected virtual void OnAwake()
        {
        }

        public override void OnEnter(BaseContext context)
        {
            SetActive(true);
            PlayAndWait("OnEnter", () => OnEnterAnimateEnd(context));
        }

        public override void OnExit(BaseContext context)
        {
            PlayAndWait("OnExit", () => OnExitAnimateEnd(context));
        }

        protected virtual void OnEnterAnimateEnd(BaseContext context)
        {
        }

        protected virtual void OnExitAnimateEnd(BaseContext context)
        {
        }

        protected void PlayAnimation(string state, int layer, float normTime)
        {
            _animator.Play(state, layer, normTime);
        }

        private void PlayAndWait(string state, Action onEnd)
        {
            if (mAnimCoroutine != null)
            {
                StopCoroutine(mAnimCoroutine);
                mAnimCoroutine = null;
            }
            if (_animator != null && gameObject.activeInHierarchy)
            {
                PlayAnimation(state, 0, 0f);
                mAnimCoroutine = StartCoroutine(WaitAnimationEnd(state, onEnd));
            }
            else
            {
                onEnd();
            }
        }

        private IEnumerator WaitAnimationEnd(string state, Action onEnd)
        {
            // The state starts on the next frame; it has ended once the animator is no longer in
            // it or has played it through.
            yield return null;
            while (_animator.GetCurrentAnimatorStateInfo(0).IsName(state) && _animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
            {
                yield return null;
            }
            mAnimCoroutine = null;
            onEnd();
        }
    }
}
