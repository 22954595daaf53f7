/*
 * Runs the in-level heads-up display. It shows the level, coin and hint-coin counts, and turns
 * clicks on the home, pause, reset, undo, hint, skip and shop buttons into UI events, context
 * pushes and analytics events. The lifecycle order matters. OnEnter builds the UI and subscribes
 * to completion and player-data events, OnPause removes the button listeners, OnResume restores
 * them and refreshes gold and the half-price timer, and OnExit undoes all of it. A second set of
 * listeners lives from Start to OnDestroy, so gameplay code can toggle the undo, hint and tool
 * buttons even while the view is covered.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;
using DG.Tweening;
using Pelvavik;
using UnityEngine.Events;
using UnityEngine.UI;
using Umeng;
using System.Linq;

/// <summary>
/// Overrides the AnimateView lifecycle hooks. OnEnter does its own setup before calling the base,
/// and OnExit stops buttons and the timer before the base call and removes its event subscriptions
/// after it.
/// </summary>
public class GameView : AnimateView
{

    //Texts
    [SerializeField]
    private Text txtLevel;
    [SerializeField]
    private Text txtGold;

    //Button
    [SerializeField]
    private Button btnHome;
    [SerializeField]
    private Button btnPause;
    [SerializeField]
    private Button btnReset;
    [SerializeField]
    private Button btnUndo;
    [SerializeField]
    private Button btnHint;
    [SerializeField]
    private Button btnSkip;
    [SerializeField]
    private Button btnVideo;
    [SerializeField]
    private Button btnShop;
    [SerializeField]
    private Button btnMission;
    [SerializeField]
    private Button btnHonor;

    /// <summary>
    /// Shown only in challenge mode, where it runs a 30-second countdown; InitUI hides it for every
    /// other run.
    /// </summary>
    [SerializeField]
    private CountDownMono countDownForChallenge;

    //Tools
    [SerializeField]
    private GameObject buttons;
    [SerializeField]
    private Text txtHintCoint;
    /// <summary>
    /// SetButtonsEnable switches the Button component of every entry on or off as a group; InitUI
    /// switches them on each time the view is entered.
    /// </summary>
    [SerializeField]
    private List<Button> actionButtons = new List<Button>();
    /// <summary>
    /// InitUI hides it on every entry, and it appears only after a UI_Enable_GameViewUndoButton
    /// event.
    /// </summary>
    [SerializeField]
    private GameObject goUndoButton;

    /// <summary>
    /// The half-price tip panel; halfCountDownCall shows or hides it and fills txtHalfCountDown
    /// with the time left.
    /// </summary>
    [SerializeField]
    private GameObject contHalfTip;
    [SerializeField]
    private Text txtHalfCountDown;

    /// <summary>
    /// These are the coin-fly positions for OnCoinChanged. startPoint is passed as both of the
    /// first two positions and endPoint as the third.
    /// </summary>
    [SerializeField]
    private GameObject startPoint;
    [SerializeField]
    private GameObject endPoint;

    [SerializeField]
    private GoldInfoUI goldInfoUI;

    [SerializeField]
    private HonorButton honorButton;

    /// <summary>
    /// Created at most once by InitHalfOffCountDown. Later calls, and OnExit, pause it instead of
    /// dropping it, so the same instance is resumed.
    /// </summary>
    private Timer halfOffTimer;

    /// <summary>
    /// OnBtnHintClicked reads its HintIntervalTime to tell whether the hint was used after the
    /// guide delay had passed.
    /// </summary>
    [SerializeField]
    private HintAnimController hintAnimController;

    public GameObject pauseRedDot; //暂停按钮红点

    /// <summary>
    /// Runs after the enter animation and shows at most one popup. A game unlock takes priority
    /// over a section unlock, and both need a non-challenge run at or past the server's trial
    /// level.
    /// </summary>
    protected override void OnEnterAnimateEnd(BaseContext context)
    {
        InitButtonsEvent();
        if (GameData.GetTempGameUnlockData().IsUnlock(LevelManager.gameType.ToString()) && LevelManager.currentLevel >= MonoSingleton<ServerConfig>.GetInstance().GetServerData().global.trialSectionLevel && !LevelManager.isChallenge)
        {
            //执行解锁弹框
            Singleton<ContextManager>.Instance.Push(new UnLockGameContext(true));
        }
        else if (GameData.GetTempSectionUnlockData().IsUnlock(LevelManager.currentSection + string.Empty) && LevelManager.currentLevel >= MonoSingleton<ServerConfig>.GetInstance().GetServerData().global.trialSectionLevel && !LevelManager.isChallenge)
        {
            //显示小关解锁
            Singleton<ContextManager>.Instance.Push(new UnLockSectionContext(LevelManager.currentSection, true));
        }
        else
        {
            // A pending delayed-dialog flag is used up here. It is cleared and the method returns,
            // so neither DisplayDialog nor the honor-change animation runs on this entry.
            if (GameData.IsDelayDialogDisplay())
            {
                GameData.SetDelayDialogDisplay(false);
                return;
            }
            MonoSingleton<DialogLogic>.Instance.DisplayDialog();
        }
        // Reached after either unlock popup, or after DisplayDialog when no delay flag was set.
        honorButton.showHonorChangedAnimIfNeed();
    }

    protected override void OnExitAnimateEnd(BaseContext context)
    {
        base.OnExitAnimateEnd(context);
        // Hides the view only after the exit animation has finished; OnExit has already detached
        // the listeners.
        SetActive(false);
    }

    public override void OnEnter(BaseContext context)
    {
        //非新手时Active Button
        buttons.SetActive(!LevelManager.isGuideLevel());
        SetActive(true);
        // InitUI runs before base.OnEnter, so texts and button states are in place before the base
        // enter logic starts.
        InitUI(context);

        base.OnEnter(context);

        // These five subscriptions exist only between OnEnter and OnExit, which removes the same
        // handlers.
        Singleton<HUIEventManager>.Instance.AddUIEventListener(enUIEventID.UI_Game_Completed, OnGameCompleted);
        Singleton<HUIEventManager>.Instance.AddUIEventListener(enUIEventID.Data_PlayerCoin_Changed, OnCoinChanged);
        Singleton<HUIEventManager>.Instance.AddUIEventListener(enUIEventID.Data_PlayerExp_ChangeLog, OnExpChanged);
        Singleton<HUIEventManager>.Instance.AddUIEventListener(enUIEventID.Data_PlayerLevel_Changed, OnPlayerLevelChanged);
        Singleton<HUIEventManager>.Instance.AddUIEventListener(enUIEventID.UI_PAUSE_RED_DOT, OnPauseRedDotChanged);
    }

    /// <summary>
    /// Refreshes the label at once, then ticks every second while the half-price window is open.
    /// The single timer is reused: created once, resumed if paused, and paused when the window is
    /// over or the view exits.
    /// </summary>
    private void InitHalfOffCountDown()
    {
        halfCountDownCall();
        if (GameData.IsInHalfOffTime())
        {
            if (halfOffTimer == null)
            {
                halfOffTimer = Timer.Register(1f, () =>
                {
                    halfCountDownCall();
                }, null, true, false, null);
            }
            else if (halfOffTimer.isPaused)
            {
                halfOffTimer.Resume();
            }
        }
        else if (halfOffTimer != null)
        {
            halfOffTimer.Pause();
        }
    }

    /// <summary>
    /// When the half-price window is open, it shows the panel and the time left until
    /// GetHalfOffOverTime; an end time 90 s away gives a span of 1 min 30 s, which GetTimeSpanStr
    /// formats. When the window has closed, it hides the panel and blanks the label. The hint-coin
    /// label is refreshed on every tick either way.
    /// </summary>
    private void halfCountDownCall()
    {
        if (!GameData.IsInHalfOffTime())
        {
            txtHalfCountDown.text = string.Empty;
            contHalfTip.gameObject.SetActive(false);
        }
        else
        {
            contHalfTip.gameObject.SetActive(true);
            TimeSpan span = GameData.GetHalfOffOverTime() - DateTime.Now;
            txtHalfCountDown.text = CoreExtension.GetTimeSpanStr(span);
        }
        txtHintCoint.text = GameData.GetHintCoin().ToString();
    }

    /// <summary>
    /// While another context covers the view, its buttons have no listeners, and the mission and
    /// honor buttons are not interactable.
    /// </summary>
    public override void OnPause(BaseContext context)
    {
        ResetButtonsEvent();
    }

    /// <summary>
    /// Re-reads gold from player data, rebinds the buttons, and resumes or pauses the half-price
    /// timer to match the current window.
    /// </summary>
    public override void OnResume(BaseContext context)
    {
        txtGold.text = GameData.GetPlayerData().Coin.ToString();

        InitButtonsEvent();
        InitHalfOffCountDown();
    }

    public override void OnExit(BaseContext context)
    {
        // Buttons and the timer stop before base.OnExit, and the OnEnter subscriptions are removed
        // after it.
        ResetButtonsEvent();
        if (halfOffTimer != null) halfOffTimer.Pause();
        base.OnExit(context);

        Singleton<HUIEventManager>.Instance.RemoveUIEventListener(enUIEventID.UI_Game_Completed, OnGameCompleted);
        Singleton<HUIEventManager>.Instance.RemoveUIEventListener(enUIEventID.Data_PlayerCoin_Changed, OnCoinChanged);
        Singleton<HUIEventManager>.Instance.RemoveUIEventListener(enUIEventID.Data_PlayerExp_ChangeLog, OnExpChanged);
        Singleton<HUIEventManager>.Instance.RemoveUIEventListener(enUIEventID.Data_PlayerLevel_Changed, OnPlayerLevelChanged);
        Singleton<HUIEventManager>.Instance.RemoveUIEventListener(enUIEventID.UI_PAUSE_RED_DOT, OnPauseRedDotChanged);
    }

    /// <summary>
    /// These subscriptions stay registered from Start until OnDestroy, so they still fire while the
    /// view is paused or exited.
    /// </summary>
    void Start()
    {
        Singleton<HUIEventManager>.Instance.AddUIEventListener(enUIEventID.UI_Enable_GameViewUndoButton, OnEnableUndoButton);
        Singleton<HUIEventManager>.Instance.AddUIEventListener(enUIEventID.UI_Disable_GameViewButtons, OnDisableGameViewButtons);
        Singleton<HUIEventManager>.Instance.AddUIEventListener(enUIEventID.UI_Set_GameHitButtonInteractable, OnSetGameHitButtonInteractable);
        Singleton<HUIEventManager>.Instance.AddUIEventListener(enUIEventID.UI_Set_UndoButtonInteractable, OnSetUndoButtonInteractable);
        Singleton<HUIEventManager>.Instance.AddUIEventListener(enUIEventID.UI_Game_Skip, onSkipEvent);
        Singleton<HUIEventManager>.Instance.AddUIEventListener(enUIEventID.UI_Reset_CountDown_Challenge, OnSetCountDownForChallenge);
    }

    void OnDestroy()
    {
        Singleton<HUIEventManager>.Instance.RemoveUIEventListener(enUIEventID.UI_Enable_GameViewUndoButton, OnEnableUndoButton);
        Singleton<HUIEventManager>.Instance.RemoveUIEventListener(enUIEventID.UI_Disable_GameViewButtons, OnDisableGameViewButtons);
        Singleton<HUIEventManager>.Instance.RemoveUIEventListener(enUIEventID.UI_Set_GameHitButtonInteractable, OnSetGameHitButtonInteractable);
        Singleton<HUIEventManager>.Instance.RemoveUIEventListener(enUIEventID.UI_Set_UndoButtonInteractable, OnSetUndoButtonInteractable);
        Singleton<HUIEventManager>.Instance.RemoveUIEventListener(enUIEventID.UI_Game_Skip, onSkipEvent);
        Singleton<HUIEventManager>.Instance.RemoveUIEventListener(enUIEventID.UI_Reset_CountDown_Challenge, OnSetCountDownForChallenge);
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    #region InitView

    #region InitEvents
    /// <summary>
    /// Removes the listeners before adding them, so repeated calls from OnEnterAnimateEnd and
    /// OnResume never stack duplicate listeners. Mission and honor buttons are only switched to
    /// interactable here.
    /// </summary>
    private void InitButtonsEvent()
    {
        ResetButtonsEvent();
        btnHome.onClick.AddListener(OnBtnHomeClicked);
        btnPause.onClick.AddListener(OnBtnPauseClicked);
        btnReset.onClick.AddListener(OnBtnResetClicked);
        btnUndo.onClick.AddListener(OnBtnUndoClicked);
        btnHint.onClick.AddListener(OnBtnHintClicked);
        btnSkip.onClick.AddListener(OnBtnSkipNewbieGuide);
        btnVideo.onClick.AddListener(OnBtnVideoClicked);
        btnShop.onClick.AddListener(OnBtnCoinClicked);
        btnMission.interactable = true;
        btnHonor.interactable = true;
    }

    /// <summary>
    /// Called from OnPause, OnExit and the UI_Disable_GameViewButtons event. After it, clicks on
    /// these buttons do not reach this view's handlers until InitButtonsEvent runs again.
    /// </summary>
    private void ResetButtonsEvent()
    {
        btnHome.onClick.RemoveListener(OnBtnHomeClicked);
        btnPause.onClick.RemoveListener(OnBtnPauseClicked);
        btnReset.onClick.RemoveListener(OnBtnResetClicked);
        btnUndo.onClick.RemoveListener(OnBtnUndoClicked);
        btnHint.onClick.RemoveListener(OnBtnHintClicked);
        btnSkip.onClick.RemoveListener(OnBtnSkipNewbieGuide);
        btnVideo.onClick.RemoveListener(OnBtnVideoClicked);
        btnShop.onClick.RemoveListener(OnBtnCoinClicked);
        btnMission.interactable = false;
        btnHonor.interactable = false;
    }
    #endregion


    /// <summary>
    /// 初始化当前视图的界面元素
    /// </summary>
    private void InitUI(BaseContext context)
    {
        // The context must be a GameContext. With any other type the cast yields null, and reading
        // SectionName below throws.
        GameContext game = context as GameContext;

        // Makes hint and undo interactable on every entry, because earlier interactable events may
        // have turned them off.
        SetButtonsEnable(true);
        SetBtnHintStatu(true);
        SetBtnUndoStatu(true);
        InitHalfOffCountDown();


        goUndoButton.SetActive(false);
        //计时
        if (LevelManager.isChallenge)
        {
            // Passing null works because the handler never reads its argument.
            OnSetCountDownForChallenge(null);
        }
        else
        {
            countDownForChallenge.gameObject.SetActive(false);
        }

        // The label reads as section name, a dash, then the level id, for example "Forest - 3".
        txtLevel.text = string.Format("{0} - {1}", game.SectionName , game.LevelId);
        txtGold.text = GameData.GetPlayerData().Coin.ToString();
        txtHintCoint.text = GameData.GetHintCoin().ToString();

        if (LevelManager.isGuideLevel())
        {
            btnSkip.gameObject.SetActive(true);
        }
        else
        {
            btnSkip.gameObject.SetActive(false);
        }

        // Shows or hides the pause red dot according to PauseView.IsNeedRedDot;
        // OnPauseRedDotChanged repeats this check on later events.
        pauseRedDot.SetActive(PauseView.IsNeedRedDot());
    }

    /// <summary>
    /// Shows the timer and starts a fresh 30-second countdown displayed in seconds. When it runs
    /// out, a challenge settlement is pushed with true, while OnGameCompleted pushes one with
    /// false. Called on entering a challenge and on UI_Reset_CountDown_Challenge.
    /// </summary>
    public void OnSetCountDownForChallenge(HUIEvent hUIEvent)
    {
        countDownForChallenge.gameObject.SetActive(true);
        countDownForChallenge.StartDown(new TimeSpan(0, 0, 30), () =>
        {
            Singleton<ContextManager>.Instance.Push(new LevelSettlementForChallengeContext(true));
        }, DateTimeManager.FormatType.SS);
    }

    public void OnBtnHomeClicked()
    {
        // Pops every context first, then loads the home scene after 0.45 s.
        Singleton<ContextManager>.Instance.PopAll();
        PelvavikSceneManager.DelayLoadToHome(0.45f, true);
        PbAnalytics.LogAppEvent(enFirebase.gamepaly_homepage,"from", LevelManager.gameType.ToString());
    }

    //暂停界面
    public void OnBtnPauseClicked()
    {
        Singleton<ContextManager>.Instance.Push(new PauseContext());
        PbAnalytics.LogAppEvent(enFirebase.gameplay_pause,"from", LevelManager.gameType.ToString());
    }

    public void OnBtnResetClicked()
    {
        // The reset itself is left to the handlers of UI_Game_Reset. The logged level is 1-based,
        // so currentLevel 4 logs "5".
        Singleton<HUIEventManager>.Instance.DispatchUIEvent(enUIEventID.UI_Game_Reset);
        PbAnalytics.LogAppEvent(enFirebase.gameplay_reset, new Dictionary<string, object>
        {
            { "from", LevelManager.gameType.ToString() },
            { "section", LevelManager.getCurrentSection().GetEnName() },
            { "level", string.Format("{0}",LevelManager.currentLevel+1)},
            { "time", Time.realtimeSinceStartup + string.Empty },
        });
    }

    public void OnBtnAskClicked()
    {
        ShareManager.ShareImage(ShareManager.GetShareText(enShareType.askfriend), enShareType.askfriend);

    }

    public void OnBtnHintClicked()
    {
        // DoCoinHint decides whether the hint can be paid for. On success, the hint sound plays
        // except in escape and one-stroke games, the daily hint task advances, and UI_Game_Hint
        // asks the game to show the hint. On failure the shop opens.
        if (GameData.DoCoinHint())
        {
            if (LevelManager.gameType != GameType.ESCAPE && LevelManager.gameType != GameType.ONESTROKE)
            {
                AudioManager.PlayOneShot(eAudioId.hint);
            }
            TaskDataDailyHint.update();
            Singleton<HUIEventManager>.Instance.DispatchUIEvent(enUIEventID.UI_Game_Hint);
            Analytics.Event("gameplay_hint");
            // "state" is "tip" when the rounded seconds since the last touch release exceed
            // hintGuideTime. For example, 12.6 s rounds to 13, so with a setting of 10 the state
            // is "tip".
            PbAnalytics.LogAppEvent(enFirebase.gameplay_hint, new Dictionary<string, object>
            {
                { "level", string.Format("{0}",LevelManager.currentLevel+1)},
                {"from",LevelManager.gameType.ToString()},
                { "section", LevelManager.getCurrentSection().GetEnName()},
                { "state", Mathf.RoundToInt(Time.realtimeSinceStartup - hintAnimController.HintIntervalTime) > MonoSingleton<ServerConfig>.GetInstance().ServerData.global.hintGuideTime ? "tip" : "normal" },
                { "time", (Time.realtimeSinceStartup + string.Empty)}
            });
        }
        else
        {
            Singleton<ContextManager>.Instance.Push(new ShopContext(IAPFrom.gamepage));
        }
    }

    public void OnBtnVideoClicked()
    {
    }


    //newbie guide skip
    public void OnBtnSkipNewbieGuide()
    {
        // Does the same as onSkipEvent, and also dispatches UI_Skip_NewbieGuide.
        btnSkip.gameObject.SetActive(false);
        buttons.SetActive(true);
        Singleton<HUIEventManager>.Instance.DispatchUIEvent(enUIEventID.UI_Skip_NewbieGuide);
    }

    public void OnBtnUndoClicked()
    {
        // The undo is carried out by the handlers of UI_Game_Undo; the event is logged with the
        // same fields as a reset.
        Singleton<HUIEventManager>.Instance.DispatchUIEvent(enUIEventID.UI_Game_Undo);
        PbAnalytics.LogAppEvent(enFirebase.gameplay_undo, new Dictionary<string, object>
        {
            { "from", LevelManager.gameType.ToString() },
            { "section", LevelManager.getCurrentSection().GetEnName() },
            { "level", string.Format("{0}",LevelManager.currentLevel+1)},
            { "time", Time.realtimeSinceStartup + string.Empty }
        });
    }
    #endregion

    #region UI Events


    /// <summary>
    /// Pops this view, then waits 0.4 s before pushing a settlement screen. In challenge mode, if a
    /// settlement pushed by the countdown is already on top, its timeOut is cleared before a
    /// non-timed-out settlement is pushed. Otherwise the event's game type, two ints and one bool
    /// go straight to LevelSettlementContext.
    /// </summary>
    private void OnGameCompleted(HUIEvent hUIEvent)
    {
        Singleton<ContextManager>.Instance.Pop(UIType.GameView, true);
        if (LevelManager.isChallenge)
        {
            Timer.Register(0.4f, () =>
            {
                var topContext = Singleton<ContextManager>.Instance.PeekOrNull();
                if (topContext != null && topContext.GetType() == typeof(LevelSettlementForChallengeContext))
                {
                    (topContext as LevelSettlementForChallengeContext).timeOut = false;
                }
                Singleton<ContextManager>.Instance.Push(new LevelSettlementForChallengeContext(false));
            });
        }
        else
        {
            Timer.Register(0.4f, () =>
            {
                Singleton<ContextManager>.Instance.Push(new LevelSettlementContext(hUIEvent.m_eventParams.gameType, hUIEvent.m_eventParams.int_param1, hUIEvent.m_eventParams.int_param2, hUIEvent.m_eventParams.bool_param1));
            });
        }
    }

    /// <summary>
    /// Sets the component enabled flag, not interactable, on each listed button.
    /// </summary>
    private void SetButtonsEnable(bool enable)
    {
        foreach (Button button in actionButtons)
        {
            button.enabled = enable;
        }
    }

    /// <summary>
    /// A gain plays the coin-fly animation, and when the fly reports its Start phase, the counter
    /// tween and the gold icon pulse both start with the same animTime. A loss or no change only
    /// tweens the label, for example from 120 down to 100.
    /// </summary>
    private void OnCoinChanged(HUIEvent hUIEvent)
    {
        int oldCoin = hUIEvent.m_eventParams.int_param1;
        int afterCoin = hUIEvent.m_eventParams.int_param2;
        if (afterCoin - oldCoin > 0)
        {
            FlyPanelController.showFlyAnim(startPoint.transform.position, startPoint.transform.position, endPoint.transform.position, afterCoin - oldCoin, (FlyPanelController.CoinType coinType, float animTime) =>
            {
                if (coinType == FlyPanelController.CoinType.Start)
                {
                    txtGold.DoIntValueTween(oldCoin, afterCoin, animTime);
                    goldInfoUI.showCoinReachAnim(animTime);
                }
                if (coinType == FlyPanelController.CoinType.Last)
                {
                }
            });
        }
        else
        {
            txtGold.DoIntValueTween(oldCoin, afterCoin);
        }
    }

    /// <summary>
    /// Keeps only the latest experience change: the queue is cleared before the new before and
    /// after values, level and old coin are enqueued.
    /// </summary>
    private void OnExpChanged(HUIEvent hUIEvent)
    {
        UIQueueTempData.PlayerExpQueue.Clear();
        UIQueueTempData.PlayerExpQueue.Enqueue(new PlayerExpValueChangee()
        {
            BeforeValue = hUIEvent.m_eventParams.long_param1,
            AfterValue = hUIEvent.m_eventParams.long_param2,
            CurrentLevel = hUIEvent.m_eventParams.int_param1,
            OldCoin = hUIEvent.m_eventParams.int_param2
        });
    }

    private void OnPlayerLevelChanged(HUIEvent huiEvent)
    {
    }

    private void OnDisableGameViewButtons(HUIEvent hUIEvent)
    {
        // Detaches all button listeners until the next OnResume or OnEnterAnimateEnd rebinds them.
        ResetButtonsEvent();
    }

    private void OnEnableUndoButton(HUIEvent hUIEvent)
    {
        goUndoButton.SetActive(true);
    }

    private void OnSetGameHitButtonInteractable(HUIEvent hUIEvent)
    {
        // The event's bool sets whether the hint button is interactable; HintAnimController
        // listens to the same event.
        SetBtnHintStatu(hUIEvent.m_eventParams.bool_param1);
    }

    private void OnSetUndoButtonInteractable(HUIEvent hUIEvent)
    {
        SetBtnUndoStatu(hUIEvent.m_eventParams.bool_param1);
    }

    private void SetBtnHintStatu(bool statu)
    {
        btnHint.interactable = statu;
    }

    private void SetBtnUndoStatu(bool statu)
    {
        btnUndo.interactable = statu;
    }

    //金币接口
    public void OnBtnCoinClicked()
    {
        // Opens the shop from the same gamepage source as an unaffordable hint; the logged level
        // is 1-based.
        Singleton<ContextManager>.Instance.Push(new ShopContext(IAPFrom.gamepage));

        PbAnalytics.LogAppEvent(enFirebase.shop, new Dictionary<string, object>
        {
            { "from", "GamePlay" },
            { "level", LevelManager.currentLevel + 1 },
            { "section", LevelManager.getCurrentSection().GetEnName() }
        });
    }

    private void onSkipEvent(HUIEvent hUIEvent)
    {
        // Ends guide mode in the view by hiding skip and showing the tool buttons.
        btnSkip.gameObject.SetActive(false);
        buttons.SetActive(true);
    }

    private void OnPauseRedDotChanged(HUIEvent huiEvent)
    {
        pauseRedDot.SetActive(PauseView.IsNeedRedDot());
    }
    #endregion
}
