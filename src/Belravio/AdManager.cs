using UnityEngine;
using System;
using LitJson;

namespace Belravio {
	/// <summary>
	/// Values are implicit from zero, so inserting or reordering members shifts later integers.
	/// </summary>
	public enum AdCategory {
		Boot,
		Resume,
		ReturnTop,
		Reward,
		Rectangle,
		NextGame,
		Banner
	}

	/// <summary>
	/// Every call is keyed by category; callbacks are optional and may arrive as null.
	/// </summary>
	public interface AdModule : CallbackObject, ManagerModule {
		void InitializeBannerAd (AdCategory category, BannerAdSize adSize);

		void LoadBannerAd (AdCategory category, Action<AdCategory, bool> callback = null);	

		void ShowBannerAd (AdCategory category);

		void HideBannerAd (AdCategory category);

		AdListener GetBannerAdListener (AdCategory category);

		void SetBannerAdPosition(AdCategory category, BannerAdPosition position);

		void SetBannerAdPosition(AdCategory category, int x, int y);

		void InitializeInterstitialAd (AdCategory category);

		void LoadInterstitialAd(AdCategory category, Action<AdCategory, bool> callback = null);

		void ShowInterstitialAd(AdCategory category, Action<AdCategory, bool> callback = null);

		AdListener GetInterstitialAdListener(AdCategory category);

		bool IsInterstitialAdLoaded(AdCategory category);

		void InitializeRewarBasedVideoAd (AdCategory category);

		void LoadRewardBasedVideoAd (AdCategory category, Action<AdCategory, bool> callback = null);

		void ShowRewardBasedVideoAd (AdCategory category, Action<AdCategory, bool ,bool> callback = null);

		VideoAdListener GetRewardBasedVideoAdListener (AdCategory category);

		bool IsRewardBasedVideoAdLoaded (AdCategory category);

		/// <summary>
		/// A call with no arguments matches both params overloads and will not compile without a
		/// typed array.
		/// </summary>
		void DisableAds (params AdType[] adTypes);
		void DisableAds (params AdCategory[] adCategories);

		void EnableAds (params AdType[] adTypes);
		void EnableAds (params AdCategory[] adCategories);
	}
}
