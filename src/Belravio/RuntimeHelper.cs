using UnityEngine;

/// <summary>
/// In the global namespace, where ConfigUrlBuilder reads it.
/// </summary>
public static class RuntimeHelper
{
    public static bool IsIOS
    {
        get { return Application.platform == RuntimePlatform.IPhonePlayer; }
    }

    public static bool IsJpLanguage
    {
        get { return Application.systemLanguage == SystemLanguage.Japanese; }
    }
}
