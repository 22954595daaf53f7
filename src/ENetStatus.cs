/// <summary>
/// Outcome of a network request: unknown, timeout, failure or success.
/// </summary>
public enum ENetStatus
{
    UNKNOWN,
    TIMEOUT,
    FAILURE,
    SUCCESS
}
