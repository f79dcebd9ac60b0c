// Stand-in for the OneSignal module (the push-notification service): prints each call.
using UnityEngine;

namespace Belravio
{
	public class OneSignalModule : NotificationModule
	{
		public void OnInitialize() { Debug.Log("[OneSignal] Initialize"); }
		public void OnPause() { Debug.Log("[OneSignal] Pause"); }
		public void OnResume() { Debug.Log("[OneSignal] Resume"); }
		public void OnQuit() { Debug.Log("[OneSignal] Quit"); }
	}
}
