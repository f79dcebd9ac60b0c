/*
 * Starts shared services once before the first scene loads: analytics, ads, remote config,
 * tracking, notifications and audio, in that order. Ads start with the remove-ads flag read from
 * ItemInfoObject. Remote ad settings are applied only while that flag is unset, both at once from
 * current values and again after each fetch completion. The instance part, when present in a
 * scene, survives scene loads and reacts to app resume.
 */
using System;
using System.Linq;
using Belravio;
using UniRx;
using UnityEngine;

public class ModuleInitializer : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void Initialize()
    {
        InitializeAnalytics();
        // Runs before InitializeRemoteConfig, so the intervals and enable flags that ApplyAdConfig
        // sets reach an already initialized AdWrapper.
        InitializeAd();
        InitializeRemoteConfig();
        TrackingManager.Initialize<AppsFlyerModule>();
        NotificationManager.Initialize<OneSignalModule>();
        AudioManager.Initialize();
    }

    static void InitializeAnalytics()
    {
        AnalyticsManager.Initialize<FirebaseAnalyticsModule>();

        // 初回起動を検出する処理

        var info = ApplicationInfoObject.Instance;

        // Only the first launch records the date, so a saved install date is never overwritten.
        if (!info.ExistInstallDateTime())
        {
            info.RecordInstallDateTime(DateTime.Now);
            info.Save();
        }

        fill.AnalyticsWrapper.LogLaunchEvent();
    }

    static void InitializeRemoteConfig()
    {
        RemoteConfigWrapper.Initialize();

        // RemoteConfigのFetchに成功した場合はパラメータを反映する
        RemoteConfigWrapper.OnFetchCompletedAsObservable().Subscribe(status =>
        {
            // The status argument is not read, so parameters are reapplied on every completion
            // notification.
            ApplyRemoteConfig();
        });

        // Applies the values available right now, without waiting for a fetch.
        ApplyRemoteConfig();
    }

    static void InitializeAd()
    {
        var infoObj = ItemInfoObject.Instance;
        AdWrapper.Initialize(infoObj.HasRemoveAdsItem);
    }

    static void ApplyRemoteConfig()
    {
        var infoObj = ItemInfoObject.Instance;

        // Once remove-ads is owned, remote settings no longer touch any ad configuration.
        var shouldApplyAdConfig = !infoObj.HasRemoveAdsItem;
        if (shouldApplyAdConfig)
        {
            ApplyAdConfig();
        }
    }

    static void ApplyAdConfig()
    {
        // 広告の間隔を更新する。
        var keys = RemoteConfigConstant.DefaultSettings.Keys;

        // Only keys present in the default settings are considered, and each one is looked up in
        // the matching category map.
        var adIntervalKeys = keys.Where(RemoteConfigHelper.IsAdIntervalSetting);

        foreach (var intervalKey in adIntervalKeys)
        {
            var intervalValue = RemoteConfigWrapper.GetLong(intervalKey);
            var category = RemoteConfigConstant.IntervalKeyToCategoryMap[intervalKey];
            AdWrapper.SetInterval(category, intervalValue);
        }

        var adEnableKeys = keys.Where(key => RemoteConfigHelper.IsAdEnableSetting(key));
        foreach (var key in adEnableKeys)
        {
            // Reapplied on every call, so a remote change can turn a category on or off.
            var category = RemoteConfigConstant.EnableKeyToCategoryMap[key];

            // enableがfalseになったらなら停止、trueになったらを開始する.
            if (RemoteConfigWrapper.GetBool(key))
            {
                AdManager.Instance.EnableAds(category);
            }
            else
            {
                AdManager.Instance.DisableAds(category);
            }
        }

        // Writes into the shared AppConfig object in place, so later readers of these on-resume
        // interstitial settings see the remote values.
        var adReturnTopData = AppConfig.Instance.AdManager.InterstitialAdOnResume;
        adReturnTopData.MinIntervalTimeSec = RemoteConfigWrapper.GetLong(RemoteConfigConstant.AdIntervalSecReturnTop);
        adReturnTopData.Enable = RemoteConfigWrapper.GetBool(RemoteConfigConstant.EnableAdReturnTop);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Acts only on resume, when pauseStatus is false.
        if (!pauseStatus)
        {
            FetchReviewMode();
        }
    }

    static void FetchReviewMode()
    {
    }
}
