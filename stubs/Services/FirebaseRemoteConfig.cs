// Stand-in for the Firebase Remote Config wrapper (the remote config service). It keeps the
// defaults; a fetch reads the remote values from the JSON file named by the environment variable
// REMOTE_CONFIG_FILE and completes one frame later: Success with the values applied, or Failure
// where there is no such file, leaving the defaults.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UniRx;
using UnityEngine;

namespace Belravio
{
	public class FirebaseRemoteConfig
	{
		public enum FetchStatus
		{
			Success,
			Failure
		}

		public static FirebaseRemoteConfig Instance { get; private set; }

		/// <summary>
		/// Values kept as strings, converted when read, as the service does.
		/// </summary>
		readonly Dictionary<string, string> values = new Dictionary<string, string>();

		public static void Initialize(Dictionary<string, object> defaults, Action<FetchStatus> onFetched)
		{
			var config = new FirebaseRemoteConfig();
			foreach (var pair in defaults)
			{
				config.values[pair.Key] = Convert.ToString(pair.Value);
			}
			Instance = config;
			Observable.TimerFrame(1).Subscribe(_ => onFetched(config.Fetch()));
		}

		FetchStatus Fetch()
		{
			var path = Environment.GetEnvironmentVariable("REMOTE_CONFIG_FILE");
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
			{
				Debug.Log("[FirebaseRemoteConfig] Fetch Failure");
				return FetchStatus.Failure;
			}
			var json = JsonMapper.ToObject(File.ReadAllText(path));
			foreach (var key in json.Keys)
			{
				values[key] = json[key].ToString();
			}
			Debug.Log("[FirebaseRemoteConfig] Fetch Success " + path);
			return FetchStatus.Success;
		}

		public bool GetBool(string key)
		{
			return bool.Parse(values[key]);
		}

		public long GetLong(string key)
		{
			return long.Parse(values[key]);
		}

		public string GetString(string key)
		{
			return values[key];
		}
	}
}
