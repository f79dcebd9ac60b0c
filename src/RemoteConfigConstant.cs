using System.Collections.Generic;
using Belravio;

/// <summary>
/// Remote config keys with their defaults. Interval keys start with "ad_interval_sec_" and ad
/// enable keys with "enable_ad_" (see RemoteConfigHelper).
/// </summary>
public static class RemoteConfigConstant
{
    public const string EnableAdBoot = "enable_ad_boot";
    /// <summary>
    /// Also switches the resume interstitial.
    /// </summary>
    public const string EnableAdReturnTop = "enable_ad_return_top";
    public const string AdIntervalSecBoot = "ad_interval_sec_boot";
    public const string AdIntervalSecNextGame = "ad_interval_sec_next_game";
    /// <summary>
    /// Also the resume interstitial's minimum interval.
    /// </summary>
    public const string AdIntervalSecReturnTop = "ad_interval_sec_return_top";
    /// <summary>
    /// Stages to clear before the next-game interstitial starts.
    /// </summary>
    public const string InitAdFreeTimeNext = "init_ad_free_time_next";
    public const string EnableFeatureIOSHaptic = "enable_feature_ios_haptic";

    public static readonly Dictionary<string, object> DefaultSettings = new Dictionary<string, object>
    {
        { EnableAdBoot, true },
        { EnableAdReturnTop, true },
        { AdIntervalSecBoot, 60L },
        { AdIntervalSecNextGame, 30L },
        { AdIntervalSecReturnTop, 60L },
        { InitAdFreeTimeNext, 3L },
        { EnableFeatureIOSHaptic, false },
    };

    public static readonly Dictionary<string, AdCategory> IntervalKeyToCategoryMap = new Dictionary<string, AdCategory>
    {
        { AdIntervalSecBoot, AdCategory.Boot },
        { AdIntervalSecNextGame, AdCategory.NextGame },
        { AdIntervalSecReturnTop, AdCategory.ReturnTop },
    };

    public static readonly Dictionary<string, AdCategory> EnableKeyToCategoryMap = new Dictionary<string, AdCategory>
    {
        { EnableAdBoot, AdCategory.Boot },
        { EnableAdReturnTop, AdCategory.ReturnTop },
    };
}
