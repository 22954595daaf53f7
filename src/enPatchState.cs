/// <summary>
/// Result of a patch step: success or failure.
/// </summary>
public enum enPatchState
{
    Success,
    Failed
}
