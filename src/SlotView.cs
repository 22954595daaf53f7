/*
 * A slot-machine reward popup with three reels. On the first round, OnEnter resets the UI and
 * subscribes to reward-video events. The spin button shows a reward video, and when that video
 * closes after it has completed, the reels spin. A spin takes a reward index from the server
 * config and starts the reels 0.1 s apart, and the last reel's callback calls OnSpinFinished.
 * OnSpinFinished grants the reward and plays a coin or item animation, which then either offers a
 * double-reward video panel or closes the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Pelvavik;
using UnityEngine;
using UnityEngine.UI;

public class SlotView : AnimateView
{
    [SerializeField] private SlotComponent s1;
    [SerializeField] private SlotComponent s2;
    [SerializeField] private SlotComponent s3;
    [SerializeField] private GameObject goLight;
    [SerializeField] private Animator animatorBar;
    [SerializeField] private ParticleSystem particleSystem;
    [SerializeField] private Animator animatorTit;
    [SerializeField] private Text txtRewardTit;
    [SerializeField] private GameObject goGuide;
    [SerializeField] private Image mask;
    [SerializeField] private GameObject goldStartPos;
    [SerializeField] private GameObject goldEndPos;
    [SerializeField] private Text textGoldBar;
    [SerializeField] private GameObject panelNewPlayer;
    [SerializeField] private GameObject panelGold;
    [SerializeField] private GameObject panelDouble;
    [SerializeField] private GameObject panelOneSprite;
    [SerializeField] private StatuImage oneSprite;
    [SerializeField] private GameObject oneSpriteStartPos;
    [SerializeField] private GameObject oneSpriteEndPos;
    private int addCoin;
    private List<TimeRewardItem> rewards;
    /// <summary>
    /// Tag for the double-reward video. The video callbacks compare the tags they receive against
    /// it to decide how to react.
    /// </summary>
    private string videoFrom = VideoClickFrom.slotmachine_pop.ToString();
    private SlotContext slotContext;
    [SerializeField] private Transform rewardTitStartPos;
    [SerializeField] private Transform rewardTitEndPos;
    [SerializeField] private GameObject rewardTitPanel;
    [SerializeField] private Text oneSpriteDes;
    [SerializeField] private Image oneSpriteImage;
    [SerializeField] private Image knifeLight;
    [SerializeField] private Animator btnSpinAnimator;
    [SerializeField] private GoldInfoUI goldInfoUI;
    [SerializeField] private Text txtDoubleSpin;
    /// <summary>
    /// Coin count taken when the popup opens; the coin fly animation starts from this value.
    /// </summary>
    private int oriGold;
    /// <summary>
    /// Endless shine sweep on the double panel. It is killed before a new one starts and in OnExit.
    /// </summary>
    Sequence newFeatureSequence;
    /// <summary>
    /// The running reel sequence, kept so Reset can stop it.
    /// </summary>
    Coroutine dCoroutine;
    protected override void OnEnterAnimateEnd(BaseContext context)
    {
        base.OnEnterAnimateEnd(context);
        // A spin starts by itself only when the context sets autoPlay, and only once the enter
        // animation has ended.
        if ((context as SlotContext).autoPlay)
            Spin();
    }

    protected override void OnExitAnimateEnd(BaseContext context)
    {
        SetActive(false);
    }

    /// <summary>
    /// Set when a reel sequence starts and cleared by Reset. It blocks the spin button and stays
    /// set after a spin finishes, until OnEnter, Spin or OnExit clears it.
    /// </summary>
    bool isSpainning = false;
    public override void OnEnter(BaseContext context)
    {
        isSpainning = false;
        mask.gameObject.SetActive(true);

        slotContext = (SlotContext) context;
        SetActive(true);
        videoFrom = VideoClickFrom.slotmachine_pop.ToString();
        base.OnEnter(context);
        rewards = slotContext.rewards;
        InitUI(slotContext);
        // Handlers are added only on the first round. OnVideoCloseed re-enters this method with
        // secondTime already set, so the handlers are not added twice. OnExit removes them.
        if (!slotContext.secondTime)
        {
            AdsManager.Instance.onRewardVideoComplete += OnVideoCompleted;
            AdsManager.Instance.onRewardVideoClose += OnVideoCloseed;
            GameData.LastGotReward = DateTime.Now;
        }

        // The guide shows only the first time the popup opens, tracked by a flag stored through
        // HPrefs.
        if (HPrefs.GetValue<int>("is_open_slot", 0) == 0)
        {
            goGuide.SetActive(true);
            HPrefs.SetValue<int>("is_open_slot", 1);
        }
        else
        {
            goGuide.SetActive(false);
        }


        initGoldPanel();
        initDoublePanel();
        initOneSpritePanel();
        AudioManager.PlayOneShot(eAudioId.slotmachine_popup_01);
        // The spin label gets the localized "Spin" string, wrapped in a color tag, followed by
        // "+1".
        Utils.GetOrAddComponent<MultiText>(txtDoubleSpin.gameObject).SetFixedText("str_Spin",
            $"<color=#FFF000FF>{MultiUtils.GetString("str_Spin")}</color>" + "+1");
    }

    public override void OnPause(BaseContext context)
    {
    }

    public override void OnResume(BaseContext context)
    {
    }

    public override void OnExit(BaseContext context)
    {
        // Removes the handlers added on the first round; Reset then stops any reel sequence still
        // running.
        AdsManager.Instance.onRewardVideoComplete -= OnVideoCompleted;
        AdsManager.Instance.onRewardVideoClose -= OnVideoCloseed;
        Reset();
        if (newFeatureSequence != null) newFeatureSequence.Kill();
        base.OnExit(context);
    }

    private void InitUI(SlotContext context)
    {
        panelNewPlayer.SetActive(true);
        // Puts the title panel back at its start position so doRewardTitleAnim can slide it again.
        rewardTitPanel.transform.position = rewardTitStartPos.position;
        s1.InitUI(context.rewards);
        s2.InitUI(context.rewards);
        s3.InitUI(context.rewards);
        goLight.SetActive(false);
    }

    public void OnBtnSpinClicked()
    {
        // Ignored while the reels run. The button does not spin directly: it shows a video, and
        // OnVideoCloseed spins once OnVideoCompleted has set secondTime.
        if (isSpainning)
            return;
        OnWatchVideoByFrom(VideoClickFrom.slotmachine_pop + "_Click");
    }

    void Spin()
    {
        // The mask button stays disabled during the spin. doDialogExitAnim and the video-close
        // handler enable it again.
        mask.GetComponent<Button>().interactable = false;
        btnSpinAnimator.Play("onSpin");
        goGuide.SetActive(false);
        Reset();
        animatorBar.Play("bar", -1, 0);
        var idx = -1;
        // GetLuckReward writes the chosen index into idx. That index is passed to all three reels
        // and then used to read rewards in OnSpinFinished.
        ServerConfig.GetInstance().ServerData.timedReward.GetLuckReward(out idx);
        dCoroutine = StartCoroutine(DelayEnd(idx, 2, OnSpinFinished));
    }

    private void Reset()
    {
        isSpainning = false;
        if (dCoroutine != null)
        {
            StopCoroutine(dCoroutine);
            dCoroutine = null;
        }
    }

    /// <summary>
    /// Each reel's stop callback plays a ding and calls BeginOver on the next reel. s3's callback
    /// reports idx through onSpinCallBack and then starts DelayCall, which turns the light off two
    /// seconds later.
    /// </summary>
    IEnumerator DelayEnd(int idx, float delay, Action<int> onSpinCallBack = null)
    {
        isSpainning = true;
        s1.AutoScroll(idx, index =>
        {
            AudioManager.PlayOneShot(eAudioId.slot_machine_Ding);
            s2.BeginOver();
        });
        yield return new WaitForSeconds(0.1f);
        // s1's audio is switched off 0.1 s after it starts, and s2 and s3 are started with false
        // as the extra argument.
        s1.SetUseAudio(false);
        s2.AutoScroll(idx, index =>
        {
            AudioManager.PlayOneShot(eAudioId.slot_machine_Ding);
            s3.BeginOver();
        }, false);
        yield return new WaitForSeconds(0.1f);
        s2.SetUseAudio(false);
        s3.AutoScroll(idx, index =>
        {
            AudioManager.PlayOneShot(eAudioId.slot_machine_Ding);
            // This runs OnSpinFinished, which turns goLight on, before DelayCall is started to
            // turn it off.
            onSpinCallBack(idx);
            s3.SetUseAudio(false);
            StartCoroutine(DelayCall(2));
        }, false);
    }

    IEnumerator DelayCall(float time)
    {
        yield return new WaitForSeconds(time);
        goLight.SetActive(false);
    }

    private void initGoldPanel()
    {
        // Both panel setups record the coin count at entry before any reward is added.
        oriGold = GameData.GetPlayerData().Coin;
        panelGold.SetActive(false);
    }

    private void initDoublePanel()
    {
        oriGold = GameData.GetPlayerData().Coin;
        panelDouble.SetActive(false);
    }

    private void initOneSpritePanel()
    {
        panelOneSprite.SetActive(false);
    }

    public void OnSpinFinished(int idx)
    {
        // Resets the stored slot counter each time a spin finishes.
        HPrefs.SetValue<int>("KEY_SLOT_COUNT", 0);
        var rewardStr = rewards[idx].rewardStr;
        string type = string.Empty;
        int value = -1;
        // SplitReward splits the reward string into a type and an amount. If it fails, nothing is
        // granted: the panel shrinks and the popup closes.
        if (CoreExtension.SplitReward(rewardStr, out type, out value))
        {
            int oldLevel = GameData.GetPlayerData().Level;
            int oldCoin = GameData.GetPlayerData().Coin;
            txtRewardTit.text = CoreExtension.GetRewardDesc(rewardStr);
            doRewardTitleAnim();
            // After a 2 s delay the new-player panel shrinks. Coin rewards then fly value coins;
            // any other reward plays its big icon.
            doPanelNewExitAnim(panelNewPlayer, () =>
            {
                if (CoreExtension.HasCoin(rewardStr))
                {
                    addCoin = value;
                    doCoinAnim(oldCoin, value);
                }
                else
                {
                    doOneSpriteAnim(oneSprite.GetSprite(CoreExtension.GetRewardBigIco(rewardStr)));
                }
            }, 2);
            float itemFlyTime = 0.04F;
            // The reward is added at once rather than after the animation. The float argument here
            // is 2.0 + 7 * 0.04 = 2.28.
            if (GameData.DoAddRewardByStr(rewardStr, enCoinChangeType.chest, enXpChangeType.chest, true,
                2.0f + 7 * itemFlyTime,
                (enType, rewardstrID, value2) => { })) {
            }
        }
        else
        {
            doPanelNewExitAnim(panelNewPlayer, () =>
            {
            }, 2);
            doDialogExitAnim();
        }

        // The light and the particles play on both branches.
        goLight.SetActive(true);
        if (particleSystem)
        {
            particleSystem.Play();
        }
    }

    /// <summary>
    /// Waits delay seconds, then scales the given panel to zero over 4 * 0.04 = 0.16 s. On
    /// completion it deactivates panelNewPlayer, whichever panel was passed, and calls onFinish.
    /// </summary>
    private void doPanelNewExitAnim(GameObject panel, Action onFinish, float delay = 0)
    {
        float flydownTime = 0.04F;
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(delay);
        sequence.Append(panel.transform.DOScale(new Vector3(0, 0, 0), flydownTime * 4));
        sequence.OnComplete(() =>
        {
            panelNewPlayer.SetActive(false);
            onFinish();
        });
    }

    private void doDialogExitAnim()
    {
        // Adds 10 to a stored value on each close until it reaches 30: 0, 10, 20, 30, then it
        // stays at 30.
        if (HPrefs.GetValue<int>("KEY_SLOT_LEVEL_INTERVAL", 0) < 30)
        {
            HPrefs.SetValue<int>("KEY_SLOT_LEVEL_INTERVAL",
                HPrefs.GetValue<int>("KEY_SLOT_LEVEL_INTERVAL", 0) + 10);
        }
        // Fades the mask in over 0.1 s, then pops the view, calls the caller's onclose if it is
        // set, and enables the mask button again.
        mask.DOFade(1, 0.1f).OnComplete(() =>
        {
            LogUtil.Log("===========end");
            this.UIPopSelf(UIType.SlotView);

            if (slotContext.onclose != null)
            {
                slotContext.onclose();
            }
            mask.GetComponent<Button>().interactable = true;
        });
    }

    private void doRewardTitleAnim()
    {
        Sequence sequence = DOTween.Sequence();
        // Only Y moves: over 0.3 s the title panel goes to the end marker's height.
        sequence.Append(rewardTitPanel.transform.DOMoveY(rewardTitEndPos.position.y, 0.3f));
    }

    private void doCoinAnim(int oldCoin, int addCoin)
    {
        panelGold.SetActive(true);
        // The fly animation starts from oriGold and adds addCoin. On a Jump event the gold display
        // animates for animTime, and on the Last event the flow goes on to the double offer or to
        // closing.
        FlyPanelController.showFlyAnimWithGold(goldStartPos.transform.position, oriGold, addCoin,
            (coinType, animTime) =>
            {
                if (coinType == FlyPanelController.CoinType.Jump)
                {
                    goldInfoUI.showCoinReachAnim(animTime);
                }

                if (coinType == FlyPanelController.CoinType.Last)
                {
                    var isVideoReady = AdsManager.Instance.isRewardVideoReady();
                    if (!isVideoReady)
                    {
                        Dictionary<string, object> keyValues = new Dictionary<string, object>();
                        keyValues.Add("From", videoFrom.ToString());
                        // The reason is "0" when there is no network and "1" otherwise.
                        keyValues.Add("reason", Application.internetReachability == NetworkReachability.NotReachable ? "0" : "1");
                        PbAnalytics.LogAppEvent(enFirebase.ads_video_failed, null, param: keyValues);
                    }
                    // The double offer appears only when a video is ready and this is the first
                    // round; in every other case the popup closes.
                    if (isVideoReady && !slotContext.secondTime)
                    {
                        doDoublePanelAnim();
                    }
                    else
                    {
                        doDialogExitAnim();
                    }
                }
            });
    }

    /// <summary>
    /// Timeline: from 0 to 0.25 s the icon jumps in place while the description grows from scale
    /// zero; it then holds for 2 s. At 2.25 s both fade out over 0.25 s while moving to the end
    /// marker's height. The description target is the end Y minus the original gap, so with the
    /// icon at 100, the description at 40 and the end at 300, the description goes to 240.
    /// Completion restores positions, colors and scale so the next play starts from the same
    /// layout.
    /// </summary>
    private void doOneSpriteAnim(Sprite sprite)
    {
        panelOneSprite.SetActive(true);
        float jumpTime = 0.25f;
        float shineTime = 2;
        float flyTime = 0.25f;
        Vector3 imageOldPos = oneSpriteImage.transform.position;
        Vector3 desOldPos = oneSpriteDes.transform.position;
        Color imageOldColor = oneSpriteImage.color;
        Color desOldColor = oneSpriteDes.color;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(oneSpriteImage.transform.DOJump(imageOldPos, 1, 1, jumpTime))
            .AppendInterval(shineTime)
            .Append(oneSpriteImage.DOFade(0, flyTime))
            .Insert(jumpTime + shineTime, oneSpriteImage.transform.DOMoveY(oneSpriteEndPos.transform.position.y, flyTime))
            .Insert(0, oneSpriteDes.transform.DOScale(Vector3.one, jumpTime))
            .Insert(jumpTime + shineTime, oneSpriteDes.transform.DOMoveY(
                oneSpriteEndPos.transform.position.y - (imageOldPos.y - desOldPos.y), flyTime))
            .Insert(jumpTime + shineTime, oneSpriteDes.DOFade(0, flyTime))
            .OnStart(() =>
            {
                oneSpriteImage.enabled = true;
                oneSpriteImage.sprite = sprite;
                oneSpriteImage.SetNativeSize();
                oneSpriteDes.transform.localScale = Vector3.zero;
                AudioManager.PlayOneShot(eAudioId.get_tool_reward);
            }).OnComplete(() =>
            {
                oneSpriteImage.transform.position = imageOldPos;
                oneSpriteDes.transform.position = desOldPos;
                oneSpriteImage.color = imageOldColor;
                oneSpriteDes.color = desOldColor;
                oneSpriteDes.transform.localScale = Vector3.zero;
                panelOneSprite.SetActive(false);
                var isReady = AdsManager.Instance.isRewardVideoReady();
                if (!isReady)
                {
                    Dictionary<string, object> keyValues = new Dictionary<string, object>();
                    keyValues.Add("From", videoFrom.ToString());
                    keyValues.Add("reason", Application.internetReachability == NetworkReachability.NotReachable ? "0" : "1");
                    // Here a failed video is reported to both Firebase and AppsFlyer.
                    PbAnalytics.LogAppEvent(enFirebase.ads_video_failed, null,keyValues);
                    AppsFlyer.trackRichEvent("ads_video_failed", new Dictionary<string, string>()
                    {
                        {"From", videoFrom.ToString()},
                        {
                            "reason",
                            Application.internetReachability == NetworkReachability.NotReachable ? "0" : "1"
                        }
                    });
                }

                if (isReady && !slotContext.secondTime)
                {
                    doDoublePanelAnim();
                }
                else
                {
                    doDialogExitAnim();
                }
            });
    }

    /// <summary>
    /// Pops the double panel in by scaling it 0 to 1.2 to 1 over 0.2 s. It then starts an endless
    /// shine: the knife light moves from local x -330 to 330 in 0.6 s, then waits 1.2 s, restarting
    /// every 1.8 s.
    /// </summary>
    private void doDoublePanelAnim()
    {
        PbAnalytics.LogAppEvent(enFirebase.slotmachinePopup, null, null);
        // A shine that is still running is killed and its light put back at the start, so two
        // sweeps never overlap.
        if (newFeatureSequence != null)
        {
            newFeatureSequence.Kill();
            knifeLight.transform.localPosition = new Vector3(-330, 0, 0);
        }
        panelDouble.SetActive(true);
        Sequence sequenceDouble = DOTween.Sequence();
        panelDouble.transform.localScale = Vector3.zero;
        sequenceDouble.Append(panelDouble.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.1f));
        sequenceDouble.Append(panelDouble.transform.DOScale(Vector3.one, 0.1f).OnComplete (() =>
        {
            float duration = 0.12f;
            newFeatureSequence = DOTween.Sequence();
            newFeatureSequence.Append(knifeLight.transform.DOLocalMoveX(330, duration * 5).OnStart(() =>
            {
                knifeLight.transform.localPosition = new Vector3(-330, 0, 0);
            }));
            newFeatureSequence.AppendInterval(duration * 10);
            newFeatureSequence.SetLoops(-1, LoopType.Restart);
            newFeatureSequence.OnStart(() =>
            {
                knifeLight.enabled = true;
            });
            newFeatureSequence.OnComplete(() =>
            {
                knifeLight.enabled = false;
            });
        }));
        sequenceDouble.OnComplete(() =>
        {
            // The popup sound plays once the pop-in finishes.
            AudioManager.PlayOneShot(eAudioId.video_popup);
        });
    }

    public void OnBtnCoinClicked()
    {
        Singleton<ContextManager>.Instance.Push(new ShopContext(IAPFrom.other));
    }

    public void OnBtnWatchVideoClicked()
    {
        OnWatchVideoByFrom(videoFrom);
    }

    /// <summary>
    /// Shared by the spin button, whose tag is slotmachine_pop plus "_Click", and by the
    /// double-panel button, whose tag is videoFrom. The tag comes back in the video callbacks and
    /// picks their branch. The double panel and the mask are hidden while the video plays.
    /// </summary>
    private void OnWatchVideoByFrom(string videoFrom)
    {
        slotContext.watchBtnClicked = true;
        Dictionary<string, object> keyValues = new Dictionary<string, object>();
        keyValues.Add("From", videoFrom);
        keyValues.Add("State", "ready");
        PbAnalytics.LogAppEvent(enFirebase.video_click, keyValues);
        AdsManager.Instance.showRewardVideo(videoFrom);
        panelDouble.SetActive(false);
        mask.gameObject.SetActive(false);
        mask.GetComponent<Button>().interactable = false;
        LogUtil.Log($"slotview: OnBtnWatchVideoClicked ");
    }

    public void OnBtnNoClicked()
    {
        // Declining shrinks the double panel and closes the popup. Players at level 4 or higher
        // also see an interstitial if one is ready.
        doPanelNewExitAnim(panelDouble, () =>
        {
        });
        doDialogExitAnim();
        if (GameData.GetPlayerData().Level < 4)
        {
            return;
        }

        if (AdsManager.Instance.isInterstitialReady())
        {
            AdsManager.Instance.showInterstitial(enInterstitial.slotpage, true);
        }
    }

    public void Close()
    {
        this.UIPopSelf(UIType.SlotView);
    }

    private void OnVideoCloseed(string from)
    {
        LogUtil.Log($"slotview: OnVideoCloseed {from}");
        // The video for the second spin came from the double panel. Closing it re-enters the popup
        // as the second round when it was completed, and otherwise closes the popup as its No does.
        if (videoFrom.Equals(from))
        {
            mask.gameObject.SetActive(true);
            mask.GetComponent<Button>().interactable = true;
            if (!slotContext.secondTime)
            {
                this.UIPopSelf(UIType.SlotView);
                slotContext.onclose?.Invoke();
            }
            else
            {
                TaskDataDailyVideo.update();
                OnEnter(slotContext);
            }
        }
        else if (from.Equals(VideoClickFrom.slotmachine_pop + "_Click"))
        {
            mask.gameObject.SetActive(true);
            mask.GetComponent<Button>().interactable = true;
            if (!slotContext.secondTime)
            {
                this.UIPopSelf(UIType.SlotView);
            }
            else
            {
                TaskDataDailyVideo.update();
                Spin();
            }
        }
    }

    /// <summary>
    /// Completion only sets secondTime; the reaction itself happens in OnVideoCloseed for the same
    /// tag.
    /// </summary>
    private void OnVideoCompleted(string from)
    {
        LogUtil.Log($"slotview: OnVideoCompleted {from}");
        if (videoFrom.Equals(from) || from.Equals(VideoClickFrom.slotmachine_pop + "_Click"))
        {
            slotContext.secondTime = true;
        }
    }
}
