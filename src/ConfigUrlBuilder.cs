/// <summary>
/// Formats a config address from the platform, "ios" or "android", and a config name:
/// "default_v3.0" on Japanese-language devices, otherwise "overseas_v3.0".
/// </summary>
public static class ConfigUrlBuilder
{
    private static readonly string ConfigUrlBase = "https://play.google.com/store/apps/details?id=fillin.puzzle.free&platform={0}&config={1}";
    private const string PlatformIOS = "ios";
    private const string PlatformAndroid = "android";

    public static string Build()
    {
        var platform = RuntimeHelper.IsIOS ? PlatformIOS : PlatformAndroid;
        var configName = ConfigName();

        return string.Format(ConfigUrlBase, platform, configName);
    }

    public static string ConfigName()
    {
        var locale = RuntimeHelper.IsJpLanguage ? "default" : "overseas";
        var configVersion = "v3.0";

        return $"{locale}_{configVersion}";
    }
}
