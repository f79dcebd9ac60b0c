using System;
using System.Collections.Generic;
using System.IO;
using Belravio;
using UniRx;
using UnityEngine;
using Xunit;

public class AdTests : GameTest
{
    /// <summary>A later launch (same PlayerPrefs); returns where its log starts.</summary>
    int Relaunch(float wait)
    {
        StandIn.Reset();
        StandIn.Run(wait);
        return Log.Length;
    }

    [Fact]
    public void BootAdSkipsTheFirstLaunchShowsOnALaterOneAndKeepsItsInterval()
    {
        Boot();
        Assert.DoesNotContain("loading view", Log);
        // On the first launch the boot ad closes without the loading view and without opening.
        Assert.Contains("[Ad] Boot closed", Log);
        Assert.Contains("Banner banner shown at Bottom\nScene loaded: Main", Log);
        // Raising the banner listener's opening event by hand must log the footer-banner click
        // analytics event.
        AdWrapper.BannerListener.InvokeAdOpening(AdCategory.Banner);
        Assert.Contains("Event ad_click_banner_footer", Log);

        // 61 s later the interval has passed, so the loading view shows and hides before the Boot
        // ad opens.
        var at = Relaunch(61);
        Boot();
        Assert.Matches("loading view shown(.|\n)*loading view hidden\n.*Boot opens(.|\n)*Boot closed(.|\n)*Scene loaded: Main", Log.Substring(at));

        at = Relaunch(0);
        Boot();
        // Every "loading view" becomes "@", so the pattern demands that no loading view appears
        // before Boot closes. A relaunch after 0 s is still inside the interval.
        Assert.Matches("^[^@]*Boot closed(.|\n)*Scene loaded: Main", Log.Substring(at).Replace("loading view", "@"));
    }

    [Fact]
    public void BootAdClosesWhenNoAdLoadsWithinASecond()
    {
        Boot();
        var at = Relaunch(61);
        Application.internetReachability = NetworkReachability.NotReachable;
        Boot();
        var log = Log.Substring(at);
        Assert.Matches("loading view shown(.|\n)*loading view hidden\n.*Boot closed(.|\n)*Scene loaded: Main", log);
        Assert.DoesNotContain("opens", log);
    }

    /// <summary>Start reads the flag before the fetch, so ShowBoot is called again after it.</summary>
    [Fact]
    public void BootAdRemoteFlagOffSkipsIt()
    {
        Boot();
        Relaunch(0);
        var file = Path.GetTempFileName();
        File.WriteAllText(file, "{\"enable_ad_boot\":false}");
        Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", file);
        Boot();
        Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", null);
        File.Delete(file);
        // An interval of 0 leaves the remote flag as the only reason to skip the ad.
        AdWrapper.SetInterval(AdCategory.Boot, 0);
        var at = Log.Length;
        AdWrapper.ShowBoot();
        // The first 16 characters must be exactly "[Ad] Boot closed", with no load or open logged
        // first.
        Assert.Equal("[Ad] Boot closed", Log.Substring(at, 16));
    }

    [Fact]
    public void BannerAndRectangleShowAndHideWhereInitializeSetThem()
    {
        Boot();
        AdWrapper.ShowRectangle();
        AdWrapper.HideRectangle();
        AdWrapper.HideBanner();
        // x 210, y 648 is the position Initialize gave the Rectangle through the x/y overload of
        // SetBannerAdPosition.
        Assert.Contains("Rectangle banner shown at x 210, y 648\n[AdMob] Rectangle banner hidden\n[AdMob] Banner banner hidden", Log);
    }

    [Fact]
    public void NextGameAndReturnTopKeepTheirIntervals()
    {
        Boot();
        foreach (var c in new[] { AdCategory.NextGame, AdCategory.ReturnTop })
        {
            Action show = c == AdCategory.NextGame ? AdWrapper.ShowNextGame : AdWrapper.ShowReturnTop;
            AdWrapper.SetInterval(c, 0);
            show();
            AdWrapper.SetInterval(c, 10);
            // The second call at 2 s falls inside the 10 s interval and the third at 11 s is past
            // it, so exactly two opens are expected for each category.
            StandIn.Run(2);
            show();
            StandIn.Run(9);
            show();
            StandIn.Run(1);
            Assert.Equal(2, Count(c + " opens"));
        }
    }

