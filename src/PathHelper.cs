/*
 * Builds the file and directory paths for two stores. One is the persistent cache under
 * Application.persistentDataPath/Data, whose files end in .data. The other is the project
 * Resources folder under Environment.CurrentDirectory/Assets/Resources, whose files end in .bytes.
 * The static fields are initialized in declaration order, each built from fields above it, so
 * moving one above its sources would make Path.Combine receive null and fail type initialization.
 * InitDirecory creates the cache tree, level files follow gameType/gameType_section_N under a
 * leveldata folder in either store, and the url helpers map a download url's last segment onto
 * those folders.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

public sealed class PathHelper
{
    public static string VERSION_FILENAME = "version";
    public static string APP_IS_TEST_FILENAME = "app";

    public static string GAME_FILENAME = "game"; //配置全局配置信息文件名，如猜灯谜需要token信息
    public static string DATA_FILENAME = "data";
    public static string SECTIONS_DIRECTORY_NAME = "sections"; //除第一关外的其他游戏的sections目录名
    public static string LEVELDATA_DIRECTORY_NAME = "leveldata"; //第一关游戏的leveldata目录名
    public static string CACHE_FILE_EXTENSION = ".data"; //由于Unity对于.txt .json等文件无法实现热更新，故将所有配置文件换取.data为文件名，所有热更新文件最终都保存到此
    public static string RES_FILE_EXTENSION = ".bytes"; //资源目录Assets/Resources中的配置文件，需要将内包到App中，故为了防止Unity也管理这些配置文件，也为了防止这些文件与下载到路径中的重复，故将资源目录下的文件名扩展设为.bytes
    /// <summary>
    /// 配置文件总名
    /// </summary>
    public static readonly string GAME_DATA_FILENAME = "game.data";

    /// <summary>
    /// 根目录路径
    /// </summary>
    public static readonly string CACHE_ROOT_DIRECTORY = Application.persistentDataPath;

    /// <summary>
    /// 存放游戏持久化数据的根目录
    /// </summary>
    public static string CACHE_GAME_DATA_DIRECTORY = Path.Combine(CACHE_ROOT_DIRECTORY, "Data");

    //以下两个目录没有.data.也不暂时存放任何东西
    public static string VERSION_FILEPATH = Path.Combine(CACHE_ROOT_DIRECTORY, VERSION_FILENAME);
    public static string APP_IS_TEST_FILEPATH = Path.Combine(CACHE_ROOT_DIRECTORY, APP_IS_TEST_FILENAME);

    /// <summary>
    /// These readonly paths capture CACHE_GAME_DATA_DIRECTORY at type initialization, so
    /// reassigning that public field later does not move them.
    /// </summary>
    public static readonly string CACHE_GAME_DATA_FILEPATH = Path.Combine(CACHE_GAME_DATA_DIRECTORY, GAME_DATA_FILENAME);
    public static readonly string PB_CACHE_GAME_DATA_FILEPATH = Path.Combine(CACHE_GAME_DATA_DIRECTORY, "pb_" + GAME_DATA_FILENAME);

    /// <summary>
    /// /data目录下的一个文件夹，保存leveldata信息
    /// </summary>
    public static readonly string CACHE_LEVELDATA_ROOT = Path.Combine(CACHE_GAME_DATA_DIRECTORY, LEVELDATA_DIRECTORY_NAME);

    /// <summary>
    /// 本地Asserts/Resources目录
    /// </summary>
    public static readonly string RES_ROOT = Path.Combine(Path.Combine(Environment.CurrentDirectory, "Assets"), "Resources");

    /// <summary>
    /// 资源目录leveldata目录
    /// </summary>
    public static readonly string RES_LEVELSDATA_ROOT = Path.Combine(RES_ROOT, LEVELDATA_DIRECTORY_NAME);

    /// <summary>
    /// Res目录全局配置文件
    /// </summary>
    public static readonly string RES_GAME_FILEPATH = Path.Combine(RES_ROOT, GAME_FILENAME);
    public static readonly string RES_GAME_FILENAME_WITHEXTENSION = RES_GAME_FILEPATH + RES_FILE_EXTENSION;

    public static readonly string PB_RES_GAME_FILEPATH = Path.Combine(RES_ROOT, "pb_" + GAME_FILENAME);
    public static readonly string PB_RES_GAME_FILENAME_WITHEXTENSION = PB_RES_GAME_FILEPATH + RES_FILE_EXTENSION;

    public static readonly string RES_DATA_FILEPATH_WITHEXTENSION = Path.Combine(RES_ROOT, DATA_FILENAME) + RES_FILE_EXTENSION;
    /// <summary>
    /// The cache and Resources copies of the same file differ only by root and extension:
    /// data.bytes under Resources and data.data under Data.
    /// </summary>
    public static readonly string CACHE_DATA_FILEPATH = Path.Combine(CACHE_GAME_DATA_DIRECTORY, DATA_FILENAME) + CACHE_FILE_EXTENSION;

    public static readonly string PB_RES_DATA_FILEPATH_WITHEXTENSION = Path.Combine(RES_ROOT, "pb_" + DATA_FILENAME) + RES_FILE_EXTENSION;
    public static readonly string PB_CACHE_DATA_FILEPATH = Path.Combine(CACHE_GAME_DATA_DIRECTORY, "pb_" + DATA_FILENAME) + CACHE_FILE_EXTENSION;

    /// <summary>
    /// Res目录中服务器数据文件名
    /// </summary>
    public static string RES_SERVERDATA_FILEPATH
    {
        // Returns the bare file name data, with no directory or extension.
        get
        {
            return DATA_FILENAME;
        }
    }

    /// <summary>
    /// Cache目录中关卡数据路径
    /// </summary>
    /// <param name="gameType"></param>
    /// <param name="sectionId"></param>
    /// <returns></returns>
    /// 
    /// 关卡的存放目录规则
    /// 缓存/res/
    /// 缓存/data/
    /// 缓存/data/leveldata/   level数据放到了data目录下的一个叫leveldata的目录
    /// 缓存/data/leveldata/dotline
    /// 缓存/data/leveldata/dotline/dotline_section_1.data
    public static string GetCacheLevelPathName(string gameType, int sectionId)
    {
        // For example, GetCacheLevelPathName("Foo", 3) lower-cases the type and gives
        // <persistent>/Data/leveldata/foo/foo_section_3.data.
        return Path.Combine(CACHE_LEVELDATA_ROOT, GetLevelFileName(gameType, sectionId)) + CACHE_FILE_EXTENSION;
    }

    /// <summary>
    /// Res目录中关卡数据路径
    /// </summary>
    /// <param name="gameType"></param>
    /// <param name="sectionId"></param>
    /// <returns></returns>
    public static string GetResourceLevelPathName(string gameType, int sectionId)
    {
        // Uses the same relative name under the Resources leveldata root, but appends no
        // extension.
        return Path.Combine(RES_LEVELSDATA_ROOT, GetLevelFileName(gameType, sectionId));
    }

    private static string GetLevelFileName(string gameType, int sectionId)
    {
        // Lower-casing keeps one folder per game type whatever casing the caller uses; a null
        // gameType throws.
        return Path.Combine(gameType.ToLower(), gameType.ToLower() + "_" + "section" + "_" + sectionId);
    }

    /// <summary>
    /// Creates the cache root, Data and leveldata directories, parent first. The Resources
    /// leveldata folder is created only when running in the editor.
    /// </summary>
    public static void InitDirecory()
    {
        //创建持久化目录
        if (!Directory.Exists(CACHE_ROOT_DIRECTORY))
        {
            Directory.CreateDirectory(CACHE_ROOT_DIRECTORY);
        }

        if (!Directory.Exists(CACHE_GAME_DATA_DIRECTORY))
        {
            Directory.CreateDirectory(CACHE_GAME_DATA_DIRECTORY);
        }

        if (!Directory.Exists(CACHE_LEVELDATA_ROOT))
        {
            Directory.CreateDirectory(CACHE_LEVELDATA_ROOT);
        }

        if (Application.isEditor)
        {
            if (!Directory.Exists(RES_LEVELSDATA_ROOT))
            {
                Directory.CreateDirectory(RES_LEVELSDATA_ROOT);
            }
        }
    }

    /// <summary>
    /// Diagnostic dump of the main names and paths, one per line.
    /// </summary>
    public static string ToReadable()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(string.Format("VERSION_FILENAME(版本号文件名):{0}\n", VERSION_FILENAME));
        builder.Append(string.Format("GAME_FILENAME(game配置文件名):{0}\n", GAME_FILENAME));
        builder.Append(string.Format("SECTIONS_FILENAME(sectins目录名):{0}\n", SECTIONS_DIRECTORY_NAME));
        builder.Append(string.Format("LEVELDATA_DIRECTORY_NAME(leveldata目录名):{0}\n", LEVELDATA_DIRECTORY_NAME));
        builder.Append(string.Format("FILE_EXTENSION(文件后缀名):{0}\n", CACHE_FILE_EXTENSION));
        builder.Append(string.Format("GAME_DATA_FILENAME(game 文件名):{0}\n", GAME_DATA_FILENAME));
        builder.Append(string.Format("CACHE_ROOT_DIRECTORY(持久化数据跟目录):{0}\n", CACHE_ROOT_DIRECTORY));
        builder.Append(string.Format("CACHE_GAME_DATA_DIRECTORY(持久化数据目录):{0}\n", CACHE_GAME_DATA_DIRECTORY));
        builder.Append(string.Format("CACHE_GAME_DATA_FILEPATH(持久化数据game.data文件路径):{0}\n", CACHE_GAME_DATA_FILEPATH));
        builder.Append(string.Format("CACHE_LEVELS_PATH(持久化leveldata目录):{0}\n", CACHE_LEVELDATA_ROOT));
        builder.Append(string.Format("RES_GAME_FILEPATH(resource中game文件目录):{0}\n", RES_GAME_FILEPATH));
        return builder.ToString();
    }

    //根据下载URL获取文件名
    public static string GetFileNameFromUrl(string url)
    {
        try
        {
            // With no slash, LastIndexOf returns -1, so index is 0 and the whole url comes back. A
            // trailing slash gives an empty string, and for a/b/file1 the result is file1. A null
            // url fails, is logged, and the exception is rethrown.
            int index = url.LastIndexOf('/') + 1;
            return url.Substring(index, url.Length - index);
        }
        catch (Exception e)
        {
            LogUtil.LogError(string.Format("从url[{0}]中获取文件名异常", url));
            throw e;
        }
    }

    //根据下载URL获取相对路径
    public static string GetFileNameWithoutExtensionFromUrl(string url)
    {
        // Keeps the url's last segment unchanged, including any extension, and prefixes the
        // leveldata folder name to form a relative path.
        return Path.Combine(LEVELDATA_DIRECTORY_NAME, GetFileNameFromUrl(url));
    }

    public static string GetResFileNameFromUrl(string url)
    {
        return GetFileNameFromUrl(url) + RES_FILE_EXTENSION;
    }

    public static string GetCacheFileNameFromUrl(string url)
    {
        return GetFileNameFromUrl(url) + CACHE_FILE_EXTENSION;
    }

    /// <summary>
    /// Full Resources path: for a/b/file1 this is &lt;Resources&gt;/leveldata/file1.bytes. The
    /// cache counterpart below gives &lt;persistent&gt;/Data/leveldata/file1.data.
    /// </summary>
    public static string GetResFullNameFromUrl(string url)
    {
        return Path.Combine(RES_LEVELSDATA_ROOT, GetResFileNameFromUrl(url));
    }

    public static string GetCacheFullNameFromUrl(string url)
    {
        return Path.Combine(CACHE_LEVELDATA_ROOT, GetCacheFileNameFromUrl(url));
    }
}
