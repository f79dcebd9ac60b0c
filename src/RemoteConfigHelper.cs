public static class RemoteConfigHelper
{
    public static bool IsAdIntervalSetting(string key)
    {
        return key.StartsWith("ad_interval_sec_");
    }

    public static bool IsAdEnableSetting(string key)
    {
        return key.StartsWith("enable_ad_");
    }
}
