/*
 * Routes the game's ad requests to an AdModule, grouping the seven AdCategory values into three
 * AdTypes through a fixed table. Every call reaches the module through the Ads property, which on
 * first access initializes every category and starts its first load. Disabled ads are tracked both
 * on the module and in two local sets, which the show calls and the loaded check read before
 * calling the module. Returning from pause can show a Resume interstitial, limited by a timer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace Belravio {
	/// <summary>
	/// Each value needs an entry in categoryTypes below, or IsDisabled throws on the dictionary
	/// lookup.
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
	/// For a disabled category, AdManager does not call the show methods and passes false to their
	/// callbacks itself.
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

		void InitializeRewardBasedVideoAd (AdCategory category);

		void LoadRewardBasedVideoAd (AdCategory category, Action<AdCategory, bool> callback = null);

		void ShowRewardBasedVideoAd (AdCategory category, Action<AdCategory, bool ,bool> callback = null);

		VideoAdListener GetRewardBasedVideoAdListener (AdCategory category);

		bool IsRewardBasedVideoAdLoaded (AdCategory category);

		void DisableAds (params AdType[] adTypes);
		void DisableAds (params AdCategory[] adCategories);

		void EnableAds (params AdType[] adTypes);
		void EnableAds (params AdCategory[] adCategories);
	}

	/// <summary>
	/// Sets every category up on the module at first use, keeps which ads are disabled and shows
	/// the Resume interstitial when the app comes back.
	/// </summary>
	public class AdManager : ModuleManagerBase<AdManager, AdModule> {
		/// <summary>
		/// Both banner categories use BannerView, four categories share Interstitial and only
		/// Reward uses RewardBasedVideo, so disabling one AdType can switch off several categories
		/// at once.
		/// </summary>
		private static readonly Dictionary<AdCategory, AdType> categoryTypes = new Dictionary<AdCategory, AdType> {
			{ AdCategory.Banner, AdType.BannerView },
			{ AdCategory.Rectangle, AdType.BannerView },
			{ AdCategory.Boot, AdType.Interstitial },
			{ AdCategory.Resume, AdType.Interstitial },
			{ AdCategory.ReturnTop, AdType.Interstitial },
			{ AdCategory.NextGame, AdType.Interstitial },
			{ AdCategory.Reward, AdType.RewardBasedVideo }
		};

		/// <summary>
		/// A category counts as disabled if its type is in this set or it is in the next one, so
		/// enabling a category does not undo a disabled type.
		/// </summary>
		private readonly HashSet<AdType> disabledTypes = new HashSet<AdType> ();
		private readonly HashSet<AdCategory> disabledCategories = new HashSet<AdCategory> ();
		private readonly AdIntervalTimer resumeTimer = new AdIntervalTimer ();
		private bool isSetUp;

		/// <summary>
		/// The module, with each category initialized and its first load started on first use.
		/// </summary>
		private AdModule Ads {
			get {
				// The flag is set before the loop, so setup runs at most once, even if a call
				// inside the loop throws.
				if (!isSetUp) {
					isSetUp = true;
					foreach (var pair in categoryTypes) {
						if (pair.Value == AdType.BannerView) {
							// Banner gets the Banner size and Rectangle gets the Rectangle size.
							Module.InitializeBannerAd (pair.Key, pair.Key == AdCategory.Banner ? BannerAdSize.Banner : BannerAdSize.Rectangle);
							Module.LoadBannerAd (pair.Key);
						} else if (pair.Value == AdType.Interstitial) {
							Module.InitializeInterstitialAd (pair.Key);
							Module.LoadInterstitialAd (pair.Key);
						} else {
							Module.InitializeRewardBasedVideoAd (pair.Key);
							Module.LoadRewardBasedVideoAd (pair.Key);
						}
					}
				}
				return Module;
			}
		}

		private bool IsDisabled (AdCategory category) {
			// Example: after DisableAds(AdType.Interstitial), IsDisabled(AdCategory.NextGame) is
			// true, though NextGame is not in disabledCategories.
			return disabledTypes.Contains (categoryTypes [category]) || disabledCategories.Contains (category);
		}

		public void SetBannerAdPosition (AdCategory category, BannerAdPosition position) {
			Ads.SetBannerAdPosition (category, position);
		}

		public void SetBannerAdPosition (AdCategory category, int x, int y) {
			Ads.SetBannerAdPosition (category, x, y);
		}

		public void ShowBannerAd (AdCategory category) {
			if (!IsDisabled (category)) {
				Ads.ShowBannerAd (category);
			}
		}

		/// <summary>
		/// Hiding, positioning and the listener getters skip the disabled check, so they still
		/// reach the module for a disabled category.
		/// </summary>
		public void HideBannerAd (AdCategory category) {
			Ads.HideBannerAd (category);
		}

		public AdListener GetBannerAdListener (AdCategory category) {
			return Ads.GetBannerAdListener (category);
		}

		/// <summary>
		/// A disabled category is not shown and the callback gets false at once.
		/// </summary>
		public void ShowInterstitial (AdCategory category, Action<AdCategory, bool> callback = null) {
			if (IsDisabled (category)) {
				if (callback != null) callback (category, false);
				return;
			}
			Ads.ShowInterstitialAd (category, callback);
		}

		/// <summary>
		/// False for a disabled category, so a caller polling for the ad gives up.
		/// </summary>
		public bool IsInterstitialAdLoaded (AdCategory category) {
			return !IsDisabled (category) && Ads.IsInterstitialAdLoaded (category);
		}

		public AdListener GetInterstitialAdListener (AdCategory category) {
			return Ads.GetInterstitialAdListener (category);
		}

		public void ShowRewardBasedVideoAd (AdCategory category, Action<AdCategory, bool, bool> callback = null) {
			if (IsDisabled (category)) {
				// Both bools are false here, and the module is not called.
				if (callback != null) callback (category, false, false);
				return;
			}
			Ads.ShowRewardBasedVideoAd (category, callback);
		}

		public AdListener GetRewardBasedVideoAdListener (AdCategory category) {
			return Ads.GetRewardBasedVideoAdListener (category);
		}

		/// <summary>
		/// Banners that become disabled are hidden at once.
		/// </summary>
		public void DisableAds (params AdType[] adTypes) {
			// The module is told before the local set changes, and then every banner category now
			// disabled by type or by category is hidden.
			Ads.DisableAds (adTypes);
			disabledTypes.UnionWith (adTypes);
			HideDisabledBanners ();
		}

		public void DisableAds (params AdCategory[] adCategories) {
			Ads.DisableAds (adCategories);
			disabledCategories.UnionWith (adCategories);
			HideDisabledBanners ();
		}

		public void EnableAds (params AdType[] adTypes) {
			Ads.EnableAds (adTypes);
			// Only the set changes, so a banner hidden on disable stays hidden until ShowBannerAd
			// is called again.
			disabledTypes.ExceptWith (adTypes);
		}

		public void EnableAds (params AdCategory[] adCategories) {
			Ads.EnableAds (adCategories);
			disabledCategories.ExceptWith (adCategories);
		}

		private void HideDisabledBanners () {
			foreach (var pair in categoryTypes) {
				if (pair.Value == AdType.BannerView && IsDisabled (pair.Key)) {
					Ads.HideBannerAd (pair.Key);
				}
			}
		}

		/// <summary>
		/// On resume, shows a loaded Resume interstitial when enabled and MinIntervalTimeSec has
		/// passed since the last one shown.
		/// </summary>
		protected override void OnApplicationPause (bool pauseStatus) {
			base.OnApplicationPause (pauseStatus);
			var config = AppConfig.Instance.AdManager.InterstitialAdOnResume;
			// pauseStatus is true when the app goes to the background, so only the return to the
			// foreground goes on.
			if (pauseStatus || !config.Enable) {
				return;
			}
			// The interval is set again on every resume, so a changed MinIntervalTimeSec applies
			// from the next resume.
			resumeTimer.SetInterval (AdCategory.Resume, config.MinIntervalTimeSec);
			// The loaded check is false for a disabled Resume category, and if nothing has used
			// Ads yet it also runs the first-use setup.
			if (IsInterstitialAdLoaded (AdCategory.Resume) && resumeTimer.Enable (AdCategory.Resume, Time.realtimeSinceStartup)) {
				// The timer restarts before the show, so the next interval counts from now.
				resumeTimer.ResetTimer (AdCategory.Resume, Time.realtimeSinceStartup);
				ShowInterstitial (AdCategory.Resume);
			}
		}

		/// <summary>
		/// AdWrapper calls these two by name through reflection.
		/// </summary>
		private static void showLoadingView () {
			NativeUtilsPlugin.ShowLoadingView ();
		}

		/// <summary>
		/// Keep both names and the static signature, since the lookup is by name.
		/// </summary>
		private static void hideLoadingView () {
			NativeUtilsPlugin.HideLoadingView ();
		}
	}
}
