using System.Linq;
using UnityEngine;

namespace fill
{
    /// <summary>
    /// Reports the cleared count and the achievements that the saved completion earns.
    /// </summary>
    public static class LeaderboardAchievementManager
    {
        private static readonly StageMode[] Modes = { StageMode.Beginner, StageMode.Expert, StageMode.Professional, StageMode.Master };

        public static void SubmitLeaderboardCompleteCount()
        {
            Social.ReportScore(PreferenceManager.StageCompleteCountOfAll, GPGSIds.achievement_leaderboard_clear_stages, _ => { });
        }

        /// <summary>
        /// Reports every achievement earned by now in the mode and level: first stage, 10 and 50
        /// stages, all of the level, all of the mode, all stages. GPGSIds names them, e.g.
        /// achievement_achievement_clear_beginnerlv1_10_stages.
        /// </summary>
        public static void SubmitAchievement(StageMode mode, int level)
        {
            var name = mode.GetName().ToLower();
            var count = mode.GetCompleteState(level).Count(c => c);
            if (count >= 1)
            {
                Report("clear_" + name + "lv" + level + "_first_stage");
            }
            if (count >= 10)
            {
                Report("clear_" + name + "lv" + level + "_10_stages");
            }
            if (count >= 50)
            {
                Report("clear_" + name + "lv" + level + "_50_stages");
            }
            if (count >= 100)
            {
                Report("clear_all_" + name + "lv" + level + "_stages");
            }
            if (IsAllCleared(mode))
            {
                Report("clear_all_" + name + "_stages");
            }
            if (Modes.All(IsAllCleared))
            {
                Report("clear_all_stages");
            }
        }

        private static bool IsAllCleared(StageMode mode)
        {
            return Enumerable.Range(1, 5).All(level => mode.GetCompleteState(level).All(c => c));
        }

        private static void Report(string name)
        {
            var id = (string)typeof(GPGSIds).GetField("achievement_achievement_" + name).GetValue(null);
            Social.ReportProgress(id, 100.0, _ => { });
        }
    }
}
