using System.Linq;
using UnityEngine;

namespace fill
{
    public static class StageModeExtensions
    {
        /// <summary>
        /// The member's name, which is also its scene's name.
        /// </summary>
        public static string GetName(this StageMode mode)
        {
            return mode.ToString();
        }

        /// <summary>
        /// The mode's page on the main scene: Beginner is page 0.
        /// </summary>
        public static int GetPageIndex(this StageMode mode)
        {
            return (int)mode;
        }

        /// <summary>
        /// Whether each of the level's 100 stages is cleared; index 0 is stage 1.
        /// </summary>
        public static bool[] GetCompleteState(this StageMode mode, int level)
        {
            var saved = PlayerPrefs.GetString(CompleteKey(mode, level), "");
            var states = new bool[100];
            for (var i = 0; i < saved.Length; i++)
            {
                states[i] = saved[i] == '1';
            }
            return states;
        }

        /// <summary>
        /// Saves the stage as cleared; a first clear also counts in StageCompleteCountOfAll.
        /// </summary>
        public static void UpdateCompleteStates(this StageMode mode, int level, int stage)
        {
            var states = mode.GetCompleteState(level);
            if (states[stage - 1])
            {
                return;
            }
            states[stage - 1] = true;
            PlayerPrefs.SetString(CompleteKey(mode, level), new string(states.Select(s => s ? '1' : '0').ToArray()));
            PreferenceManager.StageCompleteCountOfAll++;
        }

        private static string CompleteKey(StageMode mode, int level)
        {
            return "Complete_" + mode + "_" + level;
        }
    }
}
