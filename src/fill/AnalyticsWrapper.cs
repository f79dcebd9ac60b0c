using Belravio;

namespace fill
{
    /// <summary>
    /// The game's analytics events, sent through AnalyticsManager.
    /// </summary>
    public static class AnalyticsWrapper
    {
        public enum AdEventName
        {
            ad_click_banner_footer,
            ad_show_interstitial_stage_clear,
            ad_click_interstitial_stage_clear,
            ad_begin_reward_movie_hint,
            ad_watched_reward_movie_hint,
        }

        public enum StageEventName
        {
            play_stage,
            clear_stage,
            use_hint,
        }

        public static void LogLaunchEvent()
        {
            Send("launch");
        }

        /// <summary>
        /// Sent for the ad-removal purchase.
        /// </summary>
        public static void LogPurchasedEvent()
        {
            Send("purchased_remove_ads");
        }

        public static void LogAdEvent(AdEventName name)
        {
            Send(name.ToString());
        }

        public static void LogAdEvent(AdEventName name, StageMode mode, int level, int stage)
        {
            Send(name.ToString(), Mode(mode), Level(level), Stage(stage));
        }

        public static void LogStageEvent(StageEventName name, StageMode mode, int level, int stage)
        {
            Send(name.ToString(), Mode(mode), Level(level), Stage(stage));
        }

        public static void LogStageEvent(StageEventName name, StageMode mode, int level, int stage, float playTimeSec)
        {
            Send(name.ToString(), Mode(mode), Level(level), Stage(stage), new AnalyticsParameter("play_time", playTimeSec));
        }

        static AnalyticsParameter Mode(StageMode mode)
        {
            return new AnalyticsParameter("mode", mode.ToString());
        }

        static AnalyticsParameter Level(int level)
        {
            return new AnalyticsParameter("level", level);
        }

        static AnalyticsParameter Stage(int stage)
        {
            return new AnalyticsParameter("stage", stage);
        }

        static void Send(string name, params AnalyticsParameter[] parameters)
        {
            AnalyticsManager.Instance.LogEvent(name, parameters);
        }
    }
}
