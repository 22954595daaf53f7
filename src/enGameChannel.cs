/// <summary>
/// Distribution channel of the build: AC or Official.
/// </summary>
public enum enGameChannel
{
    AC,
    Official
}
