/*
 * Defines the background-music and sound-effect identifiers as two nested enums.
 */
using UnityEngine;

namespace Belravio
{
    public class Audio
    {
        // BGM
        public enum BGM
        {
            /// <summary>
            /// Values are explicit and numbered from zero, so inserting a member means renumbering
            /// the ones after it.
            /// </summary>
            bgm_game_1 = 0,
            bgm_game_2 = 1,
            bgm_game_3 = 2,
            bgm_game_4 = 3,
            bgm_top = 4,
        };

        // SE
        public enum SE
        {
            se_button_hint = 0,
            se_button_no_hint = 1,
            se_clear = 2,
            se_color_fill = 3,
            se_get_hint = 4,
            se_select = 5,
            se_slide = 6,
        };
    }
}
