/*
 * Routes the game's ad calls to a single AdManager instance through static members, covering boot,
 * banner, rectangle, interstitial and reward ads. Initialize must run before anything else,
 * because it stores the manager in a static field that every other member reads. Boot, next-game
 * and return-top interstitials share one interval timer: each checks Enable against the real time
 * since startup and calls ResetTimer just before showing. When the boot ad is skipped it still
 * raises the listener's closed event, so callers waiting on BootListener continue. Reward results
 * are pushed to a subject that callers subscribe to.
 */
using System;
using System.Collections;
using System.Reflection;
using Belravio;
using UniRx;
using UnityEngine;

/// <summary>
/// 広告用Utilityクラス
/// </summary>
public static class AdWrapper
{
    /// <summary>
    /// Preference key that is still unset on the first launch. It is written only when Initialize
    /// runs without removed ads, because that path returns before reaching the write.
    /// </summary>
    private static readonly string SecondOrAfterTimeBoot = "SecondOrAfterTimeBoot";

    /// <summary>
    /// Shared by every interval-gated category; SetInterval configures it per category.
    /// </summary>
    private static readonly AdIntervalTimer adIntervalTimer = new AdIntervalTimer();

    private static AdManager adManager;
    /// <summary>
    /// True only during a launch where the stored key was unset. ShowBoot then skips the boot ad.
    /// </summary>
    private static bool initialBoot = false;

    /// <summary>
    /// Set to true right before the return-top interstitial is shown, and reset to false from that
    /// show's callback.
    /// </summary>
    public static bool IsShowingReturnTop { get; private set; }




    /// <summary>
    /// 初期設定
    /// </summary>
    public static void Initialize(bool hasRemoveAds)
    {
        // 広告モジュールをセットする
        ModuleManagerBase<AdManager, AdModule>.Initialize<AdMobModule>();

        adManager = ManagerBase<AdManager>.Instance;

        // With ads removed, Initialize returns before positioning banners and before touching the
        // boot flag, so initialBoot stays false.
        if (hasRemoveAds)
        {
            DisableAds();
            return;
        }

        // IMPORTANT: メインスレッドで呼ぶ必要がある
        int x = (int)(0.5f * (NativeUtilsPlugin.GetWidth() - 300));
        // Centers a 300x250 box, then moves it down by 50 per 480 units of height; the
        // 50*height/480 term uses integer division. Example with width 1080 and height 1920: x =
        // 0.5*780 = 390, y = 0.5*1670 + 200 = 1035.
        int y = (int)(0.5f * (NativeUtilsPlugin.GetHeight() - 250) + 50 * NativeUtilsPlugin.GetHeight() / 480);
        adManager.SetBannerAdPosition(AdCategory.Rectangle, x, y);

        // IMPORTANT: メインスレッドで呼ぶ必要がある
        adManager.SetBannerAdPosition(AdCategory.Banner, BannerAdPosition.Bottom);



        // The key is read before it is written, so only the first such launch sees true.
        initialBoot = !PlayerPrefHelper.GetBool(SecondOrAfterTimeBoot);
        if (initialBoot)
        {
            PlayerPrefHelper.SetBool(SecondOrAfterTimeBoot, true);
        }


    }

    /// <summary>
    /// 広告を無効化
    /// </summary>
    public static void DisableAds()
    {
        adManager.DisableAds(AdType.BannerView, AdType.Interstitial);
        // Also turns off the interstitial shown on resume, not only the banner and interstitial
        // types.
        EnableResumeAd(false);
    }




    // ***********************************************************************
    //   起動広告
    // ***********************************************************************
    public static void ShowBoot()
    {
        AdCategory adCategory = AdCategory.Boot;

        // Each skip path raises the closed event itself, so subscribers see the same signal as
        // when a real ad is dismissed.
        if (initialBoot)
        {
            adManager.GetInterstitialAdListener(adCategory).InvokeAdClosed(adCategory);
            return;
        }

        if (!RemoteConfigWrapper.GetBool(RemoteConfigConstant.EnableAdBoot))
        {
            adManager.GetInterstitialAdListener(adCategory).InvokeAdClosed(adCategory);
            return;
        }

        if (!adIntervalTimer.Enable(AdCategory.Boot, Time.realtimeSinceStartup))
        {
            adManager.GetInterstitialAdListener(adCategory).InvokeAdClosed(adCategory);
            return;
        }


        // The loading view is hidden on both outcomes inside BootLoadingLoop.
        ShowNativeLoading();
        // The subscription handler is empty; subscribing only starts the coroutine.
        Observable.FromCoroutine(BootLoadingLoop)
            .Subscribe(_ =>
            {

            });
    }
    public static AdListener BootListener { get { return adManager.GetInterstitialAdListener(AdCategory.Boot); } }

