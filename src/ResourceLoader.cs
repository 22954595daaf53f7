/*
 * Singleton that reads downloaded config bytes from the persistent Data directory, falling back to
 * a TextAsset of the same name in Resources. DATAFILE_ROOT is assigned only in onAwake, so it is
 * null until that runs, and Path.Combine throws on a null root.
 */
using UnityEngine;
using System.IO;

//管理服务器下载的文件存储和加载
public class ResourceLoader : BaseMonoSingleton<ResourceLoader>
{
    public readonly string DATA_EXTENSION = ".data";

    public static string DATAFILE_ROOT;

    protected override void onAwake()
    {
        DATAFILE_ROOT = Path.Combine(Application.persistentDataPath, "Data");
    }

    /// <summary>
    /// 得到缓存中的配置数据文件全称
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    private string getDataConfigFullName(string fileName)
    {
        return Path.Combine(DATAFILE_ROOT, fileName) + DATA_EXTENSION;
    }


    /// <summary>
    /// 得到资源目录下数据文件名，该方法做保留
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    private string getDataConfigFileName(string fileName)
    {
        return fileName;
    }

    private string getLevelConfigFullName(string fileName)
    {
        // Level files live in a leveldata subfolder of the Data root. This variant appends .data,
        // and getLevelConfigFileName below does not.
        return Path.Combine(Path.Combine(DATAFILE_ROOT, "leveldata"), fileName) + DATA_EXTENSION;
    }

    private string getLevelConfigFileName(string fileName)
    {
        return Path.Combine(Path.Combine(DATAFILE_ROOT, "leveldata"), fileName);
    }

    //Cache->Resource
    public byte[] LoadConfig(string fileName)
    {
        LogUtil.LogError("Load Server Config ,尝试读取Chache数据");
        byte[] data = LoadConfigFromChache(fileName);
        // A cached file of zero bytes counts as missing, so the Resources copy is used instead.
        if (data == null || data.Length <= 0)
        {
            LogUtil.LogError("Load Server Config ,尝试读取Res数据");
            data = LoadConfigFromResource(fileName);
        }

        // When both sources fail, the result is null or an empty array after logging, so callers
        // must check it.
        if (data == null || data.Length <= 0)
        {
            LogUtil.LogError("Load Server Config ,尝试读取数据失败");
            Debug.LogError("ResourceLoader.LoadConfig failured:" + fileName);
        }

        return data;
    }

    /// <summary>
    /// Looks up &lt;Data&gt;/&lt;fileName&gt;.data; a null or empty name returns null before any
    /// path is built.
    /// </summary>
    public byte[] LoadConfigFromChache(string fileName)
    {
        if (string.IsNullOrEmpty(fileName))
            return null;
        string fullName = getDataConfigFullName(fileName);
        if (File.Exists(fullName))
        {
            return File.ReadAllBytes(fullName);
        }
        return null;
    }

    public byte[] LoadConfigFromResource(string filename)
    {
        // Resources.Load takes the name without extension, so a name.bytes file in Resources is
        // found as name. Unity's implicit bool on t is false when nothing was loaded.
        TextAsset t = Resources.Load<TextAsset>(filename);
        if (t)
        {
            return t.bytes;
        }
        return null;
    }
}
