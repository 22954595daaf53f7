/*
 * Runs a rewarded-video button with a daily remaining-views count. Awake subscribes to
 * AdsManager's completion and close events, and OnDestroy unsubscribes. OnEnable loads today's
 * count and, when it is positive, starts a coroutine that refreshes the icon every second from ad
 * readiness. A click with no views left shows a limit toast; otherwise it fires
 * OnWatchVideoClicked and shows the ad if one is loaded. Ad events are matched by the videoFrom
 * name. Completion sets ShouldAddCoinByAd, and close decrements the count, raises OnVideoEnded,
 * then clears the flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Blendoku;

public class VideoADButtonHasEvent : MonoBehaviour
{
	static public float	DEFAULT_DELAY_TIME = 0.5f;
	
	public bool useTodayCount = true;
	public Sprite spriteOn;

	public Sprite spriteOff;
	
	public Sprite spriteNoReady;	
	
	public Image imgVideoCount;
	
	public Text txtVideoCount;
	
	public Image videoICO;
	
	public Button videoButton;

	public VideoClickFrom videoFrom;
	
	/// <summary>
	/// Remaining views today. The icon and badge choices in SetButtonEnable and the coroutine loop
	/// read this field.
	/// </summary>
	private int videoADCount = 0;

	private bool shouldAddCoinByAD;
	
	public Text txtFreeHint;
	
	public bool ShouldAddCoinByAd
	{
		get { return shouldAddCoinByAD; }
	}
	
	public UnityEvent OnWatchVideoClicked;
	
	public UnityEvent OnVideoEnded;
	
	void Awake()
	{
		AdsManager.Instance.onRewardVideoComplete += OnRewardVideoComplete;
		AdsManager.Instance.onRewardVideoClose += OnRewardVideoClose;
	}

	void OnDestroy()
	{
		AdsManager.Instance.onRewardVideoComplete -= OnRewardVideoComplete;
		AdsManager.Instance.onRewardVideoClose -= OnRewardVideoClose;
	}

	// Use this for initialization
	void Start ()
	{
		videoButton.onClick.AddListener(OnWatchVideoClick);
	}

	void OnEnable()
	{
		// This local shadows the field; the field itself is updated inside SetVideoCount.
		int videoADCount = GameData.GetVideoADCountForToday();

		SetVideoCount(videoADCount);

		if (videoADCount > 0) {
			StartCoroutine (CheckVideoADStatus ());
		}
	}

	void SetVideoCount(int count)
	{
		videoADCount = count;

		if (count <= 0) {
			HideVideoText ();
			SetButtonEnable (false);
		} else {
			if (useTodayCount) {
				txtVideoCount.gameObject.SetActive (true);
				imgVideoCount.gameObject.SetActive (true);
				txtVideoCount.text = count.ToString ();
			} else {
				if (imgVideoCount != null) {
					txtVideoCount.gameObject.SetActive (false);
					imgVideoCount.gameObject.SetActive (false);
				}
			}
		}
	}
	
	private void HideVideoText()
	{
		if (imgVideoCount != null) {
			txtVideoCount.enabled = false;
			imgVideoCount.enabled = false;
		}
	}

	private void DisplayVideoText()
	{
		if (imgVideoCount != null) {
			txtVideoCount.enabled = true;
			imgVideoCount.enabled = true;
		}
	}

	/// <summary>
	/// Icon choice: spriteOn when views remain and an ad is loaded, spriteNoReady when views remain
	/// but none is loaded, and spriteOff when none remain.
	/// </summary>
	private void SetButtonEnable(bool enable)
	{
		Image image = videoICO.gameObject.GetComponent<Image> ();
		if (image == null)
			return;
		if(videoADCount > 0)
		{
			image.sprite = AdsManager.Instance.isRewardVideoReady() ? spriteOn : spriteNoReady;
			SetTxtFreeHint(true);
		}
		else
		{
			image.sprite = spriteOff;
			SetTxtFreeHint(false);
		}

		if (imgVideoCount != null) {
			if (useTodayCount) {
				// The count badge is active only while a view remains and an ad is ready.
				imgVideoCount.gameObject.SetActive (videoADCount > 0 && AdsManager.Instance.isRewardVideoReady ());
			} else {
				imgVideoCount.gameObject.SetActive (false);
			}
		}
		
		// Re-enables the text and badge components even after HideVideoText. Badge visibility then
		// depends on the GameObject active state set above.
		DisplayVideoText();
	}

	private IEnumerator CheckVideoADStatus()
	{
		// Polls once a second until the count reaches zero, then hides the text and ends.
		// Deactivating the GameObject stops it, and OnEnable starts a new one.
		while (true) {
			if (videoADCount > 0) {
				SetButtonEnable (AdsManager.Instance.isRewardVideoReady ());
				yield return new WaitForSeconds (1f);
			} else {
				HideVideoText ();
				SetButtonEnable (false);
				yield break;
			}
		}
	}

	public void OnWatchVideoClick()
	{
		if ( videoADCount <= 0 )
		{
			Toast.showToast(string.Format(MultiUtils.GetString("str_Youcouldwatc"), MonoSingleton<ServerConfig>.Instance.ServerData.adsettings.videoTimes));	
			return;
		}

		if (OnWatchVideoClicked != null) {
			OnWatchVideoClicked.Invoke();
		}

		if ( AdsManager.Instance.isRewardVideoReady() )
		{
			// The icon switches before the ad is shown, so it already reflects the ad being in
			// use.
			SetButtonEnable (false);
			AdsManager.Instance.showRewardVideo(videoFrom.ToString());
		}
		else
		{
			Toast.showToast(MultiUtils.GetString("str_Videoisloadi"));
		}
	}
	
	void OnRewardVideoComplete(string from)
	{
		// Only events whose source string equals this button's videoFrom name are handled.
		if( string.Equals(from, videoFrom.ToString()) )
		{
			shouldAddCoinByAD = true;
		}
	}
	
	void OnRewardVideoClose(string from)
	{
		if( string.Equals(from, videoFrom.ToString()) )
		{
			if( useTodayCount )
			{
				// The value returned by DecreaseVideoADCount becomes the new count. At zero, the
				// coroutine hides the text on its next tick.
				SetVideoCount(GameData.DecreaseVideoADCount());
			}

			if (OnVideoEnded != null) {
				OnVideoEnded.Invoke ();
			}
			// Cleared only after OnVideoEnded runs, so listeners can still read ShouldAddCoinByAd
			// to decide whether to grant the reward.
			shouldAddCoinByAD = false;
		}
	}

	void SetTxtFreeHint(bool enable)
	{
		if ( txtFreeHint != null ) {
			txtFreeHint.GetComponent<NicerOutline>().effectColor = ColorUtil.HexToColor(enable ? "59afacff" : "848484ff");
		} 
	}
}
