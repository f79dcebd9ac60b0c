/*
 * Runs one stage in which the player drags a single finger across panels, building an ordered path
 * held in historyPanel. The stage ends once that list holds as many panels as the stage creator
 * built. StartGame builds the grid for the mode, level and number stored in GameManager and leaves
 * the state at Ready. Touches are read only in Play, which CallbackFinishStartAnimation sets. On
 * completion it raises OnStageComplete and records the clear, and after the completion animation
 * calls back it may show an interstitial before the result, review and hint dialogs.
 * GameGUIController drives pausing and hints through IsEnableGUI, SetPause and ShowHint, all of
 * which read or write the same state field.
 */
using Belravio;
using static Belravio.Audio;
using BelravioLegacy;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace fill
{
    public class GameController : Singleton<GameController>
    {
        /// <summary>
        /// Raised from GameComplete before the clear sound and panel effects; GameGUIController
        /// subscribes to stop its hint blink loop.
        /// </summary>
        public event Action OnStageComplete;

        [SerializeField] private GameCamera gameCamera;
        [SerializeField] private GameObject objParent;
        [SerializeField] private GameObject prefbPanel;

        [SerializeField] private UIParticleSystem uiParticleSystem;

        /// <summary>
        /// Picked at random in Setup and again in every StartGame, so each stage gets a fresh
        /// colour, including one reached through VisitNext.
        /// </summary>
        public Color PanelColor { get; private set; }

        /// <summary>
        /// Copied from the stage creator after each build; GameComplete fires when historyPanel
        /// reaches this count, and GameGUIController derives its per-stage hint allowance from it.
        /// </summary>
        public int CountPanel { get; private set; }

        private int consumeHintPerGame;

        /// <summary>
        /// Panel touched on the previous handled frame, so a finger resting on one panel does not
        /// call UpdatePanel every frame; any touch phase other than Began or Moved, including
        /// Stationary, clears it.
        /// </summary>
        private Panel currentPanel;
        /// <summary>
        /// Ordered path the player has drawn; it is handed to the start panel before play and
        /// edited by Panel.UpdatePanel, and ShowHintCoroutine treats its first element as the start
        /// panel.
        /// </summary>
        private List<Panel> historyPanel;
        private State state;
        private bool isAlreadyCompletedStage;
        private bool enableHapticFeedback;

        private readonly StageCreator stageCreator = new StageCreator();

        /// <summary>
        /// Resume point for hints: the OrderNum the next hint draws and the panel it links from.
        /// StartGame resets these to 2 and the start panel.
        /// </summary>
        private int hintStartOrder;
        private Panel hintPrevPanel;
        /// <summary>
        /// Times the stage for the clear_stage analytics event; OnApplicationPause suspends and
        /// resumes it.
        /// </summary>
        private readonly PlayingTime playingTime = new PlayingTime();

        /// <summary>
        /// Runs once for the singleton, unlike StartGame. The ad-event subscriptions are tied to
        /// this component with AddTo, so they end when it is destroyed.
        /// </summary>
        protected override void Setup()
        {
            PanelColor = ColorUtil.GetRandomColor();
            uiParticleSystem.Parent = DialogManager.Instance.EffectLayer;

            if (RuntimeHelper.IsIOS)
            {
                enableHapticFeedback = RemoteConfigWrapper.GetBool(RemoteConfigConstant.EnableFeatureIOSHaptic);
            }

            var listener = AdWrapper.NextGameListener;
            listener.OnAdOpeningAsObservable()
                .Subscribe(_ => { AnalyticsWrapper.LogAdEvent(AnalyticsWrapper.AdEventName.ad_show_interstitial_stage_clear); }).AddTo(this);
            listener.OnAdLeavingApplicationAsObservable()
                .Subscribe(_ => { AnalyticsWrapper.LogAdEvent(AnalyticsWrapper.AdEventName.ad_click_interstitial_stage_clear); }).AddTo(this);
        }

        private void Start()
        {
            StartGame();
        }

        public void StartGame()
        {
            PanelColor = ColorUtil.GetRandomColor();

            var gameManager = GameManager.Instance;
            playingTime.Reset();

            AdWrapper.HideRectangle();
            PreferenceManager.LastPlayMode = gameManager.PlayStageMode;

            var complete = gameManager.PlayStageMode.GetCompleteState(gameManager.PlayStageLevel);
            isAlreadyCompletedStage = false;
            // Completion flags are zero-based while stage numbers start at 1, so stage 1 reads
            // complete[0]. A stage cleared before grants no hint in StageFinish.
            isAlreadyCompletedStage = complete[gameManager.PlayStageNumber - 1];

            // Ready keeps Update from reading touches until CallbackFinishStartAnimation switches
            // to Play.
            state = State.Ready;
            historyPanel = new List<Panel>();
            stageCreator.Clear();
            stageCreator
                .SetStageName(gameManager.PlayStageMode.GetName())
                .SetStageLevel(gameManager.PlayStageLevel)
                .SetStageNumber(gameManager.PlayStageNumber)
                .SetParent(objParent.transform)
                .SetPrefab(prefbPanel)
                .Create();
            CountPanel = stageCreator.CountPanel;
            stageCreator.StartPanel.SetStartPanel(historyPanel);
            hintStartOrder = 2;
            hintPrevPanel = stageCreator.StartPanel;
            gameCamera.SetCameraView(stageCreator.MatrixPanel);
            // Re-arms the completion callback guard, because VisitNext starts the next stage in
            // this same scene and object.
            isFinishCompleteAnimationCalled = false;

            // Any background track except bgm_top can play during a stage.
            var bgmList = ((BGM[])Enum.GetValues(typeof(BGM))).Where(v => v != BGM.bgm_top).ToList();
            ManagerBase<AudioManager>.Instance.PlayBGM(bgmList.Random());

            AnalyticsWrapper.LogStageEvent(AnalyticsWrapper.StageEventName.play_stage,
                gameManager.PlayStageMode,
                gameManager.PlayStageLevel,
                gameManager.PlayStageNumber);
        }

        /// <summary>
        /// A touch is handled only when exactly one finger is down, so a two-finger touch is
        /// ignored entirely.
        /// </summary>
        private void Update()
        {
            if (state != State.Play)
            {
                return;
            }

            if (Input.touchCount == 1)
            {
                var touch = Input.GetTouch(0);
                HandleTouch(touch.position, touch.phase);
            }
        }

        private void HandleTouch(Vector3 touchPosition, TouchPhase touchPhase)
        {
            if (touchPhase == TouchPhase.Moved || touchPhase == TouchPhase.Began)
            {
                // The touch point is converted to world space and tested against 2D colliders, so
                // a panel needs a 2D collider to be hit.
                var hit = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(touchPosition));
                if (hit)
                {
                    var panel = hit.gameObject.GetComponent<Panel>();
                    if (panel)
                    {
                        if (currentPanel != panel)
                        {
                            panel.UpdatePanel(historyPanel, CountPanel, false);
                        }
                        currentPanel = panel;
                    }

                    // This check runs for any collider hit, not only panels. For example, with
                    // CountPanel 12, the touch that brings the history to 12 ends the stage, and
                    // the Complete state then stops Update.
                    if (historyPanel.Count >= CountPanel)
                    {
                        GameComplete();
                    }
                }
            }
            else
            {
                currentPanel = null;
            }
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                playingTime.Suspend();
            }
            else
            {
                playingTime.Resume();
            }
        }

        /// <summary>
        /// Setting Complete first blocks further touches and GUI actions. Every object tagged as a
        /// panel gets the completion effect, not only those in the history.
        /// </summary>
        private void GameComplete()
        {
            state = State.Complete;

            if (OnStageComplete != null)
            {
                OnStageComplete();
            }

            ManagerBase<AudioManager>.Instance.StopBGM();
            ManagerBase<AudioManager>.Instance.PlaySE(SE.se_clear);

            var panels = GameObject.FindGameObjectsWithTag(TagName.Panel);
            foreach (var panel in panels)
            {
                panel.GetComponent<Panel>().CompletePanel();
            }

            var gameManager = GameManager.Instance;
            gameManager.PlayStageMode.UpdateCompleteStates(gameManager.PlayStageLevel, gameManager.PlayStageNumber);

            LeaderboardAchievementManager.SubmitLeaderboardCompleteCount();
            LeaderboardAchievementManager.SubmitAchievement(gameManager.PlayStageMode, gameManager.PlayStageLevel);
        }

        /// <summary>
        /// Lets CallbackFinishCompleteAnimation act only once per stage, even if it is called
        /// again.
        /// </summary>
        private bool isFinishCompleteAnimationCalled = false;

        public void CallbackFinishCompleteAnimation()
        {
            if (isFinishCompleteAnimationCalled)
            {
                return;
            }
            isFinishCompleteAnimationCalled = true;

            // Below the remote-config threshold of lifetime clears, no interstitial is shown. For
            // example, with a threshold of 5 and 3 clears, StageFinish runs at once.
            if (PreferenceManager.StageCompleteCountOfAll < RemoteConfigWrapper.GetLong(RemoteConfigConstant.InitAdFreeTimeNext))
            {
                StageFinish();
            }
            else
            {
                AdWrapper.ShowNextGame();
                // なぜかすぐに回すと正常動しないので遅延
                Observable.TimerFrame(1).Subscribe(_ =>
                {
                    StageFinish();
                });
            }
        }

        /// <summary>
        /// A stored counter of -1 turns the review prompt off for good. Otherwise the counter rises
        /// by one per finished stage, and the prompt appears when it reaches 20.
        /// </summary>
        private static readonly int ReviewControlCountNever = -1;
        private static readonly int ReviewRequestByNumberOfPlayingGames = 20;

        private void StageFinish()
        {
            var dialogManager = DialogManager.Instance;
            var itemInfo = ItemInfoObject.Instance;

            var gameManager = GameManager.Instance;

            var appInfo = ApplicationInfoObject.Instance;

            // レビュー
            var isReviewDialog = false;
            // Trace: a stored 19 becomes 20, which shows the dialog and saves 0; a stored -1 is
            // left untouched.
            var control = PreferenceManager.ReviewControlCount;
            if (control != ReviewControlCountNever)
            {
                control++;
                if (control >= ReviewRequestByNumberOfPlayingGames)
                {
                    isReviewDialog = true;
                    control = 0;
                }
                PreferenceManager.ReviewControlCount = control;
            }
            // Builds that are not in release mode never show the review dialog, but the counter
            // above still advances and is saved.
            if (!appInfo.IsReleaseMode)
            {
                isReviewDialog = false;
            }

            // ヒント
            var isHintByRationAd = !isAlreadyCompletedStage && gameManager.IsHintStage();
            // A hint is awarded only for the first clear of a stage that IsHintStage accepts. If a
            // hint or review dialog is coming, this flag goes to the result dialog, which the hide
            // handlers below later make interactable.
            var isAdByShowNextDialog = isHintByRationAd || isReviewDialog;

            AdWrapper.HideBanner();
            // Rectangle ads are skipped when the remove-ads item is owned or the language is not
            // Japanese.
            var adFree = itemInfo.HasRemoveAdsItem || !RuntimeHelper.IsJpLanguage;
            var nextDialog = adFree
                ? dialogManager.ShowCompleteNoAdsDialog(OnNextClick, isAdByShowNextDialog)
                : dialogManager.ShowCompleteDialog(OnNextClick, isAdByShowNextDialog);

            ReviewDialogController reviewDialog = null;
            // When a hint is also awarded, the review dialog stays locked until the hint icon
            // dialog hides.
            if (isReviewDialog) 
            {
                reviewDialog = dialogManager.ShowReviewDialog();
                if (isHintByRationAd)
                {
                    reviewDialog.Interactable(false);
                }
                // Runs only if no result dialogs remain when the review dialog hides. It then
                // shows the rectangle ad unless ad-free and re-enables the next dialog, matching
                // the hint handler below.
                reviewDialog.OnDialogHideAsObservable().Where(_ => dialogManager.ResultDialogCount == 0).SubscribeWithState(
                    new { isAdFree = adFree, nextDialog }, (_, state) =>
                    {
                        if (state.isAdFree == false)
                        {
                            ShowRectangle();
                        }
                        state.nextDialog.Interactable(true);
                    }).AddTo(this);
            }

            // The hint item is credited and saved immediately. Its icon dialog appears 800 ms
            // later, and hiding it unlocks the review dialog and, once no result dialogs remain,
            // the next dialog.
            if (isHintByRationAd)
            {
                itemInfo.AddHintItem(1);
                itemInfo.Save();
                Observable.Timer(TimeSpan.FromMilliseconds(800)).SubscribeWithState(
                    this, (unit, state) =>
                    {
                        var hintGetIconDialog = dialogManager.ShowHintGetIconDialog(1);
                        hintGetIconDialog.OnHideAsObservable().SubscribeWithState(
                            new {
                                uiController = state,
                                isAdFree = adFree,
                                nextDialog
                            }, (_, state2) =>
                            {

                                if (reviewDialog != null)
                                {
                                    reviewDialog.Interactable(true);
                                }

                                if (dialogManager.ResultDialogCount == 0)
                                {
                                    if (state2.isAdFree == false)
                                    {
                                        ShowRectangle();
                                    }
                                    state2.nextDialog.Interactable(true);
                                }
                            });
                    }).AddTo(this);
            }

            // Logs the clear together with the seconds measured by playingTime.
            AnalyticsWrapper.LogStageEvent(AnalyticsWrapper.StageEventName.clear_stage, gameManager.PlayStageMode, gameManager.PlayStageLevel, gameManager.PlayStageNumber, playingTime.PastTimeSec);
        }

        private static void ShowRectangle()
        {
            AdWrapper.ShowRectangle();
        }

        /// <summary>
        /// Restores the banner that StageFinish hid.
        /// </summary>
        private void OnNextClick()
        {
            ManagerBase<AudioManager>.Instance.PlaySE(SE.se_select);
            AdWrapper.ShowBanner();
            VisitNext();
        }

        /// <summary>
        /// Stage 100 is the last stage of a level. After level 5 or above, the main page moves to
        /// the next mode (Beginner to Expert, Expert to Professional, Professional to Master); any
        /// other mode keeps the current page index. Below level 5 the page of the current mode is
        /// used. Earlier stages advance in place and StartGame rebuilds the grid.
        /// </summary>
        private void VisitNext()
        {
            if (GameManager.Instance.PlayStageNumber >= 100)
            {
                if (GameManager.Instance.PlayStageLevel >= 5)
                {
                    switch (GameManager.Instance.PlayStageMode)
                    {
                        case StageMode.Beginner:
                            GameManager.Instance.MainPageIndex = StageMode.Expert.GetPageIndex();
                            break;

                        case StageMode.Expert:
                            GameManager.Instance.MainPageIndex = StageMode.Professional.GetPageIndex();
                            break;

                        case StageMode.Professional:
                            GameManager.Instance.MainPageIndex = StageMode.Master.GetPageIndex();
                            break;
                    }
                }
                else
                {
                    GameManager.Instance.MainPageIndex = GameManager.Instance.PlayStageMode.GetPageIndex();
                }
                SceneHelper.LoadMainScene();

            }
            else
            {
                GameManager.Instance.PlayStageNumber++;
                stageCreator.Clear();
                StartGame();
            }
        }

        /// <summary>
        /// Public hook that advances the same way as the result dialog's next button.
        /// </summary>
        public void OnCloseInterstitialNext()
        {
            VisitNext();
        }

        private static void OnClickInterstitialNext()
        {
            var gameManager = GameManager.Instance;
        }

        public bool IsEnableGUI()
        {
            return state == State.Play;
        }

        /// <summary>
        /// Unpausing always sets Play, whatever the state was before.
        /// </summary>
        public void SetPause(bool pause)
        {
            state = pause ? State.Pause : State.Play;
        }

        public void CallbackFinishStartAnimation()
        {
            state = State.Play;
        }

        /// <summary>
        /// The Hint state blocks touches and GUI buttons until ShowHintCoroutine sets Play again.
        /// </summary>
        public void ShowHint()
        {
            ManagerBase<AudioManager>.Instance.PlaySE(SE.se_button_hint);
            state = State.Hint;
            consumeHintPerGame++;
            StartCoroutine(ShowHintCoroutine());

            var gameManager = GameManager.Instance;
            AnalyticsWrapper.LogStageEvent(AnalyticsWrapper.StageEventName.use_hint, gameManager.PlayStageMode, gameManager.PlayStageLevel, gameManager.PlayStageNumber);
        }

        /// <summary>
        /// The path is first reset to the start panel through UpdatePanel with the hint flag set.
        /// Then up to five steps run 0.07 s apart, each showing the panel whose OrderNum equals
        /// orderDraw, linked from the previous panel. A step with no matching panel draws nothing
        /// and leaves the order unchanged. Trace: the first hint draws orders 2 to 6 and saves 7
        /// and panel 6; the next hint draws 7 to 11.
        /// </summary>
        private IEnumerator ShowHintCoroutine()
        {

            var startPanel = historyPanel.First();
            startPanel.UpdatePanel(historyPanel, CountPanel, true);

            var orderDraw = hintStartOrder;
            var prevPanel = hintPrevPanel;

            var objPanels = GameObject.FindGameObjectsWithTag(TagName.Panel);
            for (var i = 0; i < 5; i++)
            {
                yield return new WaitForSeconds(0.07f);
                foreach (var objPanel in objPanels)
                {
                    var panel = objPanel.GetComponent<Panel>();
                    if (orderDraw != panel.OrderNum)
                    {
                        continue;
                    }

                    panel.ShowHint(prevPanel);
                    orderDraw++;
                    prevPanel = panel;
                    break;
                }
            }

            hintStartOrder = orderDraw;
            hintPrevPanel = prevPanel;

            state = State.Play;
        }

        private enum State
        {
            Ready,
            Play,
            Pause,
            Hint,
            Complete,
        }
    }
}
