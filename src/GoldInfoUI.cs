/*
 * Keeps the coin bar's badge animation in step with shop state and pulses the gold icon when coins
 * arrive. Update polls about every 2 seconds. It picks the discount skeleton during a shop
 * promotion, otherwise the free skeleton when video ads remain today, otherwise it hides the
 * badge. It reinitializes the badge only when the chosen asset changes.
 */
using DG.Tweening;
using Spine.Unity;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GoldInfoUI : MonoBehaviour
{
    public Image goldImage;
    public SkeletonGraphic tagImage;
    public SkeletonDataAsset discount;
    public SkeletonDataAsset free;

    private float time = 0;

    void Update()
    {
        // time starts at 0, so the first check runs once Time.time passes 2.
        if(Time.time - time > 2)
        {
            time = Time.time;

            if (tagImage == null)
            {
                return;
            }

            if (IAPManager.IsDuringShopPoro() && discount != null)
            {
                // Returning early keeps the running animation from restarting on every poll.
                if (tagImage.skeletonDataAsset == discount)
                {
                    return;
                }
                tagImage.skeletonDataAsset = discount;
                tagImage.startingAnimation = "animation";
                tagImage.startingLoop = true;
                tagImage.Initialize(true);
                tagImage.gameObject.SetActive(true);
            }
            else if (GameData.GetVideoADCountForToday() > 0 && free != null)
            {
                if (tagImage.skeletonDataAsset == free)
                {
                    return;
                }
                tagImage.skeletonDataAsset = free;
                tagImage.startingAnimation = "animation";
                tagImage.startingLoop = true;
                tagImage.Initialize(true);
                tagImage.gameObject.SetActive(true);
            }
            else
            {
                tagImage.skeletonDataAsset = null;
                tagImage.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Loops a 0.1 s grow-and-shrink pulse enough times to cover animTime, rounding up. For 0.35 s,
    /// the division gives 3 loops, and since 0.35 &gt; 0.3 a fourth loop is added.
    /// </summary>
    public void showCoinReachAnim(float animTime)
    {
        float reachAnimTime = 0.1f;
        int loop = (int)(animTime / reachAnimTime);
        if (animTime > loop * reachAnimTime)
        {
            loop += 1;
        }
        var sequence = DOTween.Sequence();
        // Each half of the pulse takes 0.05 s, scaling to 1.4 and back to 1.
        sequence.Append(goldImage.transform.DOScale(1.4f, reachAnimTime / 2));
        sequence.Append(goldImage.transform.DOScale(1f, reachAnimTime / 2));
        sequence.SetLoops(loop);
    }
}
