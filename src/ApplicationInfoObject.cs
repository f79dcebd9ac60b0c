using System;
using UnityEngine;

/// <summary>
/// Saved app data in PlayerPrefs: the install time and the versions whose update was handled.
/// </summary>
public class ApplicationInfoObject
{
    const string InstallDateTimeKey = "ApplicationInfo.InstallDateTime";
    const string UpdateHistoryKeyPrefix = "ApplicationInfo.UpdateHistory.";

    public static ApplicationInfoObject Instance { get; } = new ApplicationInfoObject();

    /// <summary>
    /// False in a debug build.
    /// </summary>
    public bool IsReleaseMode
    {
        get { return !Debug.isDebugBuild; }
    }

    public bool ExistInstallDateTime()
    {
        return PlayerPrefs.HasKey(InstallDateTimeKey);
    }

    public void RecordInstallDateTime(DateTime dateTime)
    {
        PlayerPrefs.SetString(InstallDateTimeKey, dateTime.ToString("o"));
    }

    public void AddUpdateHistory(string version)
    {
        PlayerPrefs.SetInt(UpdateHistoryKeyPrefix + version, 1);
    }

    public bool HasUpdateHistory(string version)
    {
        return PlayerPrefs.HasKey(UpdateHistoryKeyPrefix + version);
    }

    public void Save()
    {
        PlayerPrefs.Save();
    }
}
