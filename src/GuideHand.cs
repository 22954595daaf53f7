/*
 * Drives a tutorial hand sprite with DOTween sequences that tap at a point or follow a path,
 * swapping between the normal and pressed sprites. The hand is shown and hidden by setting the
 * SpriteRenderer color to white or clear, not by deactivating the object. Each sequence is kept
 * alive after it finishes and stored in currentSequence. When it finishes, it hides the hand, and
 * a coroutine restarts it one second later, so the hint repeats until StopGuideAnim kills it. The
 * Coroutine variants only wait for a delay before building a sequence.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GuideHand : MonoBehaviour
{
    public Sprite fingerNormal;
    public Sprite fingerClick;

    /// <summary>
    /// Only the most recent sequence and coroutine are remembered, so StopGuideAnim acts on just
    /// those.
    /// </summary>
    Sequence currentSequence;
    Coroutine currentCoroutine;

    public void ShowNormal()
    {
        GetComponent<SpriteRenderer>().sprite = fingerNormal;
    }

    public void ShowClick()
    {
        GetComponent<SpriteRenderer>().sprite = fingerClick;
    }

    /// <summary>
    /// Runs between loops: after the delay the hand reappears and the stored sequence replays from
    /// its start.
    /// </summary>
    IEnumerator LoopAnimCoroutine(float delay = 1f)
    {
        yield return new WaitForSeconds(delay);

        ShowHand();
        if (currentSequence != null) currentSequence.Restart();
    }


    private void StartLoopCoroutine()
    {
        currentCoroutine = StartCoroutine(LoopAnimCoroutine());

    }

    public Sequence StartTapAnim(Vector3 position, float duration = 1.5f)
    {
        Sequence tapSequence = DOTween.Sequence();
        tapSequence.OnStart(() => {
            ShowHand();
            transform.position = position;
            ShowNormal();
        });
        // The duration is split into three equal phases, 0.5 seconds each with the default 1.5:
        // normal, then pressed, then normal again before the loop.
        duration /= 3.0f;
        Tween pauseTween = GuideHand.EmptyTweenAnim(duration);
        pauseTween.OnComplete(()=>{
            ShowClick();
        });
        tapSequence.Append( pauseTween );
        pauseTween = GuideHand.EmptyTweenAnim(duration);
        pauseTween.OnComplete(()=>{
            ShowNormal();
        });
        tapSequence.Append( pauseTween );
        Tweener endTween = GuideHand.EmptyTweenAnim(duration);
        tapSequence.Append(endTween);
        tapSequence.OnComplete(() => {
            HideHand();
            StartLoopCoroutine();
        });
        // Auto-kill is off so that LoopAnimCoroutine can restart the finished sequence. Only
        // StopGuideAnim kills it.
        tapSequence.SetAutoKill(false);
        currentSequence = tapSequence;
        return tapSequence;
    }

    /// <summary>
    /// A tween with a no-op setter, used only as a timed gap inside a sequence.
    /// </summary>
    public static Tweener EmptyTweenAnim(float duration){
        return DOTween.To(()=>0, value=>{return;}, 1, duration);
    }

    public void StartTapAnimCoroutine(Vector3 position, float duration = 1.5f, float delay = 1f)
    {
        currentCoroutine = StartCoroutine(TapAnimCoroutine(position, duration, delay));

    }
    IEnumerator TapAnimCoroutine(Vector3 position, float duration = 1.5f, float delay = 1f)
    {
        yield return new WaitForSeconds(delay);
        StartTapAnim(position, duration);
    }

    /// <summary>
    /// The path needs at least one point, which is used as the start position. Timeline: 0.5 s
    /// normal, 0.5 s pressed, the linear move over moveDuration while pressed, 0.5 s pressed, then
    /// 0.5 s normal. The default total is 2.5 seconds.
    /// </summary>
    public Sequence StartMoveAnim(Vector3[] path, float moveDuration=0.5f)
    {
        Sequence moveSequence = DOTween.Sequence();
        moveSequence.OnStart(() => {
            ShowHand();
            transform.position = path[0];
            ShowNormal();
        });

        float duration = 0.5f;
        Tween pauseTween = DOTween.To(()=>0, value=>{return;}, 1, duration);
        moveSequence.Append(pauseTween);
        pauseTween.OnComplete(()=>{
            ShowClick();
        });
        pauseTween = DOTween.To(()=>0, value=>{return;}, 1, duration);
        moveSequence.Append( pauseTween );

        Tween moveTween = transform.DOPath(path, moveDuration, PathType.Linear).SetEase(Ease.Linear);
        moveSequence.Append(moveTween);

        pauseTween = DOTween.To(()=>0, value=>{return;}, 1, duration);
        moveSequence.Append(pauseTween);
        pauseTween.OnComplete(()=>{
            ShowNormal();
        });

        Tweener endTween = DOTween.To(()=>0, value=>{return;}, 1, duration);
        moveSequence.Append(endTween);

        moveSequence.OnComplete(() => {
            HideHand();
            StartLoopCoroutine();
        });
        moveSequence.SetAutoKill(false);
        currentSequence = moveSequence;
        return moveSequence;
    }
    public void StartMoveAnimCoroutine(Vector3[] path, float moveDuration=0.5f, float delay = 1f)
    {
        currentCoroutine = StartCoroutine(MoveAnimCoroutine(path, moveDuration, delay));

    }
    IEnumerator MoveAnimCoroutine(Vector3[] path, float moveDuration, float delay)
    {

        yield return new WaitForSeconds(delay);
        StartMoveAnim(path, moveDuration);

    }

    public void StartMoveOnlyAnimCoroutine(Vector3[] path, float moveDuration=0.5f, float delay = 1f)
    {
        currentCoroutine = StartCoroutine(MoveOnlyAnimCoroutine(path, moveDuration, delay));

    }
    IEnumerator MoveOnlyAnimCoroutine(Vector3[] path, float moveDuration, float delay)
    {

        yield return new WaitForSeconds(delay);
        StartOnlyMoveAnim(path, moveDuration);

    }
    /// <summary>
    /// Like StartMoveAnim, but the pressed sprite is never shown and the closing pause is dropped.
    /// The default total is 0.5 + 0.5 + 0.5 = 1.5 seconds.
    /// </summary>
    public Sequence StartOnlyMoveAnim(Vector3[] path, float moveDuration=0.5f)
    {
        Sequence moveSequence = DOTween.Sequence();
        moveSequence.OnStart(() => {
            ShowHand();
            transform.position = path[0];
            ShowNormal();
        });

        float duration = 0.5f;
        Tween pauseTween = DOTween.To(()=>0, value=>{return;}, 1, duration);
        moveSequence.Append(pauseTween);

        pauseTween.OnComplete(()=>{
            ShowNormal();
        });
        Tween moveTween = transform.DOPath(path, moveDuration, PathType.Linear).SetEase(Ease.Linear);
        moveSequence.Append(moveTween);

        pauseTween = DOTween.To(()=>0, value=>{return;}, 1, duration);
        moveSequence.Append(pauseTween);
        pauseTween.OnComplete(()=>{
            ShowNormal();
        });
        moveSequence.OnComplete(() => {
            HideHand();
            StartLoopCoroutine();
        });
        moveSequence.SetAutoKill(false);
        currentSequence = moveSequence;
        return moveSequence;
    }

    /// <summary>
    /// Kills the stored sequence, hides the hand and stops the stored coroutine, which may be
    /// either a pending start or the loop delay.
    /// </summary>
    public void StopGuideAnim()
    {
        if (currentSequence != null)
        {
            currentSequence.Kill();
        }
        HideHand();
        if (currentCoroutine != null) StopCoroutine(currentCoroutine);

    }

    public void HideHand()
    {
        gameObject.GetComponent<SpriteRenderer>().color = Color.clear;
    }

    public void ShowHand()
    {
        gameObject.GetComponent<SpriteRenderer>().color = Color.white;
    }

    /// <summary>
    /// Returns false during the one-second gap between loops, because the finished sequence is not
    /// playing then.
    /// </summary>
    public bool IsAnimRunning(){
        return (currentSequence != null && currentSequence.IsPlaying());
    }
}
