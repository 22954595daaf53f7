using System.IO;

/// <summary>
/// File writes that create the parent folder first.
/// </summary>
public static class FileHelper
{
    public static void WriteAllText(string path, string text)
    {
        CreateParent(path);
        File.WriteAllText(path, text);
    }

    public static void WriteAllBytes(string path, byte[] bytes)
    {
        CreateParent(path);
        File.WriteAllBytes(path, bytes);
    }

    /// <summary>
    /// Deletes the downloaded configs and level files under persistentDataPath/Data.
    /// </summary>
    public static void DeleteAllCacheFiles()
    {
        if (Directory.Exists(PathHelper.CACHE_GAME_DATA_DIRECTORY))
        {
            Directory.Delete(PathHelper.CACHE_GAME_DATA_DIRECTORY, true);
        }
    }

    private static void CreateParent(string path)
    {
        string directory = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(directory))
        {
            Directory.CreateDirectory(directory);
        }
    }
}
