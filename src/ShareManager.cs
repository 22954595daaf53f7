/*
 * Produces share images and text and hands them to ShareUtil.ShareNative along with a link from
 * composeShareUrl. ShareLevelSettleMent instantiates a prefab, renders it through its own camera
 * into a RenderTexture and crops the centre; ShareImage grabs the whole screen at end of frame;
 * ShareResourceImage uses a bundled texture copied to persistent storage. Coroutines run on the
 * singleton instance, and each share entry logs an analytics share event.
 */
using System;
using System.Collections;
using Pelvavik.Analytics;
using System.IO;
using System.Linq;
using HedgehogTeam.EasyTouch;
using Pelvavik;
using UnityEngine;
using Object = UnityEngine.Object;

public class ShareManager : BaseMonoSingleton<ShareManager> {

    public enum shareFrom
    {
        Share = 1,
        AskFriend = 2,
        InviteFrends = 3,
    }

    private static readonly string shareLevelPrefabPath = "View/FacebookShareView";
    private const string SHARE_IMG_PATH = "share.png";
	private GameObject shareLevelGameObject;
    /// <summary>
    /// InitializRes loads the prefab only while this is false; a failed load leaves it false and is
    /// retried on the next call.
    /// </summary>
    private bool isInitialized => shareLevelGameObject != null;

    void InitializRes()
    {
        if (!isInitialized)
        {
            shareLevelGameObject = Resources.Load<GameObject>(shareLevelPrefabPath);
        }
    }

    /// <summary>
    /// The prefab must contain Camera, Canvas, Canvas/Image and the two texts under Canvas/Image,
    /// or the lookups throw. The level is shown 1-based: currentLevel 0 reads LV 1. The analytics
    /// state tells a level-up pass from a normal one.
    /// </summary>
    public static void ShareLevelSettleMent(bool levelUp)
    {
        MonoSingleton<ShareManager>.Instance.InitializRes();
        GameObject obj = Instantiate(MonoSingleton<ShareManager>.Instance.shareLevelGameObject);
        if (obj != null)
        {
            Transform t = obj.transform;
            Camera camera = t.Find("Camera").GetComponent<Camera>();
            RectTransform canvasTrans = t.Find("Canvas").GetComponent<RectTransform>();
            RectTransform imageTrans = t.Find("Canvas/Image").GetComponent<RectTransform>();
            UnityEngine.UI.Text gameName = t.Find("Canvas/Image/txtGameName").GetComponent<UnityEngine.UI.Text>();
            UnityEngine.UI.Text diffName = t.Find("Canvas/Image/txtDiff").GetComponent<UnityEngine.UI.Text>();
            gameName.text = LevelManager.gameName;
            diffName.text = string.Format("{0}\r\nLV {1}", LevelManager.getCurrentSection().difficulty, LevelManager.currentLevel + 1);
          
            string path = Path.Combine(Application.persistentDataPath, "levelsettlement_share.png");
                                                        
            MonoSingleton<ShareManager>.Instance.StartCoroutine(CaptureAndShare(obj, camera, canvasTrans.rect, imageTrans.rect, path, GetShareText(enShareType.levelpass)));
        }
        var parameters = new System.Collections.Generic.Dictionary<string, object>();
        parameters.Add("from", enShareType.levelpass.ToString());
        parameters.Add("state", levelUp ? "lvup_levelpass" : "normal_levelpass");
        Pelvavik.Analytics.PbAnalytics.LogAppEvent(enFirebase.share, parameters);
    }

    /// <summary>
    /// Yields once so the new object is in place before rendering. The crop is centred in the
    /// canvas: canvas 1080x1920 with image 900x1200 gives x = 90, y = 360, and odd differences
    /// truncate. Camera target and active RenderTexture are reset before the texture is destroyed;
    /// the instantiated object is destroyed only after sharing.
    /// </summary>
    private static IEnumerator CaptureAndShare(GameObject gameObject, Camera camera, Rect canvasRect, Rect captureRect, string path, string shareText)
    {
        yield return 1;    //用于等待进入栈

        int canvasWidth = (int)canvasRect.width;
        int canvasHeight = (int)canvasRect.height;
        RenderTexture renderTexture = new RenderTexture(canvasWidth, canvasHeight, 0);
        camera.targetTexture = renderTexture;
		camera.Render();
        
        RenderTexture.active = renderTexture;
        int width = (int)captureRect.width;
        int height = (int)captureRect.height;
        Texture2D texture = new Texture2D(width, height);  

        int x = (canvasWidth - width) / 2;
        int y = (canvasHeight - height) / 2;
        texture.ReadPixels(new Rect(x, y, width, height), 0, 0);    //从激活的renderTexture读取像素
        texture.Apply(); //应用像素到texture，如后续不修改Texture内容，设置flase释放内存
        byte[] bytes = texture.EncodeToPNG();   //将Texture编码为PNG
        Destroy(texture);
        
        camera.targetTexture = null;
        RenderTexture.active = null; //激活默认的renderTexture
        Destroy(renderTexture);
        
        File.WriteAllBytes(path, bytes);
        ShareUtil.ShareNative(shareText, path, composeShareUrl(enShareType.levelpass), string.Empty,false);

        Destroy(gameObject);
    }

