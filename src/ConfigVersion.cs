/*
 * Tracks two config version numbers, a game one and a server one, kept on disk as the text
 * "game|server". Initialize compares the cached copy with the copy in resources and deletes the
 * cache file when the resource copy is newer. GetConfigVersion loads the current file and lowers
 * both numbers by one on the first launch only. Save writes the text back to the editor resource
 * file or to the device cache, and equality and hashing use both numbers.
 */
using System;
using System.IO;
using System.Text;
using ProtoBuf;
using UnityEngine;
using UnityEngine.Assertions;

[ProtoContract]
public class ConfigVersion
{
    /// <summary>
    /// Protobuf tags 1 and 2 cover the binary form; the pipe-separated text from ToString is a
    /// separate format.
    /// </summary>
    [ProtoMember(1)]
    public int GameConfigVersion;
    [ProtoMember(2)]
    public int ServerConfigVersion;
    const string FileName = "configversion";
    const string ResFileExtension = ".bytes";
    const string CacheFileExtension = ".data";
    //编辑时构建目录
    static readonly string EditorResFullname = Path.Combine(Path.Combine(Application.dataPath, "Resources"), FileName + ResFileExtension);
    /// <summary>
    /// Initialize deletes this path, and Save writes to it outside the editor.
    /// </summary>
    static readonly string CacheFullname = Path.Combine(Path.Combine(Application.persistentDataPath, "Data"), FileName + CacheFileExtension);

    public ConfigVersion() {
        
    }

    public static ConfigVersion StringToConfigVersion(string strCv) {
        if (string.IsNullOrEmpty(strCv)) return null;
        ConfigVersion config = new ConfigVersion();
        // Empty pieces are dropped, so "3||5" still yields 3 and 5; fewer than two pieces throws
        // on strs[1], and non-numeric pieces make Convert throw.
        string[] strs = strCv.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        config.GameConfigVersion = Convert.ToInt32(strs[0]);
        config.ServerConfigVersion = Convert.ToInt32(strs[1]);
        return config;
    }

    static ConfigVersion BytesToConfigVersion(byte[] data) {
        if (data == null || data.Length <= 0) return null;
        return StringToConfigVersion(Encoding.UTF8.GetString(data)); ;
    }

    static bool _isInitialized = false;
    public static void Initialize() {
        if (_isInitialized) return;
        // The flag is set before the loading work, so a call that throws is not retried.
        _isInitialized = true;

        byte[] cacheData = MonoSingleton<ResourceLoader>.Instance.LoadConfigFromChache(FileName);
        byte[] resData = MonoSingleton<ResourceLoader>.Instance.LoadConfigFromResource(FileName);
        if (cacheData == null || cacheData.Length <= 0) return;

        ConfigVersion config = BytesToConfigVersion(cacheData);
        ConfigVersion newConfig = BytesToConfigVersion(resData);
        if (config == null) return;
        // One higher number in resources is enough: cache "3|5" with resource "4|5" or "3|6"
        // deletes the cache, while equal or lower numbers keep it.
        bool deleteCache = (newConfig.GameConfigVersion > config.GameConfigVersion || newConfig.ServerConfigVersion > config.ServerConfigVersion);
        if (!deleteCache) return;


        Debug.LogError("删除本地版本文件");
        //修改版本号，删除cache
        try
        {
            File.Delete(CacheFullname);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    public void Save() {
        string content = ToString();
        //编辑和真机运行环境不一样
        File.WriteAllText(Application.isEditor ? EditorResFullname : CacheFullname,content);
    }

    public static ConfigVersion GetConfigVersion()
    {
        // Stays 0|0 when the loaded data is null or empty; any exception returns null instead.
        var config = new ConfigVersion();
        try
        {
            byte[] configResData = MonoSingleton<ResourceLoader>.Instance.LoadConfig(FileName);
            Debug.Assert(configResData != null);
            if (configResData != null && configResData.Length > 0)
            {
                config = StringToConfigVersion(Encoding.UTF8.GetString(configResData));
                // 第一次进入游戏先减一 目的是拉升服务器配置版本低与本版本文件
                if (!PlayerPrefs.HasKey("FIRST_IN_KEY"))
                {
                    // On first launch only, a file holding "3|5" is returned as 2|4; the
                    // PlayerPrefs key then stops later calls from lowering the numbers again.
                    config.GameConfigVersion--;
                    config.ServerConfigVersion--;
                    PlayerPrefs.SetInt("FIRST_IN_KEY", 1);
                }
            }
        }
        catch (Exception e)
        {
            LogUtil.LogError(e);
            return null;
        }
        return config;
    }

    public override bool Equals(object obj) {
        if (obj == null) return false;
        ConfigVersion config = obj as ConfigVersion;
        if (config == null) return false;
        return config.GameConfigVersion == GameConfigVersion && config.ServerConfigVersion == ServerConfigVersion;
    }

    public override int GetHashCode() {
        // Wraps on overflow in the default unchecked context; (2, 4) hashes to 66.
        return GameConfigVersion * 31 + ServerConfigVersion;
    }

    public override string ToString() {
        return string.Format("{0}|{1}", GameConfigVersion, ServerConfigVersion);
    }
}
