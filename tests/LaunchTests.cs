/*
 * Boots or plays through GameTest and checks launch work: analytics and ad modules starting, the
 * saved install time, remote config fetch and its defaults, and the events and music of a stage.
 * REMOTE_CONFIG_FILE points the fetch at a local JSON file; the tests that leave it unset see
 * Fetch Failure and the defaults.
 */
using System;
using System.IO;
using Belravio;
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
    const string InstallKey = "ApplicationInfo.InstallDateTime";
    /// <summary>
    /// Shortcut to the resume interstitial settings that remote config writes into AppConfig.
    /// </summary>
    static AppConfig.InterstitialAdOnResumeConfig Resume { get { return AppConfig.Instance.AdManager.InterstitialAdOnResume; } }

    [Fact]
    public void LaunchStartsTheModulesSavesInstallTimeAndSendsLaunch()
    {
        Boot();
        foreach (var s in new[] { "[FirebaseAnalytics] Initialize", "[FirebaseAnalytics] Event launch", "[AppsFlyer] Initialize", "[OneSignal] Initialize" })
            Assert.Contains(s, Log);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<AudioManager>());
        Assert.True(PlayerPrefs.HasKey(InstallKey));
    }

    [Fact]
    public void SecondLaunchKeepsTheFirstInstallTime()
    {
        Boot();
        var first = PlayerPrefs.GetString(InstallKey);
        // PlayerPrefs outlive StandIn.Reset here, so the second Boot finds the key and must keep
        // its value.
        StandIn.Reset();
        Boot();
        Assert.Equal(first, PlayerPrefs.GetString(InstallKey));
        Assert.Equal(2, Count("Event launch"));
    }

    [Fact]
    public void WithoutARemoteFileTheDefaultsApply()
    {
        // Non-default values, so the asserts below show that the failed fetch wrote the defaults
        // back.
        Resume.Enable = false;
        Resume.MinIntervalTimeSec = -1;
        Boot();
        Assert.Contains("Fetch Failure", Log);
        // Every default is read back as a string and compared with Convert.ToString of its default
        // value.
        foreach (var p in RemoteConfigConstant.DefaultSettings)
            Assert.Equal(Convert.ToString(p.Value), RemoteConfigWrapper.GetString(p.Key));
        Assert.True(Resume.Enable);
        Assert.Equal(60, Resume.MinIntervalTimeSec);
        Assert.Contains("[AdMob] enabled Boot", Log);
        Assert.Contains("[AdMob] enabled ReturnTop", Log);
    }

    [Fact]
    public void FetchedRemoteValuesDriveAdsAndResumeSettings()
    {
        var file = Path.Combine(Path.GetTempPath(), "launch-remote.json");
        File.WriteAllText(file, "{\"init_ad_free_time_next\":0,\"ad_interval_sec_next_game\":0,\"ad_interval_sec_return_top\":7,\"enable_ad_return_top\":false}");
        // Pointing REMOTE_CONFIG_FILE at the file makes the fetch succeed; finally unsets it so
        // later tests fail the fetch again.
        Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", file);
        try
        {
            Play("Beginner", 1, 1);
            Assert.Contains("Fetch Success", Log);
            Assert.False(RemoteConfigWrapper.GetBool(RemoteConfigConstant.EnableAdReturnTop));
            Assert.False(Resume.Enable);
            Assert.Equal(7, Resume.MinIntervalTimeSec);
            Assert.Contains("[AdMob] disabled ReturnTop", Log);
            // No ad-free clears and no interval: both clears show the next-game ad (defaults: none).
            ClearStage();
            Do("tap Next", "wait 1");
            ClearStage();
            Assert.Equal(2, Count("Event ad_show_interstitial_stage_clear"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", null);
        }
    }

    [Fact]
    public void RemoveAdsPlayerGetsNoRemoteAdSettings()
    {
        ItemInfoObject.Instance.AddRemoveAdsItem();
        // -1 can only survive if no remote ad setting reaches a player who owns remove-ads.
        Resume.MinIntervalTimeSec = -1;
        Boot();
        Assert.Contains("Fetch Failure", Log);
        Assert.False(Resume.Enable);
        Assert.Equal(-1, Resume.MinIntervalTimeSec);
        Assert.DoesNotContain("[AdMob] enabled", Log);
    }

    [Fact]
    public void ConfigNameAndUrlFollowThePlayersLanguage()
    {
        // The language a test starts with gives overseas_v3.0; Japanese switches both the name and
        // the config parameter at the end of the URL.
        Assert.Equal("overseas_v3.0", ConfigUrlBuilder.ConfigName());
        Application.systemLanguage = SystemLanguage.Japanese;
        Assert.Equal("default_v3.0", ConfigUrlBuilder.ConfigName());
        Assert.EndsWith("&platform=android&config=default_v3.0", ConfigUrlBuilder.Build());
    }

    [Fact]
    public void StageAndHintAdEventsCarryModeLevelAndStage()
    {
        Play("Beginner", 5, 2);
        Do("tap FreeHint", "tap Watch", "wait 2");
        ClearStage();
        var at = " mode=Beginner level=5 stage=2";
        foreach (var e in new[] { "play_stage", "ad_begin_reward_movie_hint", "ad_watched_reward_movie_hint", "use_hint" })
            Assert.Contains("Event " + e + at + Environment.NewLine, Log);
        Assert.Contains("Event clear_stage" + at + " play_time=", Log);
    }

    [Fact]
    public void StageLoopsMusicAndClearStopsItForTheClearSound()
    {
        Play("Beginner", 1, 1);
        var bgm = AudioManager.Instance.GetComponent<AudioSource>();
        Assert.True(bgm.isPlaying && bgm.loop);
        Assert.StartsWith("bgm_game_", bgm.clip.name);
        ClearStage();
        // The clear stops the looping BGM and plays se_clear.
        Assert.False(bgm.isPlaying);
        Assert.Contains("Audio: se_clear", Log);
    }
}
