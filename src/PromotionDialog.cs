/*
 * Shows a promotional image, hiding the ad banner while it is open, and logs show, click and close
 * events. show must run first, because it stores the URL that onClick opens. Both clicks end in
 * close, which brings the banner back, fires OnHide and destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PromotionDialog : MonoBehaviour
{
	public Action OnShow;
	public Action OnHide;

    public Image image;
    #region Settings

    private string gameUrl;
    #endregion

    void Start()
    {
    }

    void Update()
    {
    }

	public void show(string url, Sprite sprite)
	{
        AdsManager.Instance.hideBanner();
        image.sprite = sprite;
        gameUrl = url;
		this.gameObject.SetActive(true);

		if(OnShow != null)
		{
			OnShow();
		}


        // Stores the show time as whole milliseconds since the Unix epoch, as a string, before the
        // show event is posted.
        PromotionUtil.instance.timeStamp = System.Convert.ToInt64((System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();
        PromotionPost.postPromotionLogData(PromotionPost.EVENT_TYPE_SHOW);
    }

	public void onClick()
	{
        PromotionPost.postPromotionLogData(PromotionPost.EVENT_TYPE_CLICK);
        Application.OpenURL(gameUrl);
        
        close();
    }

	public void onCloseClick()
	{
        PromotionPost.postPromotionLogData(PromotionPost.EVENT_TYPE_CLOSE);
        close();
    }
    
        public void close()
	{
        AdsManager.Instance.reshowBanner();
        if (OnHide!=null)
		{
            OnHide();
		}
		// The dialog's object is destroyed rather than hidden, so each instance is shown only
		// once.
		Destroy(this.gameObject);
	}
}
