namespace Belravio
{
	/// <summary>
	/// Settings of the framework, changed at run time by the game.
	/// </summary>
	public class AppConfig
	{
		public static readonly AppConfig Instance = new AppConfig();

		public readonly AdManagerConfig AdManager = new AdManagerConfig();

		public class AdManagerConfig
		{
			public readonly InterstitialAdOnResumeConfig InterstitialAdOnResume = new InterstitialAdOnResumeConfig();
		}

		/// <summary>
		/// The Resume interstitial shown when the app comes back, at most once per MinIntervalTimeSec.
		/// </summary>
		public class InterstitialAdOnResumeConfig
		{
			public bool Enable;
			public long MinIntervalTimeSec;
		}
	}
}
