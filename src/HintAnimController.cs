/*
 * One coroutine field and a shake counter coordinate touch input, the hint-interactable event and
 * the animator. A touch release restarts the server-set delay. A press stops all coroutines and
 * stills the bubble. ShakeAnimEnd, called as each shake finishes, replays the shake until two have
 * run, then waits 8 s.
 */
using Pelvavik;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*提示气泡浮动动画；
屏幕操作时动画停止，抬起时重置计时器
游戏开始后经过服务器配置的提示时间时，启动浮动动画，浮动2次后停止该动画，再过8秒启动动画*/

public class HintAnimController : MonoBehaviour
{
    public Animator hintAnimator;
    private Coroutine coroutine;
    private bool hintEnable = false;
    private int hintShakeAnimCount = 0;
    /// <summary>
    /// Real time of the last touch release, 0 until the first release; GameView compares it with
    /// hintGuideTime when it logs a hint.
    /// </summary>
    public float HintIntervalTime { get; private set; } = 0;
    private float hintAnimIntervalTime = 15;
    private int ID_HINT_SHAKE = Animator.StringToHash("ShakeReady");
    private int ID_HINT_STILL = Animator.StringToHash("HintStill");

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            StopHintAnim();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            HintIntervalTime = Time.realtimeSinceStartup;
            StartHintAnimCoroutine();
        }
    }

    private void OnEnable()
    {
        hintEnable = true;
        StartHintAnimCoroutine();
    }

    private void Awake()
    {
        Singleton<HUIEventManager>.Instance.AddUIEventListener(enUIEventID.UI_Set_GameHitButtonInteractable, OnSetGameHitButtonInteractable);
    }

    private void OnDestroy()
    {
        Singleton<HUIEventManager>.Instance.RemoveUIEventListener(enUIEventID.UI_Set_GameHitButtonInteractable, OnSetGameHitButtonInteractable);
    }

    private IEnumerator HintAnimCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        // If hints are disabled when the delay ends, another full delay starts instead of a shake.
        if (!hintEnable)
        {
            StartHintAnimCoroutine();
            yield break;
        }
        PlayHintAnim();
    }

    private void StartHintAnimCoroutine()
    {
        // StartCoroutine cannot run on an inactive object, so the call is skipped; OnEnable starts
        // it again later.
        if (gameObject.activeInHierarchy)
        {
            if (coroutine != null) StopCoroutine(coroutine);
            coroutine = StartCoroutine(HintAnimCoroutine(MonoSingleton<ServerConfig>.GetInstance().ServerData.global.hintGuideTime));
        }
    }

    private void PlayHintAnim()
    {
        hintAnimator.Play(ID_HINT_SHAKE);
    }

    private void StopHintAnim()
    {
        // Also cancels any pending delay, and resetting the count means the next round shakes
        // twice again.
        StopAllCoroutines();
        hintAnimator.Play(ID_HINT_STILL);
        hintShakeAnimCount = 0;
    }

    private void OnSetGameHitButtonInteractable(HUIEvent hUIEvent)
    {
        hintEnable = hUIEvent.m_eventParams.bool_param1;
        if (hintEnable)
        {
            StartHintAnimCoroutine();
        }
        else
        {
            StopHintAnim();
        }
    }

    //外部调用
    public void ShakeAnimEnd()
    {
        LogUtil.Log("ShakeAnimEnd");
        hintShakeAnimCount++;
        if (hintShakeAnimCount >= 2)
        {
            StopHintAnim();
            // Starts the 8 s wait directly, because StartHintAnimCoroutine would use the server
            // delay instead.
            coroutine = StartCoroutine(HintAnimCoroutine(8));
        }
        else
        {
            PlayHintAnim();
        }
    }
}