    [Fact]
    public void ReturnTopIsShowingUntilItsAdCloses()
    {
        Boot();
        AdWrapper.SetInterval(AdCategory.ReturnTop, 0);
        AdWrapper.ShowReturnTop();
        // The ad opens at 0 s and closes 0.5 s later, so it is still showing at 0.4 s and closed
        // at 0.6 s.
        StandIn.Run(0.4f);
        Assert.True(AdWrapper.IsShowingReturnTop);
        StandIn.Run(0.2f);
        Assert.Contains("ReturnTop closes", Log);
        Assert.False(AdWrapper.IsShowingReturnTop);
    }

    [Fact]
    public void RewardVideoResultsReachObservableReward()
    {
        Boot();
        var seen = new List<string>();
        var l = AdWrapper.RewardListener;
        var subs = new[]
        {
            AdWrapper.ObservableReward().Subscribe(r => seen.Add(r.Item1 + " " + r.Item2)),
            l.OnAdOpeningAsObservable().Subscribe(_ => seen.Add("opening")),
            l.OnAdRewardedAsObservable().Subscribe(_ => seen.Add("rewarded")),
            l.OnAdClosedAsObservable().Subscribe(_ => seen.Add("closed")),
        };
        AdWrapper.ShowReward();
        // The second call finds no loaded ad, so its "False False" result arrives at once, before
        // the first video's reward at 0.5 s.
        AdWrapper.ShowReward();
        StandIn.Run(2);
        // A skipped video still gets opening and closed events, but it reports shown without
        // reward and raises no rewarded event.
        AdMobModule.WatchRewardToEnd = false;
        AdWrapper.ShowReward();
        StandIn.Run(2);
        foreach (var s in subs) s.Dispose();
        Assert.Equal(new[] { "opening", "False False", "rewarded", "True True", "closed", "opening", "True False", "closed" }, seen);
    }

    [Fact]
    public void ResumeAdShowsWhenEnabledAndItsIntervalHasPassed()
    {
        Boot();
        Do("pause", "resume");
        StandIn.Run(2);
        // The second resume at 2 s is inside the interval. The third, at 63 s, is blocked only
        // because the resume ad is disabled.
        Do("pause", "resume");
        AdWrapper.EnableResumeAd(false);
        StandIn.Run(61);
        Do("pause", "resume");
        Assert.Equal(1, Count("Resume opens"));
        AdWrapper.EnableResumeAd(true);
        Do("pause", "resume");
        Assert.Equal(2, Count("Resume opens"));
    }

    [Fact]
    public void RemovedAdsStopBannersAndInterstitialsButNotRewardVideos()
    {
        ItemInfoObject.Instance.AddRemoveAdsItem();
        Boot();
        AdWrapper.SetInterval(AdCategory.NextGame, 0);
        AdWrapper.ShowNextGame();
        AdWrapper.ShowRectangle();
        Do("pause", "resume");
        var rewarded = false;
        using (AdWrapper.ObservableReward().Subscribe(r => rewarded = r.Item2))
        {
            AdWrapper.ShowReward();
            StandIn.Run(2);
        }
        Assert.True(rewarded);
        Assert.DoesNotContain("banner shown", Log);
        // Only the reward video may open; the next-game interstitial and the resume ad are
        // suppressed.
        Assert.Equal(1, Count(" opens"));
    }

    [Fact]
    public void ListenerObservablesDeliverEachEventOnceAndNoneAfterDisposal()
    {
        var l = new VideoAdListener();
        var seen = new List<string>();
        var subs = new[]
        {
            l.OnAdLoadedAsObservable().Subscribe(c => seen.Add("load" + c)),
            l.OnAdFailedToLoadAsObservable().Subscribe(t => seen.Add("fail" + t.Item1 + t.Item2)),
            l.OnAdOpeningAsObservable().Subscribe(c => seen.Add("open" + c)),
            l.OnAdClosedAsObservable().Subscribe(c => seen.Add("close" + c)),
            l.OnAdLeavingApplicationAsObservable().Subscribe(c => seen.Add("leave" + c)),
            l.OnAdRewardedAsObservable().Subscribe(c => seen.Add("reward" + c)),
        };
        // Category 0 prints as Boot. The second pass runs after every subscription is disposed and
        // must add nothing.
        for (var i = 0; i < 2; i++)
        {
            var c = (AdCategory)i;
            l.InvokeAdLoaded(c);
            l.InvokeAdFailedToLoad(c, "x");
            l.InvokeAdOpening(c);
            l.InvokeAdClosed(c);
            l.InvokeAdLeavingApplication(c);
            l.InvokeAdRewarded(c);
            foreach (var s in subs) s.Dispose();
        }
        Assert.Equal(new[] { "loadBoot", "failBootx", "openBoot", "closeBoot", "leaveBoot", "rewardBoot" }, seen);
    }
}
