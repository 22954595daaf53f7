using System;

/// <summary>
/// Holds the cloud settings: pb_data from the download cache, else the copy bundled in Resources.
/// </summary>
public class ServerConfig : MonoSingleton<ServerConfig>
{
    private const string FILE_NAME = "pb_data";
    private ServerData mServerData;

    public ServerData ServerData
    {
        get { return mServerData; }
    }

    public ServerData GetServerData()
    {
        return mServerData;
    }

    /// <summary>
    /// Calls onDone at once, with null when no readable settings exist.
    /// </summary>
    public void Initialize(bool isTest, Action<ServerData> onDone, bool useLog)
    {
        ResourceLoader loader = MonoSingleton<ResourceLoader>.Instance;
        mServerData = Load(loader.LoadConfig(FILE_NAME)) ?? Load(loader.LoadConfigFromResource(FILE_NAME));
        if (useLog)
        {
            LogUtil.Log(string.Format("[TestInfo]ServerConfig isTest:{0} version:{1}", isTest, mServerData == null ? -1 : mServerData.version));
        }
        if (onDone != null)
        {
            onDone(mServerData);
        }
    }

    private static ServerData Load(byte[] data)
    {
        if (data == null || data.Length <= 0)
        {
            return null;
        }
        try
        {
            return ProtobufHelper.DeserializeObject<ServerData>(data);
        }
        catch (Exception e)
        {
            LogUtil.LogError("ServerConfig load failed:" + e);
            return null;
        }
    }
}
