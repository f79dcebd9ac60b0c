// Stand-in for the AppsFlyer module (the install-tracking service): prints each call.
using UnityEngine;

namespace Belravio
{
	public class AppsFlyerModule : TrackingModule
	{
		public void OnInitialize() { Debug.Log("[AppsFlyer] Initialize"); }
		public void OnPause() { Debug.Log("[AppsFlyer] Pause"); }
		public void OnResume() { Debug.Log("[AppsFlyer] Resume"); }
		public void OnQuit() { Debug.Log("[AppsFlyer] Quit"); }
	}
}
