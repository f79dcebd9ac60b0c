using UnityEngine;

namespace fill
{
    /// <summary>
    /// Player settings and counters saved in PlayerPrefs.
    /// </summary>
    public static class PreferenceManager
    {
        public static StageMode LastPlayMode
        {
            get { return (StageMode)PlayerPrefs.GetInt("LastPlayMode", (int)StageMode.Beginner); }
            set { SetInt("LastPlayMode", (int)value); }
        }

        /// <summary>
        /// Stages cleared in all modes and levels.
        /// </summary>
        public static int StageCompleteCountOfAll
        {
            get { return PlayerPrefs.GetInt("StageCompleteCountOfAll", 0); }
            set { SetInt("StageCompleteCountOfAll", value); }
        }

        /// <summary>
        /// Clears since the last review request; -1 never asks again.
        /// </summary>
        public static int ReviewControlCount
        {
            get { return PlayerPrefs.GetInt("ReviewControlCount", 0); }
            set { SetInt("ReviewControlCount", value); }
        }

        /// <summary>
        /// On until a hint is used.
        /// </summary>
        public static bool EnableHintBlink
        {
            get { return PlayerPrefs.GetInt("EnableHintBlink", 1) == 1; }
            set { SetInt("EnableHintBlink", value ? 1 : 0); }
        }

        private static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }
    }
}
