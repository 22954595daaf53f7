/*
 * Deletes generated config and level-data files. It removes the game and data .bytes files and
 * their pb_ variants under the Resources root, the configversion and InnerSectionFileList files,
 * the Resources leveldata directory and the persistent Data directory.
 */
using UnityEngine;
using System.IO;

public class LevelsCacheClear
{
    public LevelsCacheClear()
    {
    }
    //清除Application.persistentDataPath缓存目录中的目录和文件
    public static void ClearCaches()
    {
        // Each file delete has its own try, so one failure, such as a locked file, does not stop
        // the remaining deletes. File.Delete itself does not throw when the file is absent.
        try
        {
            File.Delete(PathHelper.RES_GAME_FILENAME_WITHEXTENSION);
        }
        catch (System.Exception)
        {
        }

        try
        {
            File.Delete(PathHelper.RES_DATA_FILEPATH_WITHEXTENSION);
        }
        catch (System.Exception)
        {
            
        }

        try
        {
            File.Delete(PathHelper.PB_RES_GAME_FILENAME_WITHEXTENSION);
        }
        catch (System.Exception)
        {
        }

        try
        {
            File.Delete(PathHelper.PB_RES_DATA_FILEPATH_WITHEXTENSION);
        }
        catch (System.Exception)
        {

        }

        try
        {
            File.Delete(Path.Combine(Path.Combine(Application.dataPath, "Resources"), "configversion.bytes"));
        }
        catch (System.Exception) { }

        try
        {
            File.Delete(InnerSectionFileList.EDITRO_RES_FULL_NAME);
        }
        catch(System.Exception){}

        // The directory deletes are recursive and not wrapped in try, so a failure here propagates
        // and skips the success log.
        if (Directory.Exists(PathHelper.RES_LEVELSDATA_ROOT))
        {
            Directory.Delete(PathHelper.RES_LEVELSDATA_ROOT, true);
        }
        if (Directory.Exists(PathHelper.CACHE_GAME_DATA_DIRECTORY))
        {
            Directory.Delete(PathHelper.CACHE_GAME_DATA_DIRECTORY, true);
        }
        LogUtil.Log("清除缓存数据成功!!");
    }
}
