// Stand-in for the AdMob ad network (the game's AdModule over the network's plug-in). No network:
// one ad a category "loads" 0.5 s after each request on the engine stand-in's clock, and fails
// while Application.internetReachability is NotReachable. Everything it does is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using Belravio;
using UniRx;
using UnityEngine;

public class AdMobModule : AdModule
{
    /// <summary>
    /// The stand-in's own: the player's side. False: the player skips reward videos, so no reward.
    /// </summary>
    public static bool WatchRewardToEnd = true;

    private const float Moment = 0.5f;

    private readonly Dictionary<AdCategory, AdListener> listeners = new Dictionary<AdCategory, AdListener>();
    private readonly Dictionary<AdCategory, string> positions = new Dictionary<AdCategory, string>();
    private readonly HashSet<AdCategory> loaded = new HashSet<AdCategory>();

    public void OnInitialize() { Log("initialized"); }
    public void OnPause() { }
    public void OnResume() { }
    public void OnQuit() { }

    public void InitializeBannerAd(AdCategory category, BannerAdSize adSize) { Init(category, new AdListener(), adSize + " banner"); }
    public void InitializeInterstitialAd(AdCategory category) { Init(category, new AdListener(), "interstitial"); }
    public void InitializeRewardBasedVideoAd(AdCategory category) { Init(category, new VideoAdListener(), "reward video"); }

    private void Init(AdCategory category, AdListener listener, string kind)
    {
        listeners[category] = listener;
        Log(category + ": " + kind + ", unit " + AdMobUnitIdConverter.ToUnitIdString(category));
    }

    public void LoadBannerAd(AdCategory category, Action<AdCategory, bool> callback = null) { Load(category, callback); }
    public void LoadInterstitialAd(AdCategory category, Action<AdCategory, bool> callback = null) { Load(category, callback); }
    public void LoadRewardBasedVideoAd(AdCategory category, Action<AdCategory, bool> callback = null) { Load(category, callback); }

    public AdListener GetBannerAdListener(AdCategory category) { return listeners[category]; }
    public AdListener GetInterstitialAdListener(AdCategory category) { return listeners[category]; }
    public VideoAdListener GetRewardBasedVideoAdListener(AdCategory category) { return (VideoAdListener)listeners[category]; }

    public bool IsInterstitialAdLoaded(AdCategory category) { return loaded.Contains(category); }
    public bool IsRewardBasedVideoAdLoaded(AdCategory category) { return loaded.Contains(category); }

    public void SetBannerAdPosition(AdCategory category, BannerAdPosition position) { positions[category] = position.ToString(); }
    public void SetBannerAdPosition(AdCategory category, int x, int y) { positions[category] = "x " + x + ", y " + y; }
    public void ShowBannerAd(AdCategory category) { Log(category + " banner shown at " + positions[category]); }
    public void HideBannerAd(AdCategory category) { Log(category + " banner hidden"); }

    /// <summary>
    /// Opens, then closes a moment later; the callback comes just before the close event.
    /// </summary>
    public void ShowInterstitialAd(AdCategory category, Action<AdCategory, bool> callback = null)
    {
        if (TakeLoaded(category))
        {
            Run(PlayInterstitial(category, callback));
        }
        else if (callback != null)
        {
            callback(category, false);
        }
    }

    private IEnumerator PlayInterstitial(AdCategory category, Action<AdCategory, bool> callback)
    {
        Log(category + " opens");
        listeners[category].InvokeAdOpening(category);
        // The interstitial closes by itself after half a second of real time, while a real AdMob
        // interstitial stays open until the player dismisses it.
        yield return new WaitForSecondsRealtime(Moment);
        Log(category + " closes");
        if (callback != null) callback(category, true);
        listeners[category].InvokeAdClosed(category);
        Load(category, null);
    }

    /// <summary>
    /// Opens, rewards a moment later unless the player skips, then closes a moment after that;
    /// the callback comes just before the close event.
    /// </summary>
    public void ShowRewardBasedVideoAd(AdCategory category, Action<AdCategory, bool, bool> callback = null)
    {
        if (TakeLoaded(category))
        {
            Run(PlayReward(category, callback));
        }
        else if (callback != null)
        {
            callback(category, false, false);
        }
    }

    private IEnumerator PlayReward(AdCategory category, Action<AdCategory, bool, bool> callback)
    {
        var listener = (VideoAdListener)listeners[category];
        var watched = WatchRewardToEnd;
        Log(category + " opens");
        listener.InvokeAdOpening(category);
        yield return new WaitForSecondsRealtime(Moment);
        if (watched)
        {
            Log(category + " rewards");
            listener.InvokeAdRewarded(category);
            yield return new WaitForSecondsRealtime(Moment);
        }
        Log(category + (watched ? " closes" : " skipped and closes"));
        if (callback != null) callback(category, true, watched);
        listener.InvokeAdClosed(category);
        Load(category, null);
    }

    /// <summary>
    /// Uses up the loaded ad; with none, reports "not shown" and asks for a new one.
    /// </summary>
    private bool TakeLoaded(AdCategory category)
    {
        if (loaded.Remove(category))
        {
            return true;
        }
        Log(category + " not shown: no ad loaded");
        Load(category, null);
        return false;
    }

    private void Load(AdCategory category, Action<AdCategory, bool> callback)
    {
        Run(Loading(category, callback));
    }

    private IEnumerator Loading(AdCategory category, Action<AdCategory, bool> callback)
    {
        // Reachability is the only cause of failure here, and the reason given is always "Network
        // Error". Real AdMob loads can also fail for other reasons, such as no ad to fill.
        yield return new WaitForSecondsRealtime(Moment);
        var reachable = Application.internetReachability != NetworkReachability.NotReachable;
        if (reachable)
        {
            loaded.Add(category);
            Log(category + " loaded");
            listeners[category].InvokeAdLoaded(category);
        }
        else
        {
            Log(category + " failed to load: no network");
            listeners[category].InvokeAdFailedToLoad(category, "Network Error");
        }
        if (callback != null) callback(category, reachable);
    }

    public void DisableAds(params AdType[] adTypes) { Log("disabled " + Names(adTypes)); }
    public void DisableAds(params AdCategory[] adCategories) { Log("disabled " + Names(adCategories)); }
    public void EnableAds(params AdType[] adTypes) { Log("enabled " + Names(adTypes)); }
    public void EnableAds(params AdCategory[] adCategories) { Log("enabled " + Names(adCategories)); }

    private static string Names<T>(T[] items)
    {
        return string.Join(", ", Array.ConvertAll(items, item => item.ToString()));
    }

    private static void Run(IEnumerator routine)
    {
        Observable.FromCoroutine(() => routine).Subscribe(_ => { });
    }

    private static void Log(string message)
    {
        Debug.Log("[AdMob] " + message);
    }
}
