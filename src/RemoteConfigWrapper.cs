/*
 * Starts remote config with default settings and routes its fetch callback into a static subject,
 * which callers observe for fetch results. The getters read values directly from the shared remote
 * config instance.
 */
using System;
using Belravio;
using UniRx;
using FetchStatus = Belravio.FirebaseRemoteConfig.FetchStatus;

public static class RemoteConfigWrapper
{
    /// <summary>
    /// A plain Subject keeps no past values, so a subscriber added after a fetch completes never
    /// sees that status.
    /// </summary>
    private static readonly ISubject<FetchStatus> fetchStatusSubject = new Subject<FetchStatus>();

    public static void Initialize()
    {
        FirebaseRemoteConfig.Initialize(RemoteConfigConstant.DefaultSettings, FetchCompleted);
    }

    private static void FetchCompleted(FetchStatus fetchStatus)
    {
        fetchStatusSubject.OnNext(fetchStatus);
    }

    public static IObservable<FetchStatus> OnFetchCompletedAsObservable()
    {
        return fetchStatusSubject;
    }

    public static bool GetBool(string key)
    {
        return FirebaseRemoteConfig.Instance.GetBool(key);
    }

    public static long GetLong(string key)
    {
        return FirebaseRemoteConfig.Instance.GetLong(key);
    }

    public static string GetString(string key)
    {
        return FirebaseRemoteConfig.Instance.GetString(key);
    }
}
