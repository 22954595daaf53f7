/*
 * Runs the result popup for a challenge-mode level in one of two modes chosen by mContext.timeOut.
 * In win mode it tweens the progress slider and gold count, then either shows the next button or
 * calls Finish on the last game. In time-out mode it offers a rewarded video to continue, with a
 * six-second countdown that falls back to Finish. OnEnter subscribes to the AdsManager video
 * events and OnExit removes them; InitUi resets the panels on both enter and resume. Whether the
 * interstitial appears when the popup opens or when next is clicked is drawn once per enter by
 * initShowAdLogic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelSettleMentForChallengeView : Pelvavik.AnimateView
{
    /// <summary>
    /// Seconds to wait before the interstitial when it is shown on opening rather than on the next
    /// click.
    /// </summary>
    private static float AD_DELAY = 0.3f;
    private static float AD_DELAY_DEFAULT;
    private float btnDuration = 0.25f;
    /// <summary>
    /// Fallback probability, used when the server's insertDelayProbability lies outside 0 to 1.
    /// </summary>
    private static float AD_DELAY_CHANCE = 0.1f;
    /// <summary>
    /// True means the interstitial waits for the next button; false means it is invoked AD_DELAY
    /// seconds after InitUi. initShowAdLogic recomputes it on each OnEnter.
    /// </summary>
    private bool showAdAfterClick = true;
    /// <summary>
    /// Passed to showRewardVideo and compared with the from argument of both AdsManager callbacks,
    /// so events for videos started by other screens are ignored.
    /// </summary>
    private string videoFrom = VideoClickFrom.Challenge_continue.ToString();
    private LevelSettlementForChallengeContext mContext;

    [SerializeField]
    private Transform cont;
    [SerializeField]
    private Animator rewardPanelAnimator;
    [SerializeField]
    private GameObject ProgressPanel;
    [SerializeField]
    private Slider progressForPro;
    [SerializeField]
    private Text progressForProText;
    [SerializeField]
    private Text goldCount;
    [SerializeField]
    private GameObject ContinuePanel;
    [SerializeField]
    private Slider progressForCon;
    [SerializeField]
    private Text progressForConText;
    [SerializeField]
    private CountDownMono countDownForClickVideo;
    [SerializeField]
    private GameObject buttonAdd;
    [SerializeField]
    private ParticleSystem particleSystem;
    [SerializeField]
    private Button closeBtn;
    [SerializeField]
    private Button nextBtn;//下一关按钮
    [SerializeField]
    private GameObject btnOk;
    [SerializeField]
    private GameObject boxParent;//立即结算
    [SerializeField]
    private Text textGold;
    [SerializeField]
    private Text goldText;
    [SerializeField]
    private GoldInfoUI goldInfoUI;
    [SerializeField]
    private Transform goldJumpTransfrom;
    [SerializeField]
    private GameObject glodEndPoint;
    [SerializeField]
    private GameObject glodSecondPoint;
    /// <summary>
    /// Blocks a second navigation from repeated next clicks; InitUi clears it and goToNext sets it.
    /// </summary>
    private bool goNext = false;
    /// <summary>
    /// Kept so that OnVideoLoadingClosed can stop the polling started by OnBtnWatchVideoClicked.
    /// </summary>
    private Coroutine checkVideoReadyCoroutine;

    private void SetButtonAddActive(bool active)
    {
        buttonAdd.SetActive(active);
    }

    /// <summary>
    /// Hides or restores the content by playing the base view's OnPause or OnResume animation from
    /// its start, without deactivating any objects.
    /// </summary>
    private void SetContObjActive(bool active)
    {
        PlayAnimation(active ? "OnResume" : "OnPause", -1, 0);
    }

    public override void OnEnter(Pelvavik.BaseContext context)
    {
        AdsManager.Instance.onRewardVideoComplete += OnVideoCompleted;
        AdsManager.Instance.onRewardVideoClose += OnVideoCloseed;
        this.mContext = (context as LevelSettlementForChallengeContext);
        this.SetActive(true);
        base.OnEnter(context);
        // Must run before InitUi starts, because InitUi calls showAdDelay synchronously and that
        // reads showAdAfterClick.
        initShowAdLogic();
        this.StartCoroutine(this.InitUi());
        // Particles after btnDuration (0.25 s) and the win sound after 0.3 s play only in win
        // mode; a time-out stays silent.
        if(!mContext.timeOut) {
            Timer.Register(btnDuration, () => {
                if (particleSystem)
                {
                    particleSystem.Play(true);
                }
            }, null, false, false, this);

            this.Invoke(nameof(playWinSound), 0.3f);
        }
    }
    /// <summary>
    /// Sliders start at the previous progress, curCount - 1, so that OnEnterAnimateEnd can tween
    /// them to curCount. For example, index 3 with 5 game types starts the slider at 2 of 5.
    /// </summary>
    private void SetPanelActive()
    {
        ChallengeLevelData data = ChallengeController.LevelData;
        int curCount = data.index;
        if (mContext.timeOut)
        {
            ContinuePanel.SetActive(true);
            
            ProgressPanel.SetActive(false);
            boxParent.SetActive(false);
            progressForCon.minValue = 0;
            progressForCon.maxValue = data.gameTypes.Count;
            progressForCon.value = curCount - 1;
        }
        else
        {
            ContinuePanel.SetActive(false);
            
            ProgressPanel.SetActive(true);
            boxParent.SetActive(true);
            //玩家赢得的金币数量
            progressForPro.minValue = 0;
            progressForPro.maxValue = data.gameTypes.Count;
            progressForPro.value = curCount - 1;
            // Shows the gold earned up to the previous progress; OnEnterAnimateEnd then counts up
            // from here.
            goldCount.text = MonoSingleton<ChallengeController>.Instance.GetGoldCountByProgress(curCount - 1) + "";
        }
    }

    /// <summary>
    /// Progress and gold tweens start only once the enter animation has ended, so their movement is
    /// visible. index must be at least 1, because curCount - 1 indexes GoldCount.
    /// </summary>
    protected override void OnEnterAnimateEnd(Pelvavik.BaseContext context)
    {
        base.OnEnterAnimateEnd(context);
        ChallengeLevelData data = ChallengeController.LevelData;
        int curCount = data.index;
        int preGold = MonoSingleton<ChallengeController>.Instance.GetGoldCountByProgress(curCount - 1);
        if (mContext.timeOut)
        {
            // If the player does not start a video within six seconds, Finish shows the reward
            // box.
            countDownForClickVideo.StartDown(new TimeSpan(0, 0, 6), Finish);
            progressForCon.DoSliderValueTween(curCount - 1, curCount);
            progressForConText.text = string.Format("{0}/{1}", curCount, data.gameTypes.Count);
        }
        else
        {
            Sequence seq = DOTween.Sequence();
            progressForProText.text = string.Format("{0}/{1}", curCount, data.gameTypes.Count);
            seq.Append(progressForPro.DoSliderValueTween(curCount - 1, curCount));
            // For example, with index 3 this counts from GetGoldCountByProgress(2) up to that
            // amount plus GoldCount[2], after the slider tween ends.
            seq.Append(goldCount.DoIntValueTween(preGold, preGold + ChallengeController.GoldCount[curCount - 1]));
            // On the last game, such as index 5 of 5, the reward box replaces the next button.
            if (curCount >= data.gameTypes.Count)
            {
                seq.AppendCallback(()=> {
                    Finish();
                });
            } else {
                // InitUi sets the button to scale zero, so it only appears once both tweens have
                // finished.
                seq.Append(nextBtn.transform.DOScale(1f, 0.2f));
            }
        }
    }

    /// <summary>
    /// Reveals the reward box, plays the reward animation on layer 0 and the glow on layers 1 to 3,
    /// and fills in the challenge gold and the player's current coin balance.
    /// </summary>
    private void Finish()
    {
        boxParent.SetActive(true);
        rewardPanelAnimator.Play("levelupRewardByCenter", 0);
        rewardPanelAnimator.Play("xuanguangdelay", 1);
        rewardPanelAnimator.Play("xuanguangdelay", 2);
        rewardPanelAnimator.Play("xuanguangdelay", 3);
        ChallengeLevelData data = ChallengeController.LevelData;
        int curCount = data.index;
        // Uses curCount, one step past the value behind the tweened gold, which is the same amount
        // OnOKClicked grants.
        int coins = MonoSingleton<ChallengeController>.Instance.GetGoldCountByProgress(curCount);
        if (goldText)
        {
            goldText.text = string.Empty + coins;
        }
        if (textGold)
        {
            textGold.text = string.Empty + GameData.GetPlayerData().Coin;
        }
    }
    
    public override void OnExit(Pelvavik.BaseContext context)
    {
        AdsManager.Instance.onRewardVideoComplete -= OnVideoCompleted;
        AdsManager.Instance.onRewardVideoClose -= OnVideoCloseed;

        base.OnExit(context);
    }

    /// <summary>
    /// Re-runs InitUi, which clears goNext and hides the next button, but does not call
    /// initShowAdLogic, so the ad timing drawn in OnEnter still holds.
    /// </summary>
    public override void OnResume(Pelvavik.BaseContext context)
    {
        this.StartCoroutine(this.InitUi());
        if (!mContext.timeOut)
        {
            Timer.Register(btnDuration, () => {
                if (particleSystem)
                {
                    particleSystem.Play(true);
                }
            }, null, false, false, this);

            this.Invoke(nameof(playWinSound), 0.3f);
        }
    }
    
    public override void OnPause(Pelvavik.BaseContext context)
    {
    }

    /// <summary>
    /// Everything before the yield runs inside the StartCoroutine call itself, so the panels are
    /// set up synchronously.
    /// </summary>
    private IEnumerator InitUi()
    {
        goNext = false;
        nextBtn.transform.localScale = Vector3.zero;
        SetButtonAddActive(false);
        SetPanelActive();
        showAdDelay();

        yield return 0;
    }
    
    /// <summary>
    /// Only on the opening path; the click path invokes the same method from goToNext instead.
    /// </summary>
    private void showAdDelay()
    {
        if (!this.showAdAfterClick)
        {
            this.Invoke("showInterAd", LevelSettleMentForChallengeView.AD_DELAY);
        }
    }

    /// <summary>
    /// 0 always defers the ad to the click and 1 always shows it on opening. Otherwise a uniform
    /// draw decides: with probability 0.3, a draw of 0.2 shows the ad on opening and a draw of 0.5
    /// defers it to the click.
    /// </summary>
    private void initShowAdLogic()
    {
        float probability = MonoSingleton<ServerConfig>.Instance.ServerData.adsettings.insertDelayProbability;
        if (probability < 0 || probability > 1f)
        {
            probability = AD_DELAY_CHANCE;
        }
        if (probability == 0)
        {
            showAdAfterClick = true;
        }
        else if (probability == 1)
        {
            showAdAfterClick = false;
        }
        else
        {
            float value = UnityEngine.Random.Range(0f, 1f);
            showAdAfterClick = (value <= probability) ? false : true;
        }
    }

    private void playWinSound()
    {
        AudioManager.PlayOneShot(eAudioId.win, false);
    }

    /// <summary>
    /// The view is destroyed after its exit animation, so each settlement creates a new instance.
    /// </summary>
    protected override void OnExitAnimateEnd(Pelvavik.BaseContext context)
    {
        base.OnExitAnimateEnd(context);
        UnityEngine.Object.Destroy(this.gameObject);
    }

    /// <summary>
    /// Close and add mirror each other: close pauses the content and shows the add button, and add
    /// hides that button and resumes the content.
    /// </summary>
    public void OnBtnCloseClicked()
    {
        this.SetContObjActive(false);
        this.SetButtonAddActive(true);
    }
    
    public void OnBtnNextClicked()
    {
        if (goNext)
        {
            return;
        }
        goToNext();
    }

    private void goToNext()
    {
        if (goNext)
        {
            return;
        }
        goNext = true;
        // A zero-length timer runs the pop and next-level load on a later tick, after the click-path
        // interstitial has been scheduled.
        Timer.Register(0f, () =>
        {
            this.DelayNext();
        }, null, false, false, null);
        if (this.showAdAfterClick)
        {
            this.Invoke("showInterAd", LevelSettleMentForChallengeView.AD_DELAY_DEFAULT);
        }
    }

    private void DelayNext()
    {
        this.goToNextLevel();
    }
    
    /// <summary>
    /// Pops this popup, which drives OnExit and its destruction, then pushes a game context for
    /// index + 1 once the next challenge level has loaded.
    /// </summary>
    private void goToNextLevel()
    {
        Pelvavik.Singleton<Pelvavik.ContextManager>.Instance.Pop(Pelvavik.UIType.LevelSettleMentForChallengeView, true);
        LevelManager.playNextLevelForChallengeMode(() =>
       {
           Pelvavik.Singleton<Pelvavik.ContextManager>.Instance.Push(new GameContext("挑战", ChallengeController.LevelData.index + 1));
       });
    }
    
    /// <summary>
    /// When both conditions hold, the condition tag is "time" rather than "level".
    /// </summary>
    private void showInterAd()
    {
        if (needShowAd())
        {
            if (AdsManager.Instance.getSceneTimeConditionValue()) {
                AdsManager.Instance.gamepageInterstitialCondition = "time";
            }
            else if (LevelManager.currentlevelCompleteCount >= MonoSingleton<ServerConfig>.GetInstance().ServerData.adsettings.insetDisplayInterval)
            {
                AdsManager.Instance.gamepageInterstitialCondition = "level";
            }
            AdsManager.Instance.showInterstitial(enInterstitial.gamepage, true, 0, true);
        }
    }
    
    /// <summary>
    /// A no-ad purchase blocks the ad; otherwise it needs either enough completed levels for the
    /// server interval or the time condition.
    /// </summary>
    private bool needShowAd()
    {
        return !GameData.HasBoughtNoAd() && (LevelManager.currentlevelCompleteCount >= MonoSingleton<ServerConfig>.GetInstance().ServerData.adsettings.insetDisplayInterval || AdsManager.Instance.getSceneTimeConditionValue());
    }



    public void OnBtnAddClicked()
    {
        this.SetButtonAddActive(false);
        this.SetContObjActive(true);
    }

    /// <summary>
    /// Continues straight away as if a video had been watched, without showing one.
    /// </summary>
    public void OnBtnWatchVideoClicked_Test() {
        Pelvavik.Singleton<Pelvavik.ContextManager>.Instance.Pop(Pelvavik.UIType.LevelSettleMentForChallengeView, true);
        Pelvavik.Singleton<HUIEventManager>.Instance.DispatchUIEvent(enUIEventID.UI_Reset_CountDown_Challenge);
    }
    /// <summary>
    /// canClickVideo stays false while a video is pending or playing, which stops a second request.
    /// Stopping the countdown keeps Finish from firing during the video.
    /// </summary>
    public void OnBtnWatchVideoClicked()
    {
        if (!mContext.canClickVideo) {
            return;
        }
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("click", "More Reward");
        PbAnalytics.LogAppEvent(enFirebase.gameplay_lvup_popup, data);
        bool hasVideo = AdsManager.Instance.isRewardVideoReady();
        if (hasVideo){
            Dictionary<string, object> videoData = new Dictionary<string, object>();
            videoData.Add("From", videoFrom);
            videoData.Add("State", "ready");
            PbAnalytics.LogAppEvent(enFirebase.video_click, videoData);
            mContext.canClickVideo = false;
            Debug.Log("Challenge videoFrom: " + videoFrom);
            countDownForClickVideo.Stop();
            AdsManager.Instance.showRewardVideo(videoFrom);
            return;
        }
        Dictionary<string, object> videoDataNotReady = new Dictionary<string, object>();
        videoDataNotReady.Add("From", videoFrom);
        videoDataNotReady.Add("State", "not_ready");
        PbAnalytics.LogAppEvent(enFirebase.video_click, videoDataNotReady);

        //无网络连接
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Toast.showToast(MultiUtils.GetString("str_Nonetworkcon"));
            return;
        }
        // With no video ready yet, it shows the loading view and polls; the countdown stays
        // stopped until polling ends or the loading view closes.
        countDownForClickVideo.Stop();
        Pelvavik.Singleton<Pelvavik.ContextManager>.Instance.Push(new VideoLoadingContext(OnVideoLoadingClosed));
        checkVideoReadyCoroutine = this.StartCoroutine(checkVideoReady());
    }

    /// <summary>
    /// Polls once per second up to LOADING_TIMEOUT times. With a timeout of 5 it waits about five
    /// seconds, and the check after the loop catches a video that became ready during the last
    /// wait.
    /// </summary>
    private IEnumerator checkVideoReady()
    {
        int count = VideoLoadingView.LOADING_TIMEOUT;
        while (count > 0)
        {
            bool hasVideo = AdsManager.Instance.isRewardVideoReady();
            if (hasVideo)
            {
                break;
            }
            yield return new WaitForSeconds(1);
            count--;
        }
        bool videoReady = AdsManager.Instance.isRewardVideoReady();
        //视频准备好时,显示视频,否则关闭视频loading,显示失败提示
        if (videoReady) {
            Pelvavik.Singleton<Pelvavik.ContextManager>.Instance.Pop(Pelvavik.UIType.VideoLoadingView, true);
            AdsManager.Instance.showRewardVideo(videoFrom);
            mContext.canClickVideo = false;
        }else{
            // On failure the countdown restarts, so the popup still falls through to Finish.
            countDownForClickVideo.StartDown(new TimeSpan(0, 0, 6), Finish);
            Pelvavik.Singleton<Pelvavik.ContextManager>.Instance.Pop(Pelvavik.UIType.VideoLoadingView, true);
            Toast.showToast(MultiUtils.GetString("str_Loadingfaile"));
        }
    }

    private void OnVideoLoadingClosed()
    {
        // Stops the poll started in OnBtnWatchVideoClicked, so it neither shows the video nor
        // restarts the countdown later.
        this.StopCoroutine(checkVideoReadyCoroutine);
        // Restarts the six-second countdown, since it was stopped before the loading view was
        // pushed.
        countDownForClickVideo.StartDown(new TimeSpan(0, 0, 6), Finish);
    }
    
    /// <summary>
    /// videoWatched is set by OnVideoCompleted, so the completion event has to arrive before the
    /// close event for the continue to count.
    /// </summary>
    private void OnVideoCloseed(string from)
    {
        LogUtil.Log("levelSettleMentView: OnVideoCloseed " + from);
        Debug.Log("Challenge videoFrom+from: " + videoFrom+ "+"+from);
        //如果当前界面弹出的,且已经看完奖励
        if (videoFrom.Equals(from))
        {
            if (mContext.videoWatched)
            {
                TaskDataDailyVideo.update();
                // After a full view, it closes the popup and resets the challenge countdown so the
                // player continues the level.
                Pelvavik.Singleton<Pelvavik.ContextManager>.Instance.Pop(Pelvavik.UIType.LevelSettleMentForChallengeView, true);
                Pelvavik.Singleton<HUIEventManager>.Instance.DispatchUIEvent(enUIEventID.UI_Reset_CountDown_Challenge);
            }else{
                // After an early close, clicking is allowed again and the countdown resumes.
                mContext.canClickVideo = true;
                countDownForClickVideo.StartDown(new TimeSpan(0, 0, 6), Finish);
            }
        }
    }

    private void OnVideoCompleted(string from)
    {
        LogUtil.Log("levelSettleMentView: OnVideoCompleted " + from);
        if (videoFrom.Equals(from))
        {
            mContext.videoWatched = true;
        }
    }
    

    /// <summary>
    /// The button is disabled first, so repeated taps cannot grant the coins twice.
    /// </summary>
    public void OnOKClicked()
    {
        btnOk.GetComponent<Button>().interactable = false;
        ChallengeLevelData data = ChallengeController.LevelData;
        int curCount = data.index;
        int coins = MonoSingleton<ChallengeController>.Instance.GetGoldCountByProgress(curCount);
        GameData.GetPlayerData().AddCoin(coins, enCoinChangeType.challenge, false, 0f);

        // ReduceOnce runs before the fly animation, right after the coins are granted.
        data.ReduceOnce();//修改为当前关卡继续连续挑战
        FlyPanelController.showFlyAnimInTargetPanel(cont.transform, goldJumpTransfrom.position, glodSecondPoint.transform.position,glodEndPoint.transform.position, coins, (FlyPanelController.CoinType coinType, float animTime) => {
            if(coinType == FlyPanelController.CoinType.Jump) {
                if(textGold) {
                    // The balance already includes the grant, so the text counts up from before
                    // it. For example, a grant of 100 with a balance of 350 tweens from 250 to
                    // 350.
                    textGold.DoIntValueTween(GameData.GetPlayerData().Coin - coins, GameData.GetPlayerData().Coin, animTime);
                }
                goldInfoUI.showCoinReachAnim(animTime);
            }
            if (coinType == FlyPanelController.CoinType.Last) {
                // When the last coin lands, every context is popped and the home scene loads after
                // 0.45 s.
                Pelvavik.Singleton<Pelvavik.ContextManager>.Instance.PopAll();
                PelvavikSceneManager.DelayLoadToHome(0.45f, true);
            }
        });
    }
}
