/*
 * Shows the end-of-level settlement screen. It replays queued player-experience changes on a
 * slider, plays level-up and coin animations, and picks what to offer: a level-up reward with OK
 * or watch-video buttons, a slot or box panel, or the plain close/share/next buttons. OnEnter
 * subscribes to reward-video events, rolls when the interstitial may appear, and starts the InitUi
 * coroutine; OnExit unsubscribes. The reward paths end in a coin flight or slot panel whose final
 * callback calls goToNext, which the goNext flag lets run once per entry. goToNext either loads
 * the next level or returns home to section selection.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The view is destroyed when its exit animation ends, so each settlement runs on a fresh instance.
/// </summary>
public class LevelSettleMentView : Pelvavik.AnimateView
{
	/// <summary>
	/// Seconds before showInterAd runs when the ad is tied to the buttons appearing (showAdDelay).
	/// </summary>
	private static float AD_DELAY = 0.3f;
	/// <summary>
	/// Fallback probability, used when the server's insertDelayProbability lies outside 0..1.
	/// </summary>
	private static float AD_DELAY_CHANCE = 0.1f;
	/// <summary>
	/// Never assigned, so it keeps the float default of 0 and showAdAfterClicked invokes
	/// showInterAd with zero delay.
	/// </summary>
	private static float AD_DELAY_DEFAULT;

	private LevelSettlementContext mContext;

	/// <summary>
	/// Seconds each settlement button takes to grow from zero to full scale in DoButtonsAnim.
	/// </summary>
	private float btnDuration = 0.25f;

	[SerializeField]
	private GameObject contObj;
	[SerializeField]
	private GameObject buttonAdd;
	[SerializeField]
	private Image imgMask;

	[SerializeField]
	private Slider sliderExp;
	[SerializeField]
	private Text txtPlayerLevel;
	[SerializeField]
	private GameObject contExp;
	[SerializeField]
	private GameObject contAd;
	[SerializeField]
	private GameObject contSectionCom;
	[SerializeField]
	private GameObject contSlot;
	[SerializeField]
	private GameObject contBox;
	[SerializeField]
	private GameObject contLevelUpPanel;

	[SerializeField]
	private Animator animatorSectionCom;
	[SerializeField]
	private ParticleSystem particleSystem;

	public GameObject nativeAds;

	/// <summary>
	/// True means the interstitial waits for the Next click (showAdAfterClicked); false means it
	/// fires AD_DELAY after the buttons appear (showAdDelay). It is re-rolled by initShowAdLogic on
	/// every entry.
	/// </summary>
	private bool showAdAfterClick = true;
	[SerializeField]
	private Image light;
	[SerializeField]
	private Image levelBg;
	[SerializeField]
	private Text textGold;

	[SerializeField]
	private GameObject goldPanel;
	[SerializeField]
	private GameObject glodEndPoint;
	[SerializeField]
	private GameObject glodSecondPoint;

	[SerializeField]
	private Button closeBtn;
	[SerializeField]
	private Button shareBtn;
	[SerializeField]
	private Button videoCoinBtn;
	[SerializeField]
	private Button nextBtn;

	[SerializeField]
	private GoldInfoUI goldInfoUI;

	[SerializeField]
	private Text goldText;

	[SerializeField]
	private Animator rewardPanelAnimator;

	[SerializeField]
	private Transform goldJumpTransfrom;

	[SerializeField]
	private GameObject btnWatchVideo;

	[SerializeField]
	private GameObject btnOk;

	[SerializeField]
	private GameObject btnNoThanks;

	[SerializeField]
	private Text rewardBtnTxt;

	/// <summary>
	/// Button components cached in OnAwake so the reward buttons can be disabled together, stopping
	/// a second coin flight.
	/// </summary>
	private Button btnNoThanksComp;
	private Button btnOkComp;
	private Button btnWatchVideoComp;

	/// <summary>
	/// Set when a queued exp change will cross into a level that grants coins, and again by the
	/// slider's finish callback. It hides the video-coin button, blocks the after-click ad and tags
	/// the Next click in analytics.
	/// </summary>
	public bool levelUp = false;

	/// <summary>
	/// Tag passed to showRewardVideo; the completion and close handlers ignore events carrying any
	/// other tag, so videos started elsewhere do not trigger the doubling.
	/// </summary>
	private string videoFrom = VideoClickFrom.levelup_double.ToString();

	/// <summary>
	/// Guard set by goToNext so navigation happens once; reset() clears it at the start of InitUi.
	/// </summary>
	private bool goNext = false;

	/// <summary>
	/// Kept so OnVideoLoadingClosed can stop the polling coroutine.
	/// </summary>
	private Coroutine checkVideoReadyCoroutine;

	void SetButtonAddActive(bool active)
	{
		buttonAdd.SetActive(active);
	}

	/// <summary>
	/// Plays the OnResume or OnPause animation on the view rather than toggling contObj directly.
	/// </summary>
	void SetContObjActive(bool active)
	{
		PlayAnimation(active ? "OnResume" : "OnPause", -1, 0f);
	}

	/// <summary>
	/// The watch-video Button lives on a child named btnVideo, so the prefab must keep that child
	/// name.
	/// </summary>
	protected override void OnAwake()
	{
		btnNoThanksComp = btnNoThanks.GetComponent<Button>();
		btnOkComp = btnOk.GetComponent<Button>();
		btnWatchVideoComp = btnWatchVideo.transform.Find ("btnVideo").GetComponent<Button> ();
	}

	/// <summary>
	/// Handlers added here are removed in OnExit. The ad roll runs before InitUi so that
	/// showAdDelay inside InitUi already sees the rolled value.
	/// </summary>
	public override void OnEnter(Pelvavik.BaseContext context)
	{
		AdsManager.Instance.onRewardVideoComplete += OnVideoCompleted;    
		AdsManager.Instance.onRewardVideoClose += OnVideoCloseed;
		levelUp = false;
		mContext = context as LevelSettlementContext;
		SetActive(true);
		base.OnEnter(context);
		SetButtonAddActive(false);
		initShowAdLogic();
		StartCoroutine(InitUi());
	}

	protected override void OnEnterAnimateEnd(Pelvavik.BaseContext context)
	{
		base.OnEnterAnimateEnd (context);
		// The native banner is reshown only when DisplayAPanel left the ad container active.
		if (contAd.activeSelf)
			AdsManager.Instance.ReshowNativeBanner(0);
	}

	public override void OnExit(Pelvavik.BaseContext context)
	{
		AdsManager.Instance.onRewardVideoComplete -= OnVideoCompleted;
		AdsManager.Instance.onRewardVideoClose -= OnVideoCloseed;
		// Hides the banner, then preloads it for a later screen if the ad container was showing.
		AdsManager.Instance.HideNativeBanner(0);
		if (contAd.activeSelf)
			AdsManager.Instance.LoadNativeBanner(0);
		base.OnExit(context);
	}

	public override void OnResume(Pelvavik.BaseContext context)
	{

	}

	public override void OnPause(Pelvavik.BaseContext context)
	{
	}

	/// <summary>
	/// Reads the head of the exp queue to set the starting level and coin text and to predict a
	/// level-up. It then chooses the section or ad panel and animates every queued change.
	/// </summary>
	IEnumerator InitUi()
	{
		reset();
		levelUp = false;
		if (UIQueueTempData.PlayerExpQueue.Count > 0)
		{
			// Peek leaves the entry in place for the dequeue loop below.
			PlayerExpValueChangee firstChangeValue = UIQueueTempData.PlayerExpQueue.Peek ();
			txtPlayerLevel.text = firstChangeValue.CurrentLevel.ToString();
			textGold.text = "" + firstChangeValue.OldCoin;
			// Example: CurrentLevel 4 checks the exp needed for level 5; if AfterValue reaches it
			// and level 5 grants coins, levelUp is set and the gold bar fades in.
			int nextLevel = firstChangeValue.CurrentLevel + 1;
			//no level up animation once the max level is reached
			if (nextLevel < GameData.GetPlayerData ().GetMaxLevel ()) {
				int nextLevelExp = MonoSingleton<ServerConfig>.Instance.ServerData.userLevel.GetLevelExp (nextLevel);
				//when level will up
				if (firstChangeValue.AfterValue >= nextLevelExp) {
					//check whether there is coin that will be given
					int coin = MonoSingleton<ServerConfig> .Instance.ServerData.userLevel.GetLevelUpCoin (nextLevel);
					if (coin > 0) {
						levelUp = true;
						DoGoldBarAnim ();

					}
				}
			}
			// These stay hidden until the slider's finish callback reveals them through
			// DoButtonsAnim, or until the reward flow navigates away.
			closeBtn.gameObject.SetActive(false);
			shareBtn.gameObject.SetActive(false);
			videoCoinBtn.gameObject.SetActive(false);
			nextBtn.gameObject.SetActive(false);
		}
		else
		{
			// With an empty queue no slider callback will ever reveal the buttons, so they are
			// shown at full size here.
			closeBtn.gameObject.SetActive(true);
			shareBtn.gameObject.SetActive(true);
			videoCoinBtn.gameObject.SetActive(true);
			nextBtn.gameObject.SetActive(true);
			closeBtn.transform.localScale = Vector3.one;
			shareBtn.transform.localScale = Vector3.one;
			videoCoinBtn.transform.localScale = Vector3.one;
			nextBtn.transform.localScale = Vector3.one;
			showAdDelay();
		}

		// A section counts as newly finished only when this level was completed for the first time
		// and is the last in its section; the section panel then replaces the ad and slot/box
		// panels.
		var isNewSectionComplete = mContext.CompletedNewLevel && Pelvavik.GameConfig.IsLastLevelInSection(LevelManager.gameType, LevelManager.currentSection, LevelManager.currentLevel);
		if(isNewSectionComplete) {
			contAd.SetActive(false);
			contSectionCom.SetActive(true);
			nativeAds.SetActive(false);
			animatorSectionCom.Play ("star");
		} else {
			// DisplayAPanel runs only on this branch, so the slot/box counter does not advance on
			// a newly finished section.
			DisplayAPanel(levelUp);
			nativeAds.SetActive(false);
			contSectionCom.SetActive(false);
		}
		yield return new WaitForSeconds (0.15f);
		// The loop does not yield, so all queued changes start animating at once.
		while (UIQueueTempData.PlayerExpQueue.Count > 0) {
			PlayerExpValueChangee? changeValue = UIQueueTempData.PlayerExpQueue.Dequeue ();
			int topLevel = changeValue.Value.CurrentLevel;
			if (changeValue.HasValue) {
				float oldValue = changeValue.Value.BeforeValue;
				float afterValue = changeValue.Value.AfterValue;
				int coinCount = 0;
				int levelResult = 0;
				// The first callback receives each level reached and its coins, summed into
				// coinCount. The second receives whether any level was gained. Both lambdas share
				// coinCount and levelResult.
				this.DoSliderLevelAndExp (sliderExp, txtPlayerLevel, oldValue, afterValue, topLevel, (l , coin) => {
					txtPlayerLevel.text = l.ToString ();
					coinCount += coin;
					this.DoLevelUpdateAnim();
					levelResult = l;
				}, (bool levelUp) => {
					this.levelUp = levelUp;
					if (levelUp) {
						//after level up deal with reward panel and ad
						if (coinCount > 0) {
							goldText.text = "" + coinCount;

							//if below limit level, no reward video, else reward video
							if (levelResult < MonoSingleton<ServerConfig>.GetInstance().ServerData.adsettings.levelUpVideo) {
								btnOk.SetActive(true);
								btnWatchVideo.SetActive(false);
								btnNoThanks.SetActive(false);
							} else {
								btnOk.SetActive(false);
								btnWatchVideo.SetActive(true);
								rewardBtnTxt.gameObject.GetOrAddComponent<MultiText>().SetFixedText("str_Reward", MultiUtils.GetString("str_Reward") + " X " + MonoSingleton<ServerConfig>.GetInstance().ServerData.global.levelUpReward);
								btnNoThanks.SetActive(true);
							}

							rewardPanelAnimator.Play("levelupReward", 0);
							rewardPanelAnimator.Play("xuanguangdelay", 1);
							rewardPanelAnimator.Play("xuanguangdelay", 2);
							rewardPanelAnimator.Play("xuanguangdelay", 3);
							// addedCoin is the base reward that OnNoThanksClicked flies and that
							// OnVideoCloseed multiplies.
							mContext.addedCoin = coinCount;

							AdsManager.Instance.HideNativeBanner(0);
						}
						HonorManager.getUserExceed (null);
					} else {
						//do not level up, show the buttons
						DoButtonsAnim ();
					}
				});
			}
		}

		// Runs right after the loop starts its animations and sets the level text and slider from
		// saved player data.
		int nextExp = MonoSingleton<ServerConfig>.Instance.ServerData.userLevel.GetLevelExp(GameData.GetPlayerData().Level + 1);
		txtPlayerLevel.text = GameData.GetPlayerData().Level.ToString();
		sliderExp.maxValue = nextExp;
		sliderExp.value = GameData.GetPlayerData().Exp;


	}

	/// <summary>
	/// Shows a slot or box panel, alternating between the two, once enough settlements without a
	/// level-up have accumulated; otherwise it counts this settlement and shows the ad container.
	/// Example with the default interval of 10 and a counter starting at 0: ten settlements raise
	/// the counter to 10, the eleventh shows the first slot panel and resets the counter, and the
	/// next such panel is a box.
	/// </summary>
	private void DisplayAPanel(bool canLevelUp)
	{
		int needLevelCount = HPrefs.GetValue<int>("KEY_SLOT_LEVEL_INTERVAL", 10);
		int cumulativeLevelCount = HPrefs.GetValue<int>("KEY_SLOT_CUMULATIVE_LEVEL_COUNT", 0);

		if (cumulativeLevelCount >= needLevelCount && !canLevelUp)
		{
			HPrefs.SetValue<int>("KEY_SLOT_CUMULATIVE_LEVEL_COUNT", 0);

			if (HPrefs.GetValue<bool>("KEY_SLOT_T_OR_BOX_F", true))
			{
				// KEY_SLOT_COUNT counts slot panels shown; this file only writes it.
				HPrefs.SetValue<int>("KEY_SLOT_COUNT", HPrefs.GetValue<int>("KEY_SLOT_COUNT") + 1);
				HPrefs.SetValue<bool>("KEY_SLOT_T_OR_BOX_F", false);
				contSlot.SetActive(true);
			}
			else
			{
				HPrefs.SetValue<bool>("KEY_SLOT_T_OR_BOX_F", true);
				contBox.SetActive(true);
			}
			contAd.SetActive(false);
			contExp.SetActive(false);
			contLevelUpPanel.SetActive(false);
			// The video-coin button is hidden in both branches.
			videoCoinBtn.gameObject.SetActive(false);
		}
		else
		{
			HPrefs.SetValue<int>("KEY_SLOT_CUMULATIVE_LEVEL_COUNT", cumulativeLevelCount + 1);
			contAd.SetActive(true);
			videoCoinBtn.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Used when the buttons appear: it schedules the ad only for the roll that did not wait for a
	/// click.
	/// </summary>
	void showAdDelay()
	{
		if (!showAdAfterClick) {
			Invoke("showInterAd", AD_DELAY);
		}
	}

	/// <summary>
	/// A level-up settlement suppresses the after-click ad.
	/// </summary>
	void showAdAfterClicked()
	{
		if (showAdAfterClick && !levelUp) {
			Invoke("showInterAd", AD_DELAY_DEFAULT);
		}
	}

	/// <summary>
	/// Example: probability 0.3 means a roll of 0.3 or less, about 30% of entries, shows the ad as
	/// the buttons appear, and the rest wait for Next. Values of exactly 0 and 1 skip the roll.
	/// </summary>
	void initShowAdLogic()
	{
		var ch = ServerConfig.Instance.ServerData.adsettings.insertDelayProbability;
		if (ch < 0 || ch > 1) {
			ch = AD_DELAY_CHANCE;
		}
		if (ch == 0) {
			showAdAfterClick = true;
		} else if (ch == 1) {
			showAdAfterClick = false;
		} else {
			var rand = UnityEngine.Random.Range (0f, 1f);
			showAdAfterClick = !(rand <= ch);
		}
	}

	/// <summary>
	/// All buttons scale up together from time 0. OnStart first activates them and zeroes their
	/// scale so they grow in; the video-coin button stays hidden after a level-up.
	/// </summary>
	private void DoButtonsAnim() {
		showAdDelay();
		var seq = DOTween.Sequence();
		seq.Append(closeBtn.transform.DOScale(Vector3.one, btnDuration));
		seq.Insert(0, shareBtn.transform.DOScale(Vector3.one, btnDuration));
		if (!levelUp) {
			seq.Insert (0, videoCoinBtn.transform.DOScale (Vector3.one, btnDuration));
		}
		seq.Insert(0, nextBtn.transform.DOScale(Vector3.one, btnDuration));
		seq.OnStart(() => {
			closeBtn.gameObject.SetActive(true);
			shareBtn.gameObject.SetActive(true);
			videoCoinBtn.gameObject.SetActive(!levelUp);
			nextBtn.gameObject.SetActive(true);
			closeBtn.transform.localScale = Vector3.zero;
			shareBtn.transform.localScale = Vector3.zero;
			videoCoinBtn.transform.localScale = Vector3.zero;
			nextBtn.transform.localScale = Vector3.zero;
		});
	}

	/// <summary>
	/// Restores the starting state: the gold panel hidden, the light at x -185, the reward buttons
	/// clickable and goNext cleared.
	/// </summary>
	private void reset() {
		goldPanel.SetActive (false);
		light.GetComponent<RectTransform> ().localPosition = new Vector3(-185, 0.0f, 0.0f);
		btnNoThanksComp.interactable = true;
		btnOkComp.interactable = true;
		btnWatchVideoComp.interactable = true;
		goNext = false;
	}
		
	/// <summary>
	/// The gold panel and text start fully transparent and fade in over one second.
	/// </summary>
	private void DoGoldBarAnim() {
		goldPanel.SetActive (true);
		goldPanel.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
		textGold.color = new Color(1f, 1f, 1f, 0f);
		goldPanel.GetComponent<Image>().DOFade(1f, 1f);
		textGold.DOFade(1f, 1f);
	}
		
	/// <summary>
	/// Times are in 0.04s units. The background grows to 1.6 in 0.16s with an -8° tilt, holds, and
	/// returns to 1 by 0.48s. The level text grows from 0 to 1.4, dips to 0.8 at 0.4s and settles
	/// at 1 by 0.64s. The trailing interval makes the sequence 1.0s long.
	/// </summary>
	private void DoLevelUpdateAnim() {
		var time = 0.04f;
		var sequence = DOTween.Sequence ();
		var lb = levelBg.GetComponent<RectTransform>();
		sequence.Append(lb.DOScale(new Vector3(1.6f, 1.6f, 1.6f), 4 * time));
		sequence.AppendInterval (3 * time);
		sequence.Append (lb.DOScale (Vector3.one, 5 * time));
		sequence.AppendInterval (13 * time);
		sequence.Insert(0, lb.DORotate(new Vector3(0.0f, 0.0f, -8.0f), 4 * time));
		sequence.Insert(4 * time, lb.DORotate(new Vector3(0.0f, 0.0f, 0.0f), 5 * time));
		var tlt = txtPlayerLevel.GetComponent<RectTransform>();
		tlt.localScale = Vector3.zero;
		sequence.Insert (0, tlt.DOScale (new Vector3 (1.4f, 1.4f, 1.4f), 6 * time));
		sequence.Insert(10 * time, tlt.DOScale (new Vector3 (0.8f, 0.8f, 0.8f), 3 * time));
		sequence.Insert(13 * time, tlt.DOScale (Vector3.one, 3 * time));
	}

	/// <summary>
	/// Particles start after 0.25s and the win sound after 0.3s, each time the object is enabled.
	/// </summary>
	void OnEnable()
	{
		Timer.Register(0.25f,
			() => {
				if (particleSystem)
				{
					particleSystem.Play(true);
				}
			}, null, false, false, this);
		Invoke("playWinSound", 0.3f);
	}

	void playWinSound() {
		AudioManager.PlayOneShot (eAudioId.win);
	}
	protected override void OnExitAnimateEnd(Pelvavik.BaseContext context)
	{
		base.OnExitAnimateEnd(context);
		Destroy(gameObject);
	}

	/// <summary>
	/// Close only hides the panel and shows the add button; OnBtnAddClicked reverses it.
	/// </summary>
	public void OnBtnCloseClicked()
	{
		SetContObjActive(false);
		SetButtonAddActive(true);
	}

	/// <summary>
	/// Checked here too so no analytics event is logged once navigation has begun.
	/// </summary>
	public void OnBtnNextClicked() {
		if(goNext) {
			return;
		}

		if (levelUp) {
			var customParams = new Dictionary<string, object> ();
			customParams.Add ("click", "Next");
			PbAnalytics.LogAppEvent (enFirebase.gameplay_lvup_popup, customParams);
		}

		goToNext ();
	}

	/// <summary>
	/// Navigation is deferred through a zero-delay timer, and the after-click ad is scheduled in
	/// the same call.
	/// </summary>
	private void goToNext() {
		if (goNext) {
			return;
		}
		goNext = true;
		Timer.Register(0, () => {
			DelayNext();
		});
		showAdAfterClicked();
	}

	/// <summary>
	/// Replaying the last level of a section that is not the last section continues to the next
	/// level. A newly finished section, or the last section, returns home and pushes section
	/// selection with the current section if it is new, else -1.
	/// </summary>
	private void DelayNext() {
		bool isNew = mContext != null && mContext.CompletedNewLevel;
		if (Pelvavik.GameConfig.IsLastLevelInSection(LevelManager.gameType, LevelManager.currentSection, LevelManager.currentLevel))
		{
			if (!isNew && !Pelvavik.GameConfig.IsLastSection(LevelManager.gameType, LevelManager.currentSection))
			{
				goToNextLevel ();
			}
			else
			{
				Pelvavik.Singleton<Pelvavik.ContextManager>.Instance.Pop(Pelvavik.UIType.LevelSettleMentView, true);	

				PelvavikSceneManager.DelayLoadToHome(0.45f, false, () => {
					Pelvavik.Singleton<Pelvavik.ContextManager>.Instance.Push(new SectionSelectContext(isNew?LevelManager.currentSection:-1, false));
				});
			}
		}
		else
		{
			goToNextLevel ();
		}
	}

	/// <summary>
	/// Pops the settlement first, then pushes a GameContext for currentLevel + 1 once LevelManager
	/// reports the next level is loaded.
	/// </summary>
	private void goToNextLevel() {
		Pelvavik.Singleton<Pelvavik.ContextManager>.Instance.Pop(Pelvavik.UIType.LevelSettleMentView, true);
		LevelManager.playNextLevel(() => 
			{
				Pelvavik.Singleton<Pelvavik.ContextManager>.Instance.Push(new GameContext(LevelManager.getCurrentSection().Name, LevelManager.currentLevel + 1));
			});
	}

	private void showInterAd() {
		
		// The time condition takes precedence over the level-count condition when tagging the
		// interstitial.
		if (needShowAd())
		{
	        if (AdsManager.Instance.getSceneTimeConditionValue())
	        {
				AdsManager.Instance.gamepageInterstitialCondition = "time";
	        }
	        else if (LevelManager.currentlevelCompleteCount >= ServerConfig.GetInstance().ServerData.adsettings.insetDisplayInterval)
	        {
				AdsManager.Instance.gamepageInterstitialCondition = "level";
	        }
			AdsManager.Instance.showInterstitial(enInterstitial.gamepage, true, 0, true);
		}
	}

	/// <summary>
	/// True only when no-ads was not bought, the completed-level count reached the interval or the
	/// time condition holds, and this is not a guide level.
	/// </summary>
	private bool needShowAd() {
		return (!GameData.HasBoughtNoAd())
			&& (LevelManager.currentlevelCompleteCount >= ServerConfig.GetInstance().ServerData.adsettings.insetDisplayInterval || AdsManager.Instance.getSceneTimeConditionValue())
			&& !LevelManager.isGuideLevel();
	}

	public void OnBtnAddClicked()
	{
		SetButtonAddActive(false);
		SetContObjActive(true);
	}

	public void OnBtnShareClicked() {
		ShareManager.ShareLevelSettleMent (levelUp);
	}

	public void OnVideoCoinClickedCallBack()
	{
		Dictionary<string, object> customParams = new Dictionary<string, object> ();
		customParams.Add ("click", "More Reward");
		PbAnalytics.LogAppEvent (enFirebase.gameplay_AddCoin, customParams);

		UpVideoAnalytics();
	}

	/// <summary>
	/// Grants a fixed 30 coins and disables the settlement buttons, then reuses the No Thanks
	/// flight, which ends in goToNext.
	/// </summary>
	public void OnVideoCoinEndCallBack(VideoADButtonHasEvent eventArg)
	{
		if (eventArg.ShouldAddCoinByAd)
		{
			mContext.addedCoin = 30;
			GameData.GetPlayerData().AddCoin(mContext.addedCoin, enCoinChangeType.video);
			TaskDataDailyVideo.update();

			closeBtn.interactable = false;
			shareBtn.interactable = false;
			videoCoinBtn.interactable = false;
			nextBtn.interactable = false;
			OnNoThanksClicked ();
		}
	}

	public void OnVideoSlotClickedCallBack()
	{
		Dictionary<string, object> customParams = new Dictionary<string, object> ();
		customParams.Add ("click", "More Reward");
		PbAnalytics.LogAppEvent (enFirebase.slotmachine_icon_show, customParams);
		UpVideoAnalytics();
	}

	/// <summary>
	/// A successful video opens the slot panel; its close callback continues through goToNext.
	/// </summary>
	public void OnVideoSlotEndCallBack(VideoADButtonHasEvent eventArg)
	{
		UnityEngine.Debug.Log("eventArg.ShouldAddCoinByAd: " + eventArg.ShouldAddCoinByAd);
		if (eventArg.ShouldAddCoinByAd)
		{
			TaskDataDailyVideo.update();

			Pelvavik.Singleton<Pelvavik.ContextManager>.Instance.Push(new SlotContext(true, OnSlotCloseCallBack));
			closeBtn.interactable = false;
			shareBtn.interactable = false;
			videoCoinBtn.interactable = false;
			nextBtn.interactable = false;
		}
	}

	public void OnVideoBoxClickedCallBack()
	{
		OnVideoCoinClickedCallBack ();
	}

	/// <summary>
	/// Grants a fixed 100 coins and also disables the box panel's CanvasGroup before the coin
	/// flight.
	/// </summary>
	public void OnVideoBoxEndCallBack(VideoADButtonHasEvent eventArg)
	{
		UnityEngine.Debug.Log("eventArg.ShouldAddCoinByAd: " + eventArg.ShouldAddCoinByAd);
		if (eventArg.ShouldAddCoinByAd)
		{
			mContext.addedCoin = 100;
			GameData.GetPlayerData().AddCoin(mContext.addedCoin, enCoinChangeType.video);
			TaskDataDailyVideo.update();

			closeBtn.interactable = false;
			shareBtn.interactable = false;
			videoCoinBtn.interactable = false;
			nextBtn.interactable = false;
			contBox.GetComponent<CanvasGroup>().interactable = false;
			OnNoThanksClicked ();
		}
	}

	/// <summary>
	/// Logs whether a reward video was ready at click time, under the gamepage_Settle source.
	/// </summary>
	void UpVideoAnalytics()
	{
		bool isVideoReady = AdsManager.Instance.isRewardVideoReady(0);
		
		var customParams = new Dictionary<string, object>();
		customParams.Add("From", VideoClickFrom.gamepage_Settle.ToString());
		customParams.Add("State", isVideoReady?"ready":"not_ready");
		PbAnalytics.LogAppEvent(enFirebase.video_click, customParams);
	}

	private void OnSlotCloseCallBack()
	{
		goToNext ();
	}

	public void OnBtnCoinClicked()
	{
		Pelvavik.Singleton<Pelvavik.ContextManager>.Instance.Push(new ShopContext(IAPFrom.other));
	}

	/// <summary>
	/// canClickVideo lives in the context and is cleared once a video starts, so repeated taps
	/// start nothing more. Offline, a toast is shown and nothing is pushed; otherwise a loading
	/// view opens while checkVideoReady polls.
	/// </summary>
	public void OnBtnWatchVideoClicked() {
		if (!mContext.canClickVideo) {
			return;
		}
		var customParams = new Dictionary<string, object> ();
		customParams.Add ("click", "More Reward");
		PbAnalytics.LogAppEvent (enFirebase.gameplay_lvup_popup, customParams);
		bool isVideoReady = AdsManager.Instance.isRewardVideoReady(0);
		if (isVideoReady) {
			var videoParams = new Dictionary<string, object>();
			videoParams.Add("From", VideoClickFrom.levelup_double.ToString());
			videoParams.Add("State", "ready");
			PbAnalytics.LogAppEvent(enFirebase.video_click, videoParams);
			mContext.canClickVideo = false;
			AdsManager.Instance.showRewardVideo(videoFrom, 0);
		} else {
			var videoParams = new Dictionary<string, object>();
			videoParams.Add("From", VideoClickFrom.levelup_double.ToString());
			videoParams.Add("State", "not_ready");
			PbAnalytics.LogAppEvent(enFirebase.video_click, videoParams);
			if(Application.internetReachability == NetworkReachability.NotReachable) {
				Toast.showToast(MultiUtils.GetString("str_Nonetworkcon"));
				return;
			}
			Pelvavik.Singleton<Pelvavik.ContextManager>.Instance.Push(new VideoLoadingContext(OnVideoLoadingClosed));
			checkVideoReadyCoroutine = StartCoroutine(checkVideoReady());
		}
	}

	/// <summary>
	/// Polls once per second for at most LOADING_TIMEOUT seconds, then checks once more, so a video
	/// that became ready during the last wait is still shown.
	/// </summary>
	IEnumerator checkVideoReady() {
		int count = VideoLoadingView.LOADING_TIMEOUT;
		while(count > 0) {
			bool hasVideo = AdsManager.Instance.isRewardVideoReady(0);
			if(hasVideo) {
				break;
			} else {
				yield return new WaitForSeconds(1f);
				count--;
			}
		}
		bool videoReady = AdsManager.Instance.isRewardVideoReady(0);
		if (videoReady) {
			Pelvavik.Singleton<Pelvavik.ContextManager>.Instance.Pop(Pelvavik.UIType.VideoLoadingView, true);
			AdsManager.Instance.showRewardVideo(videoFrom, 0);
			mContext.canClickVideo = false;
		} else {
			Pelvavik.Singleton<Pelvavik.ContextManager>.Instance.Pop(Pelvavik.UIType.VideoLoadingView, true);
			Toast.showToast(MultiUtils.GetString("str_Loadingfaile"));
		}
	}

	private void OnVideoLoadingClosed() {
		// Stops the poll started in OnBtnWatchVideoClicked, so it neither pops views nor shows the
		// video after the player has gone on.
		StopCoroutine(checkVideoReadyCoroutine);
		goToNext();
	}


	/// <summary>
	/// Only this view's tagged video counts. If it was watched, the reward becomes levelUpReward ×
	/// addedCoin, truncated to int; for example 2 × 50 = 100. The reward text counts up from 50 to
	/// 100 over 0.5s, the coins fly, and only the 50 difference is added. If it was not watched,
	/// the player simply moves on.
	/// </summary>
	private void OnVideoCloseed(string from)
	{
		LogUtil.Log("levelSettleMentView: OnVideoCloseed " + from);
		if (videoFrom.Equals (from)) {
			if (mContext.videoWatched) {
				btnNoThanksComp.interactable = false;
				btnOkComp.interactable = false;
				btnWatchVideoComp.interactable = false;
				TaskDataDailyVideo.update();
				int watchVideoReward = (int)(MonoSingleton<ServerConfig>.Instance.ServerData.global.levelUpReward * mContext.addedCoin);

				DOTween.To (x => {
					goldText.text = "" + (int)x;
				}, (float)mContext.addedCoin, (float)watchVideoReward, 0.5f).OnComplete (()=>{
					// Assumes the base reward is already in the player's coins. Since AddCoin
					// below adds only the difference, the header tween ends at the new total.
					int oldCoin = GameData.GetPlayerData ().Coin - mContext.addedCoin;
					FlyPanelController.showFlyAnimInTargetPanel (this.contObj.transform, glodSecondPoint.transform.position, glodSecondPoint.transform.position , glodEndPoint.transform.position, watchVideoReward, (FlyPanelController.CoinType coinType, float animTime) => {
						if(coinType == FlyPanelController.CoinType.Coin) {
							if(textGold) {
								textGold.DoIntValueTween(oldCoin, oldCoin + watchVideoReward, animTime);
							}
							goldInfoUI.showCoinReachAnim(animTime);
						}
						if(coinType == FlyPanelController.CoinType.Last) {
							goToNext();
						}
					});
					GameData.GetPlayerData().AddCoin(watchVideoReward - mContext.addedCoin, enCoinChangeType.levelup_double);
				}); 
			} else {
				goToNext();
			}
		}
	}

	/// <summary>
	/// Only records the watch; the separate close event acts on it.
	/// </summary>
	private void OnVideoCompleted(string from)
	{
		LogUtil.Log("levelSettleMentView: OnVideoCompleted " + from);
		if (videoFrom.Equals (from)) {
			mContext.videoWatched = true;
		}
	}

	/// <summary>
	/// Disables the reward buttons so the flight starts once. The header tween runs from Coin −
	/// addedCoin up to Coin, and the final Last piece triggers goToNext.
	/// </summary>
	public void OnNoThanksClicked() {

		btnNoThanksComp.interactable = false;
		btnOkComp.interactable = false;
		btnWatchVideoComp.interactable = false;
		FlyPanelController.showFlyAnimInTargetPanel (this.contObj.transform, goldJumpTransfrom.position, glodSecondPoint.transform.position , glodEndPoint.transform.position, mContext.addedCoin, (FlyPanelController.CoinType coinType, float animTime) => {
			if(coinType == FlyPanelController.CoinType.Coin) {
				if(textGold) {
					textGold.DoIntValueTween(GameData.GetPlayerData ().Coin - mContext.addedCoin, GameData.GetPlayerData ().Coin, animTime);
				}
				goldInfoUI.showCoinReachAnim(animTime);
			}
			if(coinType == FlyPanelController.CoinType.Last) {
				goToNext();
			}
		});
	}

}
