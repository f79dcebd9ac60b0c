/*
 * Shows a boot ad and, once it closes, fades the logo in; after the fade it logs banner opens to
 * analytics, shows the banner and loads the main scene asynchronously.
 */
using System;
using fill;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Belravio;
using UnityEngine.UI;

public class ManagerSceneController : MonoBehaviour
{
    [SerializeField]
    private Image logo;

    private void Start()
    {
        // Subscribe before showing, so a close event raised by the boot ad reaches this handler.
        AdWrapper.BootListener.OnAdClosedAsObservable().Subscribe(_ => ShowSecondSplash());
        AdWrapper.ShowBoot();
    }

    private void ShowSecondSplash()
    {
        // The main scene loads only after the 0.2-second fade to full opacity completes.
        logo.DOFade(1f, 0.2f).SetEase(Ease.InCubic).OnComplete(LoadMainScene);
    }

    private static void LoadMainScene()
    {
        AdWrapper.BannerListener.OnAdOpeningAsObservable().Subscribe(_ => AnalyticsWrapper.LogAdEvent(AnalyticsWrapper.AdEventName.ad_click_banner_footer));
        
        AdWrapper.ShowBanner();
        SceneManager.LoadSceneAsync(SceneName.Main);
    }
}
