/// <summary>
/// Listener that is told when the application quits.
/// </summary>
public interface iApplicationListener
{
    void OnApplicationQuit();
}