    private static IEnumerator BootLoadingLoop()
    {
        var adCategory = AdCategory.Boot;
        // Checks twice, after 0.3 s and again after 0.7 s more, so it waits at most about 1 s of
        // real time, unaffected by time scale.
        yield return new WaitForSecondsRealtime(0.3f);

        if (adManager.IsInterstitialAdLoaded(adCategory))
        {
            HideNativeLoading();
            // The timer restarts only when an ad is actually shown, so a timed-out attempt does
            // not delay the next boot ad.
            adIntervalTimer.ResetTimer(AdCategory.Boot, Time.realtimeSinceStartup);
            adManager.ShowInterstitial(adCategory);
            yield break;
        }

        yield return new WaitForSecondsRealtime(0.7f);
        HideNativeLoading();

        if (adManager.IsInterstitialAdLoaded(adCategory))
        {
            adIntervalTimer.ResetTimer(AdCategory.Boot, Time.realtimeSinceStartup);
            adManager.ShowInterstitial(adCategory);
            yield break;
        }

        // No ad loaded within the wait, so the closed event is raised as a fallback.
        adManager.GetInterstitialAdListener(adCategory).InvokeAdClosed(adCategory);
    }




    // ***********************************************************************
    //   バナー広告
    // ***********************************************************************
    /// <summary>
    /// バナー広告表示
    /// </summary>
    public static void ShowBanner()
    {
        // IMPORTANT: メインスレッド関数を呼ぶ必要がある
        adManager.ShowBannerAd(AdCategory.Banner);
    }
    /// <summary>
    /// バナー広告非表示
    /// </summary>
    public static void HideBanner()
    {
        // IMPORTANT: メインスレッド関数を呼ぶ必要がある
        adManager.HideBannerAd(AdCategory.Banner);
    }
    /// <summary>
    /// イベント取得
    /// </summary>
    public static AdListener BannerListener
    {
        get
        {
            return adManager.GetBannerAdListener(AdCategory.Banner);
        }
    }

    /// <summary>
    /// 四角バナー表示
    /// </summary>
    public static void ShowRectangle()
    {
        // IMPORTANT: メインスレッド関数を呼ぶ必要がある
        adManager.ShowBannerAd(AdCategory.Rectangle);
    }
    /// <summary>
    /// 四角バナー非表示
    /// </summary>
    public static void HideRectangle()
    {
        // IMPORTANT: メインスレッド関数を呼ぶ必要がある
        adManager.HideBannerAd(AdCategory.Rectangle);
    }
    /// <summary>
    /// イベント取得
    /// </summary>
    public static AdListener RectangleListener
    {
        get
        {
            return adManager.GetBannerAdListener(AdCategory.Rectangle);
        }
    }

    // ***********************************************************************
    //   インタースティシャル広告
    // ***********************************************************************
    /// <summary>
    /// 次の問題インタースティシャル 表示
    /// </summary>
    public static void ShowNextGame()
    {
        // IMPORTANT: メインスレッド関数を呼ぶ必要がある
        if (!adIntervalTimer.Enable(AdCategory.NextGame, Time.realtimeSinceStartup))
        {
            // Returns without raising any listener event, unlike the skip paths in ShowBoot.
            return;
        }

        adIntervalTimer.ResetTimer(AdCategory.NextGame, Time.realtimeSinceStartup);
        adManager.ShowInterstitial(AdCategory.NextGame);
    }
    /// <summary>
    /// 次の問題インタースティシャル イベント取得
    /// </summary>
    public static AdListener NextGameListener
    {
        get
        {
            return adManager.GetInterstitialAdListener(AdCategory.NextGame);
        }
    }

