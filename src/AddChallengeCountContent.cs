/*
 * A BaseContext built with UIType.AddChallengeCountView and nothing of its own.
 */
using Pelvavik;

public class AddChallengeCountContent : BaseContext
{
    public AddChallengeCountContent() : base(UIType.AddChallengeCountView)
    {
    }
}
