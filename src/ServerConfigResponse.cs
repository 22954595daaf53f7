/// <summary>
/// Answer of the settings request: data is absent when the client already has the latest.
/// </summary>
public class ServerConfigResponse
{
    public ServerData data;
}
