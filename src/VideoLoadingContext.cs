using System;
using Pelvavik;

/// <summary>
/// onClosed runs only when the player closes the loading dialog, not when the caller pops it.
/// </summary>
public class VideoLoadingContext : BaseContext
{
    public Action onClosed;

    public VideoLoadingContext(Action onClosed) : base(UIType.VideoLoadingView)
    {
        this.onClosed = onClosed;
    }
}
