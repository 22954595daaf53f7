/*
 * Turns an image URL into a Sprite through three levels, tried in order: an in-memory cache, a JPG
 * file on disk, and a download. The file and the cache entry are both keyed by url.GetHashCode().
 * A download saves its result to disk, so a later loadImage for the same URL after the memory
 * entry is gone takes the local path. Work runs as coroutines on the MonoBehaviour the caller
 * passes in, and the result always comes back through the OnImageLoadFinish callback.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using LruPromotion;

public class PromotionImageLoader
{

    public delegate void OnImageLoadFinish(string url,Sprite sprite);

    public static int RETRY_COUNT = 3;
    public static int DOWNLOAD_TIME_OUT = 10;

    /// <summary>
    /// Built with 5, and keyed by the URL's hash rather than by the URL string.
    /// </summary>
    private LRUCache<int, Sprite> spriteCache = new LRUCache<int, Sprite>(5);

    public static PromotionImageLoader instance = new PromotionImageLoader();
    

    /// <summary>
    /// Creates the folder up front, because File.WriteAllBytes in DownloadImage does not create
    /// missing directories.
    /// </summary>
    public PromotionImageLoader()
    {

        string path = Application.persistentDataPath + "/ImageCache/";

        if(!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    public string path
    {
        get
        {
            return Application.persistentDataPath + "/ImageCache/"; 
        }
    }

    /// <summary>
    /// On a memory hit the callback runs synchronously, before loadImage returns. On a disk or
    /// network path it runs later, from the coroutine.
    /// </summary>
    public void loadImage(MonoBehaviour monoBehaviour,string url,OnImageLoadFinish onImageLoadFinish)
    {

        Sprite sprite;

        if (spriteCache.ContainsKey(url.GetHashCode()))
        {
            spriteCache.TryGet(url.GetHashCode(),out sprite);
            onImageLoadFinish(url,sprite);
        }
        else
        {
            if (!File.Exists(path + url.GetHashCode()))
            {
                monoBehaviour.StartCoroutine(DownloadImage(url, onImageLoadFinish));
            }
            else
            {
                monoBehaviour.StartCoroutine(LoadLocalImage(url, onImageLoadFinish));
            }
        }
    }

    /// <summary>
    /// Tries the request up to RETRY_COUNT times. Network errors, undecodable bytes and exceptions
    /// each count as one failure. If every try fails, the callback gets (null, null), which callers
    /// treat as failure.
    /// </summary>
    private IEnumerator DownloadImage(string url,OnImageLoadFinish onImageLoadFinish)
    {
        int failCount = 0;
        bool isLoad = false;

        while (!isLoad && failCount < RETRY_COUNT)
        {
            UnityWebRequest webRequest = UnityWebRequest.GetTexture(url);
            webRequest.timeout = DOWNLOAD_TIME_OUT;
            yield return webRequest.Send();

            if(webRequest.isError)
            {
                webRequest.Dispose();
                failCount++;
                continue;
            }

            try
            {
                Texture2D myTexture = new Texture2D(256, 256);
                myTexture.wrapMode = TextureWrapMode.Repeat;

                // The continue here still runs the finally block, so the request is disposed
                // before the next attempt.
                if (!myTexture.LoadImage(webRequest.downloadHandler.data))
                {
                    failCount++;
                    continue;
                }

                //save file
                byte[] byteArray = myTexture.EncodeToJPG();

                // The file is the texture re-encoded as JPG, not the original bytes.
                File.WriteAllBytes(path + url.GetHashCode(), byteArray);
                Sprite sprite = Sprite.Create(myTexture, new Rect(0, 0, myTexture.width, myTexture.height), new Vector2(0, 0));
                spriteCache.Set(url.GetHashCode(), sprite);

                isLoad = true;
                onImageLoadFinish(url,sprite);

                break;
            }
            catch (Exception e)
            {
                failCount++;
            }
            finally
            {
                webRequest.Dispose();
            }
        }

        if (!isLoad)
        {
            onImageLoadFinish(null,null);
        }
    }

    private IEnumerator LoadLocalImage(string url,OnImageLoadFinish onImageLoadFinish)
    {
        // Reads the same hash-named file that DownloadImage wrote. The result is cached in memory
        // so the next call is served synchronously.
        string filePath = "file:///" + path + url.GetHashCode();

        //WWW 访问本地文件
        WWW www = new WWW(filePath);
        yield return www;

        Texture2D texture = www.texture;
        www.Dispose();
        //创建一个sprite
        Sprite sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0, 0));

        spriteCache.Set(url.GetHashCode(), sprite);

        onImageLoadFinish(url,sprite);
    }
}
