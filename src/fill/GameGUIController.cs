/*
 * Binds the in-game HUD to GameController: the stage and hint-count labels, the menu and video-ad
 * dialogs, and the hint button. The menu, hint and free-hint buttons do nothing unless IsEnableGUI
 * reports Play, and opening a dialog pauses the game through SetPause. A hint either spends a
 * stored hint item or comes from a rewarded video. Both routes end in ShowHint, which lowers the
 * per-stage allowance and asks GameController to draw the next part of the solution. A coroutine
 * blinks the hint button every 20 seconds until a hint is used or the stage completes.
 */
using System;
using Belravio;
using static Belravio.Audio;
using BelravioLegacy;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

namespace fill
{
    public class GameGUIController : MonoBehaviour
    {
        [SerializeField] private Text modeText;
        [SerializeField] private Text stageText;
        [SerializeField] private Text hintCountText;
        [SerializeField] private Button menuButton;
        [SerializeField] private Button freeHintButton;
        [SerializeField] private Button hintButton;
        [SerializeField] private Animator buttonHintAnimator;
        [SerializeField] private GameObject objDialogMenu;
        [SerializeField] private GameObject objDialogVideoAd;

        /// <summary>
        /// Per-stage hint allowance, set to ceil(CountPanel / 5); it is separate from the stored
        /// hint items shown in hintCountText.
        /// </summary>
        private int countHint;
        /// <summary>
        /// Loaded from preferences; using any hint saves false, so blinking stays off for later
        /// stages too.
        /// </summary>
        private bool isBlinkHint;
        private static readonly float BlinkIntervalSec = 20f;

        private string playStageModeName;
        private int playStageLevel;
        private int playStageNumber;

        /// <summary>
        /// Held so StopBlinkLoop can stop the running coroutine.
        /// </summary>
        private IEnumerator blinkHint;

        private void Start()
        {
            SetUpGUIEvents();
            UpdateStageInfo();
            UpdateHintInfo();

            GameManager.Instance.OnPlayStageNumberUpdate += UpdateStageInfo;
            GameController.Instance.OnStageComplete += OnStageComplete;
            ItemInfoObject.Instance.OnHintCountChange += OnUpdateHintInfo;
        }

        /// <summary>
        /// GameManager is checked through Unity's object test before unsubscribing, so a destroyed
        /// instance is skipped.
        /// </summary>
        private void OnDisable()
        {
            var gameManagerInstance = GameManager.Instance;
            if (gameManagerInstance)
            {
                gameManagerInstance.OnPlayStageNumberUpdate -= UpdateStageInfo;
            }
            ItemInfoObject.Instance.OnHintCountChange -= OnUpdateHintInfo;
        }

        private void SetUpGUIEvents()
        {
            menuButton.OnClickAsObservable().Subscribe(_ => { OnClickMenu(); });
            freeHintButton.OnClickAsObservable().Subscribe(_ => { OnClickFreeHint(); });
            // ThrottleFirst drops any extra taps within one second of a handled tap, so rapid taps
            // cannot spend two hint items.
            hintButton.OnClickAsObservable().ThrottleFirst(TimeSpan.FromMilliseconds(1000)).Subscribe(_ => { OnClickHint(); });
        }

        /// <summary>
        /// Runs at Start and whenever GameManager reports a new stage number. It refreshes the
        /// labels, restarts the blink loop and recomputes the allowance from the new CountPanel.
        /// </summary>
        private void UpdateStageInfo()
        {
            var gameManager = GameManager.Instance;
            playStageModeName = gameManager.PlayStageMode.GetName();
            playStageLevel = gameManager.PlayStageLevel;
            playStageNumber = gameManager.PlayStageNumber;

            modeText.text = playStageModeName;
            stageText.text = string.Format("Level {0} - {1}", playStageLevel, playStageNumber);
            stageText.color = ColorUtil.GetStageColor(gameManager.PlayStageMode, playStageLevel);
            buttonHintAnimator.enabled = false;
            isBlinkHint = PreferenceManager.EnableHintBlink;
            StartBlinkHintLoop();

            var countPanel = GameController.Instance.CountPanel;
            // Each hint draws up to five panels. For example, 12 panels give 12/5.0 = 2.4, rounded
            // up to 3 hints, while 10 panels give 2.
            countHint = (int)Math.Ceiling(countPanel / 5.0);
        }

