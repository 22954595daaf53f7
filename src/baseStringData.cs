using System.Runtime.Serialization;

/// <summary>
/// Base of saved JSON records: Init runs after loading, to bring old formats up to date.
/// </summary>
public abstract class baseStringData
{
    protected abstract void Init();

    [OnDeserialized]
    private void OnDeserialized(StreamingContext context)
    {
        Init();
    }
}
