using System;

namespace Belravio
{
	/// <summary>
	/// The events of one ad category; the ad module raises them through the Invoke methods.
	/// </summary>
	public class AdListener
	{
		public event Action<AdCategory> OnAdLoaded;
		public event Action<AdCategory, string> OnAdFailedToLoad;
		public event Action<AdCategory> OnAdOpening;
		public event Action<AdCategory> OnAdClosed;
		public event Action<AdCategory> OnAdLeavingApplication;

		public void InvokeAdLoaded(AdCategory category) { OnAdLoaded?.Invoke(category); }
		public void InvokeAdFailedToLoad(AdCategory category, string message) { OnAdFailedToLoad?.Invoke(category, message); }
		public void InvokeAdOpening(AdCategory category) { OnAdOpening?.Invoke(category); }
		public void InvokeAdClosed(AdCategory category)
		{
			UnityEngine.Debug.Log("[Ad] " + category + " closed");
			OnAdClosed?.Invoke(category);
		}
		public void InvokeAdLeavingApplication(AdCategory category) { OnAdLeavingApplication?.Invoke(category); }
	}

	public class VideoAdListener : AdListener
	{
		public event Action<AdCategory> OnAdRewarded;

		public void InvokeAdRewarded(AdCategory category) { OnAdRewarded?.Invoke(category); }
	}
}
