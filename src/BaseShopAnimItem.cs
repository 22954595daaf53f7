/*
 * Plays a shop item's enter or exit animation after a delay: the Animator is cached in Start, and
 * the Start methods schedule a private method by name through Invoke, which then plays the hashed
 * state.
 */
using UnityEngine;

public class BaseShopAnimItem : BaseShopItem
{
    private Animator animator;
    private int ID_ENTER_ANIM = Animator.StringToHash("ShopItemEnter");
    private int ID_EXIT_ANIM = Animator.StringToHash("ShopItemExit");

    protected virtual void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void StartEnterAnim(float delay)
    {
        Invoke("PlayEnterAnim", delay);
    }

    private void PlayEnterAnim()
    {
        PlayAnimation(ID_ENTER_ANIM);
    }

    public void StartExitAnim(float delay)
    {
        Invoke("PlayExitAnim", delay);
    }

    private void PlayExitAnim()
    {
        PlayAnimation(ID_EXIT_ANIM);
    }

    protected void PlayAnimation(int id)
    {
        animator.Play(id);
    }
}
