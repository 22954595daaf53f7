/// <summary>
/// Where content is loaded from: the cache or resources.
/// </summary>
public enum enLoadType
{
    Cache,
    Resource
}
