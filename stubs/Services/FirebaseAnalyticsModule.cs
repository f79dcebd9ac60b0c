// Stand-in for the Firebase Analytics module (the analytics service): prints each call.
using System;
using UnityEngine;

namespace Belravio
{
	public class FirebaseAnalyticsModule : AnalyticsModule
	{
		static void Print(string message)
		{
			Debug.Log("[FirebaseAnalytics] " + message);
		}

		public void OnInitialize() { Print("Initialize"); }
		public void OnPause() { Print("Pause"); }
		public void OnResume() { Print("Resume"); }
		public void OnQuit() { Print("Quit"); }

		public void LogEvent(string name) { Print("Event " + name); }

		public void LogEvent(string name, params AnalyticsParameter[] parameters)
		{
			Print("Event " + name + string.Join("", Array.ConvertAll(parameters, p => " " + p)));
		}

		public void LogScreen(string screen) { Print("Screen " + screen); }
		public void LogError(string name, string error) { Print("Error " + name + " " + error); }
		public void LogError(string name, Exception exception) { Print("Error " + name + " " + exception.Message); }
		public void SetUserProperty(string name, string property) { Print("UserProperty " + name + "=" + property); }
		public void SetUserId(string userId) { Print("UserId " + userId); }
	}
}