    /// <summary>
    /// askfriend gets its own message; levelpass, setting and any other value share the other, and
    /// both append a newline and the link.
    /// </summary>
    public static string GetShareText(enShareType enShareType)
    {
        switch (enShareType)
        {
            case global::enShareType.askfriend:
                return MultiUtils.GetString("str_Only10people") + System.Environment.NewLine + composeShareUrl(enShareType);
            case global::enShareType.levelpass:
            case global::enShareType.setting:
                default:
                return MultiUtils.GetString("str_Ihavesolveda") + System.Environment.NewLine + composeShareUrl(enShareType);
        }
    }

    public static void ShareImage(string shareText, enShareType enShareType)
    {
        PbAnalytics.LogAppEvent(enFirebase.share, new System.Collections.Generic.Dictionary<string, object>() { { "from", enShareType.ToString() } });
        MonoSingleton<ShareManager>.Instance.StartCoroutine(CaptureScreenshot(shareText));
    }

	public static void ShareResourceImage(string shareText, enShareType enShareType)
	{
        PbAnalytics.LogAppEvent(enFirebase.share, "from", enShareType.ToString());
        string shareSubject = shareText;
		string shareContent = getShareFilePath(SHARE_IMG_PATH);
		string shareUrl = composeShareUrl(enShareType);
        bool isSettingEnter = enShareType == global::enShareType.setting;
        ShareUtil.ShareNative(shareSubject, shareContent, shareUrl, string.Empty, isSettingEnter);
	}

	/// <summary>
	/// An existing file is returned unchanged; the bundled share texture is encoded and written
	/// only when the file is missing, always under SHARE_IMG_PATH.
	/// </summary>
	private static string getShareFilePath(string originPath)
	{
		Texture2D textureFromLoad = Resources.Load<Texture2D>("share");
		string fullpath = Path.Combine(Application.persistentDataPath, SHARE_IMG_PATH);
		
		if (File.Exists(fullpath)) 
		{
			return fullpath;
		}
		byte[] bytes = textureFromLoad.EncodeToPNG();  //编码为PNG字节数组
		File.WriteAllBytes(fullpath, bytes);  //写入字节
		return fullpath;
	}


	/// <summary>
	/// Waits for end of frame so the screen holds a finished frame for ReadPixels; saves an RGB JPG
	/// over the same file each time, and the link is always built for askfriend.
	/// </summary>
	private static IEnumerator CaptureScreenshot(string shareText)
    {
        yield return new WaitForEndOfFrame();
        Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenShot.Apply();
        byte[] bytes = screenShot.EncodeToJPG();
        Destroy(screenShot);
        string filename = Application.persistentDataPath + "/" + "level_share" + ".jpg";
        File.WriteAllBytes(filename, bytes);
        ShareUtil.ShareNative(shareText, filename, composeShareUrl(enShareType.askfriend),string.Empty,false);
    }

    /// <summary>
    /// p is 2 on iPhone and 1 elsewhere, f is the enum's integer value: on iPhone with a value of 3
    /// the query is ?p=2&amp;f=3. ClientVersion.IsTestClient chooses the host.
    /// </summary>
    public static string composeShareUrl(enShareType from)
    {       
        string testUrl = "http://test.puzzle-service.example/api/puzzlebox/link";
		string onlineUrl = "http://www.puzzle-service.example/api/puzzlebox/link";
        int p = 1;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            p = 2;
        }
        return (ClientVersion.IsTestClient ? testUrl : onlineUrl) + "?p="+p+"&f="+((int)from);
    }

}