        /// <summary>
        /// Pauses and opens the video-ad dialog; its buttons lead to OnClickShowVideoAd or
        /// OnClickCancelVideoAd, and both unpause.
        /// </summary>
        public void OnClickFreeHint()
        {
            if (!GameController.Instance.IsEnableGUI())
            {
                return;
            }
            if (countHint <= 0)
            {
                ManagerBase<AudioManager>.Instance.PlaySE(SE.se_button_no_hint);
                return;
            }
            GameController.Instance.SetPause(true);
            objDialogVideoAd.SetActive(true);
        }

        /// <summary>
        /// With stored items, one is spent and saved before ShowHint, and the game stays paused
        /// until GameController sets Hint and then Play. Without items the shop opens, and the game
        /// unpauses when the shop is destroyed.
        /// </summary>
        public void OnClickHint()
        {
            if (!GameController.Instance.IsEnableGUI())
            {
                return;
            }
            if (countHint <= 0)
            {
                ManagerBase<AudioManager>.Instance.PlaySE(SE.se_button_no_hint);
                return;
            }
            ManagerBase<AudioManager>.Instance.PlaySE(SE.se_select);
            GameController.Instance.SetPause(true);

            var itemInfo = ItemInfoObject.Instance;
            if (itemInfo.HasHintItemCount)
            {
                itemInfo.ConsumeHintItem();
                itemInfo.Save();
                ShowHint();
            }
            else
            {
                var shop = DialogManager.Instance.ShowShopDialog();
                shop.OnDestroyAsObservable().Subscribe(_ => GameController.Instance.SetPause(false));
            }
        }

        public void OnClickMenu()
        {
            if (!GameController.Instance.IsEnableGUI())
            {
                return;
            }
            ManagerBase<AudioManager>.Instance.PlaySE(SE.se_select);
            GameController.Instance.SetPause(true);
            objDialogMenu.SetActive(true);
        }

        public void OnClickMenuResume()
        {
            ManagerBase<AudioManager>.Instance.PlaySE(SE.se_select);
            objDialogMenu.SetActive(false);
            GameController.Instance.SetPause(false);
        }

        public void OnClickMenuSelectStage()
        {
            ManagerBase<AudioManager>.Instance.PlaySE(SE.se_select);
            // Pausing blocks touches while the main scene loads.
            GameController.Instance.SetPause(true);
            GameManager.Instance.MainPageIndex = GameManager.Instance.PlayStageMode.GetPageIndex();
            SceneHelper.LoadMainScene();
        }

        public void OnClickMenuTop()
        {
            ManagerBase<AudioManager>.Instance.PlaySE(SE.se_select);
            GameController.Instance.SetPause(true);
            SceneHelper.LoadMainScene();
        }

        public void OnClickShowVideoAd()
        {
            ManagerBase<AudioManager>.Instance.PlaySE(SE.se_select);
            objDialogVideoAd.SetActive(false);
            GameController.Instance.SetPause(false);
            ShowVideoHint();
        }

