using UnityEngine;

namespace fill
{
    public static class ColorUtil
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// A bright colour of random hue.
        /// </summary>
        public static Color GetRandomColor()
        {
            return Color.HSVToRGB((float)random.NextDouble(), 0.6f, 0.9f);
        }

        /// <summary>
        /// A hue of its own for each of the 20 modes and levels.
        /// </summary>
        public static Color GetStageColor(StageMode mode, int level)
        {
            return Color.HSVToRGB(((int)mode * 5 + level - 1) / 20f, 0.7f, 0.8f);
        }
    }
}
