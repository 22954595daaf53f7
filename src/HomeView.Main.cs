/*
 * Drives the home screen: on entry it takes the game list from the context and builds one row per
 * configured game, in config order. It builds the challenge row itself when the list has no
 * challenge entry, and ends with a "Coming soon" row. It then sizes the scroll panel, scrolls
 * toward the last-played game and staggers the row animations in. Coin, experience and language
 * subscriptions added in OnEnter and removed in OnExit keep the header and row names current. A
 * one-second repeating timer drives the gift button's countdown and sprite, and taps on rows, gift
 * and last-play buttons move to other screens through the context stack.
 */
using Pelvavik;
using Spine.Unity;
using Firebase.Analytics;
using Spine;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class HomeView : AnimateView
{

    /// <summary>
    /// Static, so it survives new HomeView instances: fireLog sends its analytics only on the first
    /// entry of the whole run.
    /// </summary>
    private static bool isFireHome = false;
    /// <summary>
    /// First page
    /// </summary>
    [SerializeField]
    private int firstPosition = -93;//初始位置

    /// <summary>
    /// height between items
    /// </summary>
    [SerializeField]
    private int height = 378;//上下窗口高度

    /// <summary>
    /// Height from next item
    /// </summary>
    [SerializeField]
    private int paddingBottom = 50;//上下窗口间距

    public VerticalLayoutGroup group;
    public GameObject gamePrefab;
    [SerializeField]
    private ScrollRect scrollRect;
    [SerializeField]
    private Slider sliderPlayerExp;
    [SerializeField]
    private Text txtLevel;
    [SerializeField]
    private Text txtCoin;

    [SerializeField]
    private Text txtTimeReward;
    [SerializeField]
    private NowPromoingButton nowPromoingButton;

    [SerializeField]
    private GameObject txtTimeObject;
    [SerializeField]
    private StatuImage statuImage;
    [SerializeField]
    private GoldInfoUI goldInfoUI;

    /// <summary>
    /// Stays INIT until timerRewardCall first runs; OnResume logs the slot icon state only after
    /// that.
    /// </summary>
    SlotIconState slotIconState = SlotIconState.INIT;

    [SerializeField]
    private GameObject giftPanel;

    private List<ResponseGameInfo> gameInfos;
    /// <summary>
    /// Created at most once per entry by initTimeRewardButton, cancelled and cleared in OnExit, and
    /// paused or resumed by OnApplicationPause.
    /// </summary>
    private Timer timerReward;
    /// <summary>
    /// Set by initUI from the last-played row and read by PlayAnimation to decide whether the upper
    /// half of the rows skips the staggered delay.
    /// </summary>
    public float v;//竖向滚动条位置

    [SerializeField]
    private VerticalLayoutGroup verticalLayoutGroup;
    [SerializeField]
    public PlayerInfoUI playerInfoUI;

    [SerializeField]
    private GameObject startPoint;
    [SerializeField]
    private GameObject endPoint;

    public LastPlayOnHome lastPlayOnHome;

    #region 打点
    /// <summary>
    /// The State parameter is "UpdateSuccess" when patching succeeded; otherwise it is whatever
    /// reason PatchManager reports.
    /// </summary>
    private void fireLog()
    {
        if (isFireHome)
            return;
        // Set before logging, so a second entry returns at once even if one of the log calls below
        // throws.
        isFireHome = true;

        string state = string.Empty;
        if(Pelvavik.PatchManager.EnPatchState == enPatchState.Success)
        {
            state = "UpdateSuccess";
        }
        else
        {
            state = PatchManager.PatchReason;
        }
        
        PbAnalytics.LogAppEvent(enFirebase.homepage_enter,
            new Dictionary<string, object>
        {
                { "State", state }
        });

        Umeng.Analytics.Event("homepage_enter");
    }
    #region lifeCell
    /// <summary>
    /// gameInfos must be taken from the context before initUI, which looks every configured game up
    /// in it; the context is cast directly, so it must be a HomeContext.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        SetActive(true);

        base.OnEnter(context);
        playerInfoUI.PlayEnter();
        HomeContext homeContext = (HomeContext)context;
        gameInfos = homeContext.gameInfos;

        // Paired with the removal in OnExit; unlike UI_Refresh_UnLockGame, which Start adds for
        // the component's whole lifetime.
        Singleton<HUIEventManager>.Instance.AddUIEventListener(enUIEventID.Data_UnLockNewGame, OnUnLockNewGame);

        initUI();
        InitEvent();

        // Runs on every entry, resume and Start; the null check inside keeps these repeated calls
        // from stacking timers.
        initTimeRewardButton();
        HonorManager.getUserExceed(null);
        fireLog();
    }

    public override void OnResume(BaseContext context)
    {
        // The state only leaves INIT once the reward timer has ticked, so a resume within the
        // first second after entry logs nothing.
        if (slotIconState != SlotIconState.INIT)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("State", slotIconState.ToString());

            // 运营统计_slot_icon在首页状态在展示事件
            PbAnalytics.LogAppEvent(enFirebase.slotmachine_icon_show, parameters);
        }
        playerInfoUI.Refresh();
        initTimeRewardButton();

        NowPromoingEntry();

        BaseContext preContext = Singleton<ContextManager>.Instance.GetPopPreContext();
        // The dialog queue is shown again only when the context that was just popped uses the
        // Normal camera type.
        if (preContext != null && preContext.ViewType.canvansConfig.cameraType == Pelvavik.CameraType.Normal)
        {
            MonoSingleton<DialogLogic>.Instance.DisplayDialog();
        }
        
    }

    public override void OnPause(BaseContext context)
    {

    }

    public override void OnExit(BaseContext context)
    {
        Singleton<HUIEventManager>.Instance.RemoveUIEventListener(enUIEventID.Data_UnLockNewGame, OnUnLockNewGame);
        playerInfoUI.PlayExit();
        // Clearing the row caches and unsubscribing here lets the next OnEnter rebuild rows and
        // listeners without duplicates.
        ClearCaches();
        UnInitEvent();
        if (timerReward != null) timerReward.Cancel();
        timerReward = null;
        SetActive(false);
    }

    protected override void OnEnterAnimateEnd(BaseContext context)
    {
        MonoSingleton<DialogLogic>.Instance.DisplayDialog();

        // Short-circuit order matters: the interstitial is attempted only when no dialog is
        // waiting, and the promotion shows only when neither a dialog nor an interstitial was
        // shown.
        if (!MonoSingleton<DialogLogic>.Instance.IsNeedShow() && !AdsManager.Instance.showInterstitial(enInterstitial.homepage))
        {
            MonoSingleton<PromotionDialogLogic>.Instance.Show();;
        }
    }

    protected override void OnExitAnimateEnd(BaseContext context)
    {
        SetActive(false);
    }
    #endregion
    #endregion
    void Start()
    {
        // Restores the scroll position that initUI computed, since Start can run after OnEnter has
        // already set it.
        scrollRect.verticalNormalizedPosition = v;
        Singleton<HUIEventManager>.Instance.AddUIEventListener(enUIEventID.UI_Refresh_UnLockGame, OnNewGameUnlock);

        initTimeRewardButton();

        NowPromoingEntry();
    }

    void OnDestroy()
    {
        Singleton<HUIEventManager>.Instance.RemoveUIEventListener(enUIEventID.UI_Refresh_UnLockGame, OnNewGameUnlock);
    }

    protected void InitEvent()
    {
        Singleton<HUIEventManager>.Instance.AddUIEventListener(enUIEventID.Data_PlayerCoin_Changed, OnCoinChanged);
        Singleton<HUIEventManager>.Instance.AddUIEventListener(enUIEventID.Data_PlayerExp_Changed, OnExpChanged);
        MonoSingleton<LanguagesManager>.Instance.OnLanguageChangedEvent += Instance_OnLanguageChangedEvent;
    }

    private void Instance_OnLanguageChangedEvent(enLanguage arg1, enLanguage arg2)
    {
        restGameName();
    }

    protected void UnInitEvent()
    {
        Singleton<HUIEventManager>.Instance.RemoveUIEventListener(enUIEventID.Data_PlayerCoin_Changed, OnCoinChanged);
        Singleton<HUIEventManager>.Instance.RemoveUIEventListener(enUIEventID.Data_PlayerExp_Changed, OnExpChanged);
        MonoSingleton<LanguagesManager>.Instance.OnLanguageChangedEvent -= Instance_OnLanguageChangedEvent;
    }

    #region Init
    /// <summary>
    /// Walks the global game config in order, so row i sits at config position i. A configured type
    /// missing from gameInfos yields no row unless it is CHALLENGE, yet it still reserves its slot
    /// in the layout.
    /// </summary>
    private void initUI()
    {
        int index = 0;
        GlobalGameConfig globalConfig = GameLauncherConfigCtl.Instance.gameLauncherConfig.globalGameConfig;
        for (int i = 0; i < globalConfig.Count; ++i)
        {
            // Match by enum type; a config entry without server info falls into the skip branch
            // below.
            var item = gameInfos.Find(s => s.EGameType == globalConfig[i].gameType);
            if (item == null)
            {
                if (globalConfig[i].gameType == GameType.CHALLENGE)
                {
                    // index is passed by ref so the challenge row can become the scroll target
                    // when it was the last game played.
                    CreateChallengeItemUI(i, ref index);
                }
                //配置保护，为判空时已处理
                continue;
            }

            GameType gameType = item.EGameType;
            bool isUnlock = GameData.Instance.mGameUnlockData.IsUnlock(item.GameType);
            bool isTempUnlock = GameData.Instance.mTempUnlockData.IsUnlock(item.GameType);

            GameObject gameObject = GameObject.Instantiate(gamePrefab);
            gameObject.SetActive(false);//每创建好一个，先SetActive(false); 填充数据，创建后再SetActive(true);否者会反复触发OnEnable函数
            gameObject.name = item.GameType;
            gameObject.transform.SetParent(group.transform);
            gameObject.transform.localScale = Vector3.one;
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.transform.Find("contUnlock/txtGameName").GetComponent<Text>().text = item.GetName();
            // item is declared inside the loop, so each button's closure keeps its own game rather
            // than the last one iterated.
            gameObject.GetComponent<Button>().onClick.AddListener(() =>
            {
                onItemClick(item);
            });

            bool isLastPlayGame = GameData.GetLastPlayGame() == gameType;
            // Only the last match wins, which gives initUI the row to scroll to; index stays 0
            // (top) when no row matches.
            if (isLastPlayGame) index = i;

            gameObject.transform.Find("contUnlock/imgLastPlay").gameObject.SetActive(isLastPlayGame);

            SkeletonGraphic skeletonGraphic = gameObject.transform.Find("contUnlock/contIcon/SpineIcon").GetComponent<SkeletonGraphic>();
            string animationName = string.Empty;
            // The false flag asks for the main icon; the second lookup further down passes true
            // for the SpineIconKT and imgShow pair. A null asset falls back to the static sprite.
            SkeletonDataAsset skeletonDataAsset = Singleton<GlobalGameController>.Instance.GetGameSpineIcon(gameType, false, out animationName);

            if (skeletonDataAsset == null)
            {
                skeletonGraphic.gameObject.SetActive(false);
            }
            else
            {
                skeletonGraphic.skeletonDataAsset = skeletonDataAsset;
                skeletonGraphic.startingAnimation = animationName;
                skeletonGraphic.startingLoop = true;
                skeletonGraphic.Initialize(false);
                skeletonGraphic.AnimationState.SetAnimation(0, animationName, true);
            }

            var imgIconTrans = gameObject.transform.Find("contUnlock/contIcon/imgIcon").transform;
            if (skeletonDataAsset == null)
            {
                imgIconTrans.GetComponent<Image>().sprite = Singleton<GlobalGameController>.Instance.GetGameIcon(gameType);
                imgIconTrans.GetComponent<Image>().SetNativeSize();
            }
            else
            {
                imgIconTrans.gameObject.SetActive(false);
            }

            // Both counters read "completed/total", for example 3/10 sections and 45/120 levels.
            gameObject.transform.Find("contUnlock/cont/txtBadge").GetComponent<Text>().text = string.Format("{0}/{1}", GameData.GetAllCompletedSectionCount(gameType), GameConfig.GetSectionsCount(item.EGameType));
            gameObject.transform.Find("contUnlock/cont/txtLevelProgress").GetComponent<Text>().text = string.Format("{0}/{1}", GameData.GetAllCompletedLevelsCount(gameType), GameConfig.GetLevelsCount(item.EGameType));

            // The "new" badge shows only for games in GameData's NewGame set that have not yet
            // been marked as shown.
            bool isNewGame = IsNewGame(gameType) && !GameData.IsNewGameShown(gameType);
            gameObject.transform.Find("contUnlock/imgNewGame").gameObject.SetActive(isNewGame);

            // SetUnlock also colours the row background and hides the free-unlock badge. The
            // colour and badge set just below therefore overwrite its results when rows are first
            // built.
            SetUnlock(gameObject.transform, gameType, isUnlock, isTempUnlock);

            var uigame = LocalGlobalSetting.UIGameInfo.TryGet(gameType);

            Image mImage = gameObject.GetComponent<Image>();
            if (isUnlock || isTempUnlock)
            {
                // Colour by row position from LocalGlobalSetting when the game has UI settings;
                // otherwise the fixed default colour.
                mImage.color = uigame != null ? LocalGlobalSetting.GetGameItemColor(i) : UIColorDefine.Color1; // 颜色配置表定义的颜色大部分无法实现
            }
            else
            {
                mImage.color = Color.gray;

                // A locked game that can be unlocked by video gets its free-unlock badge back
                // after SetUnlock hid it.
                if (gameUnclock.IsVideoGame(item.EGameType))
                {
                    gameObject.transform.Find("contUnlock/freeUnlock").gameObject.SetActive(true);
                }
            }

            if (uigame != null)
            {
                SkeletonGraphic ktSkeletonGraphic = gameObject.transform.Find("contUnlock/contIcon/SpineIconKT").GetComponent<SkeletonGraphic>();
                animationName = string.Empty;
                skeletonDataAsset = Singleton<GlobalGameController>.Instance.GetGameSpineIcon(gameType, true, out animationName);

                if (skeletonDataAsset == null)
                {
                    ktSkeletonGraphic.gameObject.SetActive(false);
                }
                else
                {
                    ktSkeletonGraphic.skeletonDataAsset = skeletonDataAsset;
                    ktSkeletonGraphic.startingAnimation = animationName;
                    ktSkeletonGraphic.startingLoop = true;
                    ktSkeletonGraphic.Initialize(false);
                    ktSkeletonGraphic.AnimationState.SetAnimation(0, animationName, true);
                }

                var imgShow = gameObject.transform.Find("contUnlock/contIcon/imgShow").GetComponent<Image>();
                if (skeletonDataAsset == null)
                {
                   imgShow.sprite = Singleton<GlobalGameController>.Instance.GetGameKtIcon(gameType);
                }else
                {
                    imgShow.gameObject.SetActive(false);
                }
            }

            // With the default fields, row i sits at -93 - 378*i - 50*i, so row 0 is at -93 and
            // row 2 is at -949.
            gameObject.transform.SetAnchoredPosition3D_Y(firstPosition - height * i - i * paddingBottom);

        }

        //coming soon
        GameObject commingObject = GameObject.Instantiate(gamePrefab);
        commingObject.SetActive(false);//每创建好一个，先SetActive(false); 填充数据，创建后再SetActive(true);否者会反复触发OnEnable函数
        commingObject.name = "Coming soon";
        commingObject.transform.SetParent(group.transform);
        commingObject.transform.localScale = Vector3.one;
        commingObject.transform.localPosition = Vector3.zero;

        commingObject.transform.Find("contUnlock").gameObject.SetActive(false);
        commingObject.transform.Find("contComming").gameObject.SetActive(true);

        // The "Coming soon" row takes the slot just after the last configured game, for example Y
        // = -2233 for five games.
        commingObject.transform.SetAnchoredPosition3D_Y(firstPosition - height * globalConfig.Count - globalConfig.Count * paddingBottom);

        lastPlayOnHome.InitLastPlay(gameInfos);

        // The panel holds Count + 1 rows and Count gaps, plus the first offset and the margin. For
        // five games with the defaults: 6*378 + 5*50 + 93 + 160 = 2771.
        float panelHeight = (globalConfig.Count + 1) * height + globalConfig.Count * paddingBottom + Mathf.Abs(firstPosition) + 160; // 160为上下边距
        RectTransform panel = commingObject.transform.parent.GetComponent<RectTransform>();
        panel.sizeDelta = new Vector2(panel.sizeDelta.x, panelHeight);
        initPlayer();

        // For the last row this gives 1/Count (0.2 for five games); otherwise it gives 1 -
        // index/Count, so index 0 yields 1 (the top) and index 2 of 5 yields 0.6.
        v = ((index + 1) == globalConfig.Count) ? (1.0f - (float)(globalConfig.Count - 1) / (float)globalConfig.Count) : (1.0f - index * 1.0f / globalConfig.Count);

        scrollRect.verticalNormalizedPosition = v;
        // Rows were created inactive; this coroutine activates them and plays their enter
        // animation.
        StartCoroutine(PlayAnimation());
    }

    /// <summary>
    /// Builds the challenge row from a locally made game info, mirroring the regular row build,
    /// with progress taken from ChallengeController instead of section and level counts.
    /// </summary>
    private void CreateChallengeItemUI(int i, ref int index)
    {
        ResponseGameInfo item = new ResponseGameInfo()
        {
            GameType = GameType.CHALLENGE.ToString(),
            Name = GameType.CHALLENGE.ToString(),
            Names = new Dictionary<string, string>
            {
                {"zh", "挑战模式" }
            }
        };

        // The challenge mode is unlocked on the spot, so the row is always drawn as unlocked
        // below.
        if (!GameData.Instance.mGameUnlockData.IsUnlock(item.GameType))
        {
            GameData.GetGameUnLockData().DoUnlockGame(item.GameType, enUnlockGameType.levelup, true);
        }

        var challengedata = ChallengeController.LevelData;

        GameType gameType = item.EGameType;
        GameObject gameObject = GameObject.Instantiate(gamePrefab);
        gameObject.SetActive(false);//每创建好一个，先SetActive(false); 填充数据，创建后再SetActive(true);否者会反复触发OnEnable函数
        gameObject.name = item.GameType;
        gameObject.transform.SetParent(group.transform);
        gameObject.transform.localScale = Vector3.one;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.Find("contUnlock/txtGameName").GetComponent<Text>().text = item.GetName();
        gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            onItemClick(item);
        });

        bool isLastPlayGame = GameData.GetLastPlayGame() == gameType;
        if (isLastPlayGame) index = i;

        gameObject.transform.Find("contUnlock/imgLastPlay").gameObject.SetActive(isLastPlayGame);

        SkeletonGraphic skeletonGraphic = gameObject.transform.Find("contUnlock/contIcon/SpineIcon").GetComponent<SkeletonGraphic>();
        string animationName = string.Empty;
        SkeletonDataAsset skeletonDataAsset = Singleton<GlobalGameController>.Instance.GetGameSpineIcon(gameType, false, out animationName);

        if (skeletonDataAsset == null)
        {
            skeletonGraphic.gameObject.SetActive(false);
        }
        else
        {
            skeletonGraphic.skeletonDataAsset = skeletonDataAsset;
            skeletonGraphic.startingAnimation = animationName;
            skeletonGraphic.startingLoop = true;
            skeletonGraphic.Initialize(false);
            skeletonGraphic.AnimationState.SetAnimation(0, animationName, true);
        }

        var imgIconTrans = gameObject.transform.Find("contUnlock/contIcon/imgIcon").transform;
        if (skeletonDataAsset == null)
        {
            imgIconTrans.GetComponent<Image>().sprite = Singleton<GlobalGameController>.Instance.GetGameIcon(gameType);
            imgIconTrans.GetComponent<Image>().SetNativeSize();
        }
        else
        {
            imgIconTrans.gameObject.SetActive(false);
        }

        gameObject.transform.Find("contUnlock/cont/txtBadge").GetComponent<Text>().text = string.Format("{0}/{1}", 0, 0);
        // Progress reads as the challenge's current index over the number of game types in its
        // level data, while the badge is fixed at 0/0.
        gameObject.transform.Find("contUnlock/cont/txtLevelProgress").GetComponent<Text>().text = string.Format("{0}/{1}", challengedata.index, challengedata.gameTypes.Count);

        gameObject.transform.Find("contUnlock/imgNewGame").gameObject.SetActive(false);

        SkeletonGraphic challengeBg = gameObject.transform.Find("contUnlock/ChallengeBackGroup").GetComponent<SkeletonGraphic>();
        challengeBg.gameObject.SetActive(true);
        // The challenge background is a Spine graphic shown only on this row; Initialize(true)
        // rebuilds it even if it was already set up.
        challengeBg.Initialize(true);

        bool isUnlock = true;
        bool isTempUnlock = false;

        SetUnlock(gameObject.transform, gameType, isUnlock, isTempUnlock);

        var uigame = LocalGlobalSetting.UIGameInfo.TryGet(gameType);

        Image mImage = gameObject.GetComponent<Image>();

        mImage.color = uigame != null ? LocalGlobalSetting.GetGameItemColor(i) : UIColorDefine.Color1; // 颜色配置表定义的颜色大部分无法实现

        if (uigame != null)
        {
            SkeletonGraphic ktSkeletonGraphic = gameObject.transform.Find("contUnlock/contIcon/SpineIconKT").GetComponent<SkeletonGraphic>();
            animationName = string.Empty;
            skeletonDataAsset = Singleton<GlobalGameController>.Instance.GetGameSpineIcon(gameType, true, out animationName);

            if (skeletonDataAsset == null)
            {
                ktSkeletonGraphic.gameObject.SetActive(false);
            }
            else
            {
                ktSkeletonGraphic.skeletonDataAsset = skeletonDataAsset;
                ktSkeletonGraphic.startingAnimation = animationName;
                ktSkeletonGraphic.startingLoop = true;
                ktSkeletonGraphic.Initialize(false);
                ktSkeletonGraphic.AnimationState.SetAnimation(0, animationName, true);
            }

            var imgShow = gameObject.transform.Find("contUnlock/contIcon/imgShow").GetComponent<Image>();
            if (skeletonDataAsset == null)
            {
                imgShow.sprite = Singleton<GlobalGameController>.Instance.GetGameKtIcon(gameType);
            }
            else
            {
                imgShow.gameObject.SetActive(false);
            }
        }

        gameObject.transform.SetAnchoredPosition3D_Y(firstPosition - height * i - i * paddingBottom);
    }

    private void initPlayer()
    {
        PlayerData playerData = GameData.GetPlayerData();
        // The slider spans the experience needed for the next level, so at level 3 its maximum is
        // GetLevelExp(4) and its value is the current experience.
        sliderPlayerExp.maxValue = MonoSingleton<ServerConfig>.GetInstance().ServerData.userLevel.GetLevelExp(GameData.GetPlayerData().Level + 1);
        sliderPlayerExp.value = GameData.GetPlayerData().Exp;
        txtLevel.text = string.Format("LV.{0}", playerData.Level);
        txtCoin.text = string.Format("{0}", playerData.Coin);
    }
    #endregion

    /// <summary>
    /// Shows the gift button only while the slot has a count. The one-second repeating timer is
    /// registered once per entry (OnExit cancels it) and kept even after the panel hides.
    /// </summary>
    private void initTimeRewardButton()
    {
        // The whole gift panel is visible only while SlotContext reports a count; with no count,
        // no timer is started.
        if (SlotContext.HasCount())
        {
            giftPanel.SetActive(true);
            shakeAnim();
            if (timerReward == null)
            {
                // A one-second repeating timer, kept even if a later call hides the panel; only
                // OnExit cancels it.
                timerReward = Timer.Register(1.0f, () =>
                {
                    timerRewardCall();
                }, null, true, true);
            }
        }
        else
            giftPanel.SetActive(false);
    }
    private void timerRewardCall()
    {
        // An empty string means the reward time has been reached, and then the countdown text
        // object is hidden.
        txtTimeReward.text = getCountDonwTimeStr();
        if (txtTimeReward.text == string.Empty)
        {
            txtTimeObject.SetActive(false);
        }else
        {
            txtTimeObject.SetActive(true);
        }
        string iconName = "icon-giftbox-unclick";
        // The Ready or NotReady state set here is what OnResume reports to analytics.
        if (hasTimeReward())
        {
            iconName = "timerReward";
            slotIconState = SlotIconState.Ready;
        }
        else
        {
            iconName = "icon-giftbox-unclick";
            slotIconState = SlotIconState.NotReady;
        }
        statuImage.SetSprite(iconName);
        // Called every tick, but the guard inside shakeAnim keeps the looping sequence from being
        // rebuilt while it plays.
        shakeAnim();
    }

    Sequence mySequence;
    private void shakeAnim()
    {
        // A new sequence is built only if none exists or the previous one stopped playing; with
        // infinite loops it normally plays until it is killed.
        if (mySequence == null || !mySequence.IsPlaying())
        {
            Transform shakeTransform = giftPanel.GetComponent<Transform>();
            mySequence = DOTween.Sequence();
            // With per = 0.04 s: a 0.12 s wait and three 0.08 s scale steps end at 0.36 s. The
            // inserted tilt to 15 degrees runs from 0.32 to 0.40 s. The following rotations then
            // run 0.40-0.56, 0.56-0.72 and 0.72-0.80 s, and the final 1.0 s pause makes each loop
            // 1.8 s.
            float per = 0.04f;
            mySequence.AppendInterval(per * 3);
            mySequence.Append(shakeTransform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), per * 2));
            mySequence.Append(shakeTransform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), per * 2));
            mySequence.Append(shakeTransform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), per * 2));
            mySequence.Insert(per * 8, shakeTransform.DORotate(new Vector3(0, 0, 15), per * 2));
            mySequence.Append(shakeTransform.DORotate(new Vector3(0, 0, -10), per * 4));
            mySequence.Append(shakeTransform.DORotate(new Vector3(0, 0, 5), per * 4));
            mySequence.Append(shakeTransform.DORotate(new Vector3(0, 0, 0), per * 2));
            mySequence.AppendInterval(per * 25);

            // A loop count of -1 repeats the sequence indefinitely in DOTween.
            mySequence.SetLoops(-1);
        }
    }

    public void NowPromoingEntry()
    {
        if (nowPromoingButton != null)
        {
            nowPromoingButton.NowPromoingEntry();
        }
    }




    /// <summary>
    /// Pausing stops the countdown timer's own clock while the application is backgrounded; the
    /// countdown text itself is computed from DateTime.Now, so it catches up on the next tick.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (timerReward != null)
        {
            if (pause)
            {
                timerReward.Pause();
            }
            else
            {
                timerReward.Resume();
            }
        }
    }

    #region Response Methods
    private void onItemClick(ResponseGameInfo gameInfo)
    {

        try
        {
            // Enum.Parse throws for a name that isn't a GameType. The catch only logs, so
            // LevelManager.gameType then keeps its previous value.
            LevelManager.gameType = (GameType)Enum.Parse(typeof(GameType), gameInfo.GameType);
            LevelManager.gameName = gameInfo.Name;
        }
        catch (Exception)
        {
            LogUtil.LogError("游戏类型错误");
        }
        finally
        {
            // The click event is logged in every case, with whatever type LevelManager holds after
            // the parse attempt.
            PbAnalytics.LogAppEvent(enFirebase.homepage_gamelist, "click", LevelManager.gameType.ToString());
        }

        // A locked game opens an unlock screen and returns before the last-played game is
        // recorded.
        if (!GameData.Instance.mGameUnlockData.IsUnlock(gameInfo.GameType))
        {
            if (gameUnclock.IsVideoGame(gameInfo.GameType.ToGameType()))
            {
                Singleton<ContextManager>.Instance.Push(new UnLockVideoGameContext());//进入视频解锁
            }else
            {
                Singleton<ContextManager>.Instance.Push(new UnLockGameContext(false));//进入关卡解锁
            }
            return;
        }

        // Recorded before branching, so even a challenge refused by IsEntryAllowed becomes the
        // last-played game.
        GameData.SetLastPlayGame(LevelManager.gameType);
        if (LevelManager.gameType == GameType.CHALLENGE)
        {
            if (ChallengeController.LevelData.IsEntryAllowed())
            {
                // The view's own exit animation starts 0.1 s later while the coroutine plays the
                // row exits; its callback runs right after the last row starts, not when the
                // animations finish.
                Timer.Register(0.1f, () =>
                {
                    _animator.Play("OnExit", -1, 0);
                });

                StartCoroutine(PlayAnimation(true, () =>
                {
                    Singleton<ContextManager>.Instance.PopAll(null);
                    MonoSingleton<ChallengeController>.Instance.LoadLevel();
                }));
            }
            else
            {
                Singleton<ContextManager>.Instance.Push(new AddChallengeCountContent());
            }

        }
        else if (GameData.IsForceNewbieGuide(LevelManager.gameType))
        {
            // Forced newbie-guide games start their level directly, with no exit animation.
            LevelManager.playNewbieLevel(LevelManager.gameType);
        }
        else
        {
            Timer.Register(0.1f, () =>
            {
                _animator.Play("OnExit", -1, 0);
            });

            StartCoroutine(PlayAnimation(true, () =>
            {
                Singleton<ContextManager>.Instance.PopAll(null);
                Singleton<ContextManager>.Instance.Push(new SectionSelectContext());
            }));
        }
    }

    public void OnBtnSettingClicked()
    {
        Singleton<ContextManager>.Instance.Push(new SettingContext());
        PbAnalytics.LogAppEvent(enFirebase.homepage_settings, (float?)null, null);
    }

    public void OnBtnEmailClicked()
    {
        var defaultBody = EmailUtil.getDefalutContent();
        EmailUtil.ContactUs(defaultBody);
        PbAnalytics.LogAppEvent(enFirebase.contact, (float?)null, null);
    }

    public void OnBtnFackbookClicked()
    {
        PelvavikLog.LogError("暂未开放");
    }


    public void OnBtnTimeRewardClicked()
    {
        Singleton<ContextManager>.Instance.Push(new SlotContext());
        // 运营统计_玩家点击首页礼盒按鈕事件记录
        PbAnalytics.LogAppEvent(enFirebase.homepage_chest, (float?)null, null);

        // 运营统计_slot_icon在首页状态在展示事件
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        // The click is always logged with State Ready, not the current slotIconState.
        parameters.Add("State", SlotIconState.Ready.ToString());
        PbAnalytics.LogAppEvent(enFirebase.slotmachine_icon_click, parameters);
    }

    public void OnBtnPlayerExpClicked()
    {
        Singleton<ContextManager>.Instance.Push(new PlayerLevelContext());
    }

    public void OnBtnGoldClicked()
    {
        Singleton<ContextManager>.Instance.Push(new ShopContext(IAPFrom.homepage));
        // 运营统计_玩家进入Shop商店界面
        PbAnalytics.LogAppEvent(enFirebase.shop, new Dictionary<string, object>
        {
            { "from", "Home" }
        });
    }
    #endregion

    #region Evnet Receiver
    private void OnCoinChanged(HUIEvent hUIEvent)
    {
        int oldCoin = hUIEvent.m_eventParams.int_param1;
        int newCoin = hUIEvent.m_eventParams.int_param2;

        // Only gains can fly coins; a loss or an unchanged amount tweens the text from old to new
        // directly.
        if (newCoin - oldCoin > 0)
        {
            if (hUIEvent.m_eventParams.enCoinChangeType == enCoinChangeType.shop
                || hUIEvent.m_eventParams.enCoinChangeType == enCoinChangeType.video 
                || hUIEvent.m_eventParams.enCoinChangeType == enCoinChangeType.timeReward)
            {
                // The flying coins start and end at the startPoint and endPoint markers and carry
                // the gained amount. The counter and gold animation run only in the callback for
                // the Normal coin type.
                FlyPanelController.showFlyAnim(startPoint.transform.position, startPoint.transform.position, endPoint.transform.position, newCoin - oldCoin, (coinType, animTime) => {
                    if (coinType == FlyPanelController.CoinType.Normal)
                    {
                        txtCoin.DoIntValueTween(oldCoin, newCoin, animTime);
                        goldInfoUI.showCoinReachAnim(animTime);
                    }
                });
            }
            else
            {
                // Other gains show the stored player coin total at once, without animation.
                txtCoin.text = GameData.GetPlayerData().Coin.ToString();
            }
        }
        else
        {
            txtCoin.DoIntValueTween(oldCoin, newCoin);
        }
    }

    private void OnExpChanged(HUIEvent hUIEvent)
    {
        // Recomputed from GameData on each event, like initPlayer, so the event parameters are not
        // used.
        sliderPlayerExp.maxValue = MonoSingleton<ServerConfig>.GetInstance().ServerData.userLevel.GetLevelExp(GameData.GetPlayerData().Level + 1);
        sliderPlayerExp.value = GameData.GetPlayerData().Exp;
        txtLevel.text = string.Format("LV.{0}", GameData.GetPlayerData().Level);
    }


    private void OnNewGameUnlock(HUIEvent hUIEvent)
    {
        RefresUnlockStatu(hUIEvent.m_eventParams.str_gameType);
    }

    private void RefresUnlockStatu(string gameName)
    {
        // Row objects are named after their game type, which is how the cached row is found here.
        GameObject gObj = mCaches.Find(s => s.name == gameName);
        SetUnlock(gObj.transform, gameName.ToGameType(), true, false);
    }

    /// <summary>
    /// Sets a row's lock visuals: the lock container shows whenever the game is not fully unlocked.
    /// A temporarily unlocked game therefore still shows it, with the trial icon and text.
    /// </summary>
    private void SetUnlock(Transform transItem, GameType gameType, bool isUnLocked, bool isTempUnlocked)
    {

        Transform contUnLock = transItem.Find("contUnlock/contLock");
        SkeletonGraphic ktSkeletonGraphic = transItem.Find("contUnlock/contIcon/SpineIconKT").GetComponent<SkeletonGraphic>();
        Transform mShadowTransForm = transItem.Find("contUnlock/contIcon/imgShow");
        Image backGroud = transItem.gameObject.GetComponent<Image>();
        SkeletonGraphic skeletonGraphic = transItem.Find("contUnlock/contIcon/SpineIcon").GetComponent<SkeletonGraphic>();
        StatuImage imgItemIcon = transItem.Find("contUnlock/contIcon/imgIcon").GetComponent<StatuImage>();

        contUnLock.gameObject.SetActive(!isUnLocked);
        string animationName = string.Empty;
        SkeletonDataAsset skeletonDataAsset = Singleton<GlobalGameController>.Instance.GetGameSpineIcon(gameType, false, out animationName);

        // Without a Spine icon the shadow image follows the unlock state; with one, the KT Spine
        // graphic does instead.
        if (skeletonDataAsset == null)
        {
            mShadowTransForm.gameObject.SetActive(isUnLocked);
        }
        else
        {
            ktSkeletonGraphic.gameObject.SetActive(isUnLocked);
        }

        var mCurItem = LocalGlobalSetting.UIGameInfo.TryGet(gameType);
        // Background uses the game's configured BgColor when UI settings exist, otherwise the
        // default colour.
        Color? bgColor = mCurItem?.BgColor;
        backGroud.color = bgColor.HasValue ? bgColor.Value : UIColorDefine.Color1; // 颜色配置表定义的颜色大部分无法实现
        imgItemIcon.SetGray(!isUnLocked && !isTempUnlocked);

        if (gameUnclock.IsVideoGame(gameType))
        {
            transItem.Find("contUnlock/freeUnlock").gameObject.SetActive(false);
        }

        // Fully locked rows freeze the Spine icon and give it the gray material from the icon's
        // StatuImage.
        if (isUnLocked == false && isTempUnlocked == false)
        {
            skeletonGraphic.Initialize(false);
            skeletonGraphic.freeze = true;
            skeletonGraphic.material = imgItemIcon.GetGray();
        }
        else
        {
            skeletonGraphic.freeze = false;
            // Unlocked rows take the KT graphic's material, then re-initialize so the looping
            // animation can restart when an asset exists.
            skeletonGraphic.material = ktSkeletonGraphic.material;
            skeletonGraphic.Initialize(false);
            if (skeletonDataAsset != null) skeletonGraphic.AnimationState.SetAnimation(0, animationName, true);
        }

        StatuImage imgLock = transItem.Find("contUnlock/contLock/imgLock").GetComponent<StatuImage>();
        Text txtLock = transItem.Find("contUnlock/contLock/imgLabelLock/Text").GetComponent<Text>();
        string lockSpriteName = isTempUnlocked ? "Icon-lock2" : "icon-lock";
        string txtKey = isTempUnlocked ? "str_Trial" : "str_LOCKED";
        imgLock.SetSprite(lockSpriteName);
        // The label text comes from a MultiText key, added to the text object if it has none, so
        // it follows language changes.
        txtLock.gameObject.GetOrAddComponent<MultiText>().SetKey(txtKey);

    }
    #endregion

    #region Method
    private bool hasTimeReward()
    {
        // The reward is ready once more than time*60 seconds have passed since the last claim;
        // with time = 30 that is 1800 s.
        return getTimeRewardTotalSeconds() > MonoSingleton<ServerConfig>.GetInstance().ServerData.timedReward.time * 60;
    }

    private double getTimeRewardTotalSeconds()
    {
        return (DateTime.Now - GameData.LastGotReward).TotalSeconds;
    }

    private string getCountDonwTimeStr()
    {
        // The countdown targets the last claim time plus time*60 seconds and returns empty once
        // that moment has passed.
        DateTime awardTime = GameData.LastGotReward.AddSeconds(MonoSingleton<ServerConfig>.GetInstance().ServerData.timedReward.time * 60);
        TimeSpan timeSpan = awardTime - DateTime.Now;
        if (timeSpan.TotalSeconds <= 0)
        {
            return string.Empty;
        }
        return timeSpan.GetTimeSpanStr();
    }
    #endregion

    #region Coroutine
    public IEnumerator PlayAnimation(bool isExit = false, Action callback = null)
    {
        // When the view is scrolled into the lower half, the first half of the cached rows starts
        // at once and only the rest are staggered.
        bool isBottomHalf = v < 0.5f;
        // For example, with 7 cached rows and v = 0.2, rows 0-2 start immediately and rows 3-6 are
        // staggered.
        int startIndex = isBottomHalf && !Mathf.Approximately(v, 1f) ? mCaches.Count / 2 : 0;
        int count = 0;

        if (startIndex > 0)
        {
            for (int i = 0; i < startIndex; i++)
            {
                mCaches[i].gameObject.SetActive(true);
                Animator mAnimator = mCaches[i].GetComponent<Animator>();
                mAnimator.Play(isExit ? "OnExit" : "OnEnter");
            }
        }

        // On exit, the last-play panel leaves first; on enter, it appears only after every row has
        // started.
        if (isExit)
        {
            lastPlayOnHome.PlayExitAnim();
        }

        for (int i = startIndex; i < mCaches.Count; i++)
        {
            if (i > 0)
            {
                // The wait grows with each row: 0, 0.005, 0.010 s and so on. A zero wait still
                // yields, so the first staggered row starts at the earliest on the next frame.
                yield return new WaitForSeconds(0.005f * count);
            }
            mCaches[i].gameObject.SetActive(true);
            Animator mAnimator = mCaches[i].GetComponent<Animator>();
            mAnimator.Play(isExit ? "OnExit" : "OnEnter");
            count++;
        }

        if (!isExit)
        {
            lastPlayOnHome.PlayEnterAnim();
        }

        // Runs once the last row has started its animation; callers use it to switch screens.
        if (callback != null)
        {
            callback();
        }
    }



    #endregion

    public void onMissionClicked()
    {
        Singleton<ContextManager>.Instance.Push(new MissionContext());
    }

    /// <summary>
    /// Scrolls to the game's row, laid out in config order. The last row gives 0 (bottom), and index
    /// 2 of 5 gives 0.6. Then it opens the unlock screen if the game is locked, otherwise the
    /// new-game screen.
    /// </summary>
    public void LocalteTheUnlockGameType(GameType gameType)
    {
        ResponseGameInfo item = gameInfos.Find(s => s.EGameType == gameType);
        GlobalGameConfig globalConfig = GameLauncherConfigCtl.Instance.gameLauncherConfig.globalGameConfig;
        // If the type isn't configured, index ends at Count, and the scroll position below works
        // out to 0, the bottom.
        int index = 0;
        while (index < globalConfig.Count && globalConfig[index].gameType != gameType) index++;
        LevelManager.gameType = gameType;
        LevelManager.gameName = item.Name;
        // The last configured row scrolls straight to 0 instead of using the general 1 -
        // index/Count formula.
        scrollRect.verticalNormalizedPosition = ((index + 1) == globalConfig.Count) ? 0 : 1.0f - ((float)index / (float)globalConfig.Count);
        if (!GameData.Instance.mGameUnlockData.IsUnlock(item.GameType))
        {
            Singleton<ContextManager>.Instance.Push(new UnLockGameContext(false));
        }
        else
        {
            // The pending new-game data for this type is taken from UIQueueTempData.
            Singleton<ContextManager>.Instance.Push(new UnLockNewGameContext(UIQueueTempData.GetWaitUnlockGameByGameType(gameType)));
        }
    }

    #region MultiLanguage

    /// <summary>
    /// Renames each game's row, found by its name (the game type), after a language change.
    /// </summary>
    private void restGameName()
    {
        // Only games in gameInfos are renamed; the challenge row created locally keeps its first
        // name.
        for (int i = 0; i < gameInfos.Count; i++)
        {
            ResponseGameInfo item = gameInfos[i];
            GameObject gameObject = mCaches.Find(s => s.name == item.GameType);
            if (item != null && gameObject != null)
            {
                gameObject.transform.Find("contUnlock/txtGameName").GetComponent<Text>().text = item.GetName();
            }
        }
    }
    #endregion

    private void OnUnLockNewGame(HUIEvent hUIEvent)
    {
        // Closes the unlock screen before showing the newly unlocked game, so the two don't stack.
        Singleton<ContextManager>.Instance.Pop(UIType.UnLockGameView, true);
        Singleton<ContextManager>.Instance.Push(new UnLockNewGameContext(hUIEvent.m_eventParams.str_gameType));
    }

    private bool IsNewGame(GameType gameType)
    {
        return GameData.Instance.NewGame.Contains(gameType);
    }

    #region lastPlay
    public void OnLastPlayContinueClick()
    {
        // Section and level are read before the exit animation, and the game starts in its
        // callback once the rows have begun exiting.
        var gameType = GameData.GetLastPlayGame();
        int sectionId = GameData.GetLastPlaySection(gameType);
        int level = GameData.GetLastPlayLevel(gameType);

        Timer.Register(0.1f, () =>
        {
            _animator.Play("OnExit", -1, 0);
        });

        StartCoroutine(PlayAnimation(true, () =>
        {
            LevelManager.playGame(gameType, sectionId, level);
        }));
    }

    public void OnLastPlayCloseClick()
    {
        // Only hides the last-play panel; the recorded last game stays as it is.
        lastPlayOnHome.PlayExitAnim();
    }
    #endregion
}
