/// <summary>
/// Display states of the slot icon: Ready, NotReady, OneMoreSpin_icon and INIT.
/// </summary>
public enum SlotIconState
{
    Ready,
    NotReady,
    OneMoreSpin_icon,
    INIT
}