    /// <summary>
    /// トップに戻る時のインタースティシャル 表示
    /// </summary>
    public static void ShowReturnTop()
    {
        if (!adIntervalTimer.Enable(AdCategory.ReturnTop, Time.realtimeSinceStartup))
        {
            return;
        }
        adIntervalTimer.ResetTimer(AdCategory.ReturnTop, Time.realtimeSinceStartup);
        IsShowingReturnTop = true;
        // The callback clears the flag; its two arguments are ignored.
        adManager.ShowInterstitial(AdCategory.ReturnTop, (_, __) => IsShowingReturnTop = false);
    }

    /// <summary>
    /// トップに戻る時のインタースティシャル イベント取得
    /// </summary>
    public static AdListener ReturnTopListener
    {
        get
        {
            return adManager.GetInterstitialAdListener(AdCategory.ReturnTop);
        }
    }

    // ***********************************************************************
    //   リワード広告
    // ***********************************************************************
    public static void ShowReward()
    {
        // Not gated by the interval timer; results arrive through ShowRewardCallBack.
        adManager.ShowRewardBasedVideoAd(AdCategory.Reward, ShowRewardCallBack);
    }
    static void ShowRewardCallBack(AdCategory adCategory, bool isShown, bool isRewarded)
    {
        // Emits the pair (isShown, isRewarded); the category argument is dropped.
        rewardSubject.OnNext(UniRx.Tuple.Create(isShown, isRewarded));
    }

    /// <summary>
    /// A plain Subject does not replay values, so a subscriber only receives results emitted after
    /// it subscribes.
    /// </summary>
    private static readonly Subject<UniRx.Tuple<bool, bool>> rewardSubject = new Subject<UniRx.Tuple<bool, bool>>();
    public static UniRx.IObservable<UniRx.Tuple<bool, bool>> ObservableReward()
    {
        return rewardSubject;
    }

    /// <summary>
    /// リワード広告のイベント取得
    /// </summary>
    public static VideoAdListener RewardListener
    {
        get
        {
            // The cast throws if the manager returns a listener of a different type.
            return (VideoAdListener)adManager.GetRewardBasedVideoAdListener(AdCategory.Reward);
        }
    }








    // ***********************************************************************
    //   ロード画面 広告
    // ***********************************************************************
    /// <summary>
    /// ロード画面 広告を表示 起動広告
    /// </summary>
    private static void ShowNativeLoading()
    {
        InvokeAdManagerStatic("showLoadingView");
    }

    /// <summary>
    /// ロード画面 広告を非表示 起動広告
    /// </summary>
    private static void HideNativeLoading()
    {
        InvokeAdManagerStatic("hideLoadingView");
    }

    /// <summary>
    /// AdManagerの静的メソッドを呼び出す
    /// </summary>
    private static void InvokeAdManagerStatic(string methodName)
    {
        try
        {
            Type type = typeof(AdManager);
            // Calls a non-public, parameterless static method by name through reflection. Any
            // exception, including a missing method, is swallowed, so the loading view calls fail
            // silently.
            type.InvokeMember(methodName, BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Static, null, null, new object[] { });
        }
        catch (Exception)
        {
        }
    }



    /// <summary>
    /// 起動広告からアプリに戻ってきた時のインタースティシャル表示を有効にするか設定
    /// </summary>
    [Obsolete("広告モジュールは IAdManager.EnableAds を使用してください。")]
    public static void EnableResume(bool enable)
    {
        // Writes the same flag as EnableResumeAd.
        AppConfig.Instance.AdManager.InterstitialAdOnResume.Enable = enable;
    }




    public static void SetInterval(AdCategory adCategory, long timeSec)
    {
        // Forwards to the shared timer, which ShowBoot, ShowNextGame and ShowReturnTop consult.
        adIntervalTimer.SetInterval(adCategory, timeSec);
    }

    /// <summary>
    /// 起動広告からアプリに戻ってきた時のインタースティシャル表示を有効にするか設定
    /// </summary>
    public static void EnableResumeAd(bool enable)
    {
        AppConfig.Instance.AdManager.InterstitialAdOnResume.Enable = enable;
    }

}
