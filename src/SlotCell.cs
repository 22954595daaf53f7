/*
 * A scroll-view cell that shows one reward's text and icon and sets its pose from scroll position,
 * not from time. The view gives it a shared context, then calls UpdateContent with data and
 * UpdatePosition with a position. A button press goes back to the view through the context's
 * OnPressedCell callback.
 */
using FancyScrollView;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SlotCell : FancyScrollViewCell<SlotScrollData, SlotScrollContext>
{
    [SerializeField] private Text txtName;
    [SerializeField] private StatuImage imgRewardIco;
    [SerializeField] private Button button;
    [SerializeField] Animator animator;
    static readonly int scrollTriggerHash = Animator.StringToHash("scroll");
    SlotScrollContext context;
    float currentPosition;

    void Start()
    {
        button.onClick.AddListener(OnPressedCell);
        UpdatePosition(0f);
    }

    /// <summary>
    /// Set context
    /// </summary>
    public override void SetContext(SlotScrollContext _context)
    {
        context = _context;
    }

    public override void UpdateContent(SlotScrollData itemData)
    {
        txtName.text = itemData.RewardStr;
        imgRewardIco.SetSprite(CoreExtension.GetRewardIco(itemData.RewardStr));
    }

    public override void UpdatePosition(float position)
    {
        currentPosition = position;
        // The position is used as the normalized time of the "scroll" state, and the animator is
        // then frozen, so the pose follows scrolling only. For example, 0.5 shows the clip's
        // midpoint.
        animator.Play(scrollTriggerHash, -1, position);
        animator.speed = 0;
    }

    void OnPressedCell()
    {
        // A press that comes before SetContext has run is ignored.
        if (context != null)
        {
            context.OnPressedCell(this);
        }
    }
}
