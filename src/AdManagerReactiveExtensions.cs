/*
 * Exposes each ad listener event as a UniRx observable, so ad lifecycle callbacks can be filtered
 * and combined with Rx operators. Each method hands Observable.FromEvent an add and a remove
 * lambda: the handler is attached to the listener when a subscriber subscribes and detached when
 * that subscription is disposed.
 */
using System;
using UniRx;

public static class AdManagerReactiveExtensions
{
		public static IObservable<Belravio.AdCategory> OnAdLoadedAsObservable (this Belravio.AdListener adListener)
		{
				return Observable.FromEvent<Belravio.AdCategory> (h => {
						adListener.OnAdLoaded += h;
				}, h => {
						adListener.OnAdLoaded -= h;
				});
		}

		public static IObservable<Tuple<Belravio.AdCategory, string>> OnAdFailedToLoadAsObservable (this Belravio.AdListener adListener)
		{
				// The load-failure event passes two arguments, but an observer receives one value,
				// so this overload first adapts the observer's handler.
				return Observable.FromEvent<Action<Belravio.AdCategory, string>, Tuple<Belravio.AdCategory, string>> (
						h => (x, y) => {
								h (Tuple.Create (x, y));
						}, h => {
								adListener.OnAdFailedToLoad += h;
						}, h => {
								adListener.OnAdFailedToLoad -= h;
						});
		}

		public static IObservable<Belravio.AdCategory> OnAdOpeningAsObservable (this Belravio.AdListener adListener)
		{
				return Observable.FromEvent<Belravio.AdCategory> (h => {
						adListener.OnAdOpening += h;
				}, h => {
						adListener.OnAdOpening -= h;
				});
		}

		public static IObservable<Belravio.AdCategory> OnAdClosedAsObservable (this Belravio.AdListener adListener)
		{
				return Observable.FromEvent<Belravio.AdCategory> (h => {
						adListener.OnAdClosed += h;
				}, h => {
						adListener.OnAdClosed -= h;
				});
		}

		public static IObservable<Belravio.AdCategory> OnAdLeavingApplicationAsObservable (this Belravio.AdListener adListener)
		{
				return Observable.FromEvent<Belravio.AdCategory> (h => {
						adListener.OnAdLeavingApplication += h;
				}, h => {
						adListener.OnAdLeavingApplication -= h;
				});
		}

		/// <summary>
		/// Unlike the other events, rewards come from the video listener rather than the general ad
		/// listener.
		/// </summary>
		public static IObservable<Belravio.AdCategory> OnAdRewardedAsObservable (this Belravio.VideoAdListener videoAdListener)
		{
				return Observable.FromEvent<Belravio.AdCategory> (h => {
						videoAdListener.OnAdRewarded += h;
				}, h => {
						videoAdListener.OnAdRewarded -= h;
				});
		}
}