        /// <summary>
        /// All subscriptions share one CompositeDisposable, which is disposed when the ad closes,
        /// so listeners do not pile up across videos. First() makes one video grant at most one
        /// hint.
        /// </summary>
        private void ShowVideoHint()
        {
            var listener = AdWrapper.RewardListener;
            var dialogManager = DialogManager.Instance;
            var gameManager = GameManager.Instance;

            var composite = new CompositeDisposable();

            listener.OnAdClosedAsObservable()
                .Subscribe(_ => composite.Dispose())
                .AddTo(composite);

            listener.OnAdOpeningAsObservable()
                .Subscribe(_ => AnalyticsWrapper.LogAdEvent(AnalyticsWrapper.AdEventName.ad_begin_reward_movie_hint, gameManager.PlayStageMode, gameManager.PlayStageLevel, gameManager.PlayStageNumber))
                .AddTo(composite);

            listener.OnAdRewardedAsObservable()
                .ObserveOnMainThread()
                .First()
                .Subscribe(_ =>
                {
                    ShowHint();
                    AnalyticsWrapper.LogAdEvent(AnalyticsWrapper.AdEventName.ad_watched_reward_movie_hint, gameManager.PlayStageMode, gameManager.PlayStageLevel, gameManager.PlayStageNumber);
                })
                .AddTo(composite);

            // The first item says whether an ad was shown and the second whether it was watched to
            // the end. Not shown leads to the no-stock dialog, and shown but unfinished leads to
            // the skip dialog.
            AdWrapper.ObservableReward()
                .Subscribe(t =>
                {
                    var shown = t.Item1;
                    var finish = t.Item2;

                    if (!shown)
                    {
                        dialogManager.ShowInfoFailMovieHintByNoStockDialog();
                    }
                    else if (!finish)
                    {
                        dialogManager.ShowInfoFailMovieHintBySkipDialog();
                    }
                })
                .AddTo(composite);

            AdWrapper.ShowReward();
        }

        private static void OnClickHandler()
        {
            var gameManager = GameManager.Instance;
        }

        public void OnClickCancelVideoAd()
        {
            ManagerBase<AudioManager>.Instance.PlaySE(SE.se_select);
            objDialogVideoAd.SetActive(false);
            GameController.Instance.SetPause(false);
        }

        private void StartBlinkHintLoop()
        {
            buttonHintAnimator.enabled = false;
            blinkHint = BlinkHint();
            StartCoroutine(blinkHint);
        }

        private void StopBlinkLoop()
        {
            StopCoroutine(blinkHint);
            blinkHint = null;
        }

        /// <summary>
        /// Waits 20 s before each blink and ends for good once blinking is disabled or the
        /// allowance reaches zero. The animator is enabled only to play the blink, and ShowHint and
        /// UpdateStageInfo disable it again.
        /// </summary>
        private IEnumerator BlinkHint()
        {
            while (true)
            {
                yield return new WaitForSeconds(BlinkIntervalSec);
                if (!isBlinkHint || countHint == 0)
                {
                    yield break;
                }
                buttonHintAnimator.enabled = true;
                buttonHintAnimator.Play("BlinkButtonHint", 0, 0.0f);
            }
        }

        private void OnUpdateHintInfo(ItemInfoObject.IntPair hintPair)
        {
            UpdateHintInfo();
        }

        private void OnStageComplete()
        {
            StopBlinkLoop();
        }

        /// <summary>
        /// Shows "+" when no stored hint items remain, since a tap then opens the shop.
        /// </summary>
        private void UpdateHintInfo()
        {
            var itemInfo = ItemInfoObject.Instance;
            if (itemInfo.HasHintItemCount)
            {
                hintCountText.text = itemInfo.HintItemCount.ToString();
            }
            else
            {
                hintCountText.text = "+";
            }
        }

        /// <summary>
        /// Turns blinking off and saves that, spends one use of the per-stage allowance, refreshes
        /// the label, and then starts the hint in GameController.
        /// </summary>
        private void ShowHint()
        {
            isBlinkHint = false;
            PreferenceManager.EnableHintBlink = isBlinkHint;
            buttonHintAnimator.enabled = false;
            countHint--;
            UpdateHintInfo();
            GameController.Instance.ShowHint();
        }
    }
}
