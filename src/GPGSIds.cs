/// <summary>
/// Holds the achievement identifier strings as constants. Each name combines a tier (beginner,
/// expert, professional, master), a level from lv1 to lv5, and a goal: first stage, 10 stages, 50
/// stages, or all stages of that level. There are also "all" entries for each tier, one for every
/// stage, and one entry named for a leaderboard. These 86 names are exactly one per combination,
/// with no gaps. The constants are not sorted by tier or level, so look one up by name rather than
/// by position.
/// </summary>
public class GPGSIds
{
    /// <summary>
    /// Each value is an opaque identifier and must be passed on exactly as written. Because these
    /// are const fields, the compiler copies the values into every referencing assembly, so
    /// changing one requires recompiling its users.
    /// </summary>
    public const string achievement_achievement_clear_professionallv1_50_stages = "CgkI-O_AxbYOEAIQAA";
    public const string achievement_achievement_clear_beginnerlv2_10_stages = "CgkI-O_AxbYOEAIQAQ";
    public const string achievement_achievement_clear_professionallv3_first_stage = "CgkI-O_AxbYOEAIQAg";
    public const string achievement_achievement_clear_all_beginnerlv5_stages = "CgkI-O_AxbYOEAIQAw";
    public const string achievement_achievement_clear_beginnerlv3_50_stages = "CgkI-O_AxbYOEAIQBA";
    public const string achievement_achievement_clear_all_expertlv1_stages = "CgkI-O_AxbYOEAIQBQ";
    public const string achievement_achievement_clear_masterlv2_first_stage = "CgkI-O_AxbYOEAIQBg";
    public const string achievement_achievement_clear_beginnerlv2_50_stages = "CgkI-O_AxbYOEAIQBw";
    public const string achievement_achievement_clear_beginnerlv1_first_stage = "CgkI-O_AxbYOEAIQCA";
    public const string achievement_achievement_clear_all_masterlv5_stages = "CgkI-O_AxbYOEAIQCQ";
    public const string achievement_achievement_clear_professionallv1_first_stage = "CgkI-O_AxbYOEAIQCg";
    public const string achievement_achievement_clear_professionallv4_50_stages = "CgkI-O_AxbYOEAIQCw";
    public const string achievement_achievement_clear_beginnerlv4_50_stages = "CgkI-O_AxbYOEAIQDA";
    public const string achievement_achievement_clear_all_beginnerlv2_stages = "CgkI-O_AxbYOEAIQDQ";
    public const string achievement_achievement_clear_professionallv5_10_stages = "CgkI-O_AxbYOEAIQDg";
    public const string achievement_achievement_clear_all_masterlv2_stages = "CgkI-O_AxbYOEAIQDw";
    public const string achievement_achievement_clear_masterlv2_50_stages = "CgkI-O_AxbYOEAIQEA";
    public const string achievement_achievement_clear_all_professionallv1_stages = "CgkI-O_AxbYOEAIQEQ";
    public const string achievement_achievement_clear_masterlv1_50_stages = "CgkI-O_AxbYOEAIQEg";
    public const string achievement_achievement_clear_beginnerlv4_first_stage = "CgkI-O_AxbYOEAIQEw";
    public const string achievement_achievement_clear_masterlv4_10_stages = "CgkI-O_AxbYOEAIQFA";
    public const string achievement_achievement_clear_beginnerlv5_10_stages = "CgkI-O_AxbYOEAIQFQ";
    public const string achievement_achievement_clear_beginnerlv4_10_stages = "CgkI-O_AxbYOEAIQFg";
    /// <summary>
    /// One of four tier-wide entries, alongside all_expert, all_master and all_professional. These
    /// have no level in their names.
    /// </summary>
    public const string achievement_achievement_clear_all_beginner_stages = "CgkI-O_AxbYOEAIQFw";
    public const string achievement_achievement_clear_all_expertlv3_stages = "CgkI-O_AxbYOEAIQGA";
    public const string achievement_achievement_clear_expertlv5_first_stage = "CgkI-O_AxbYOEAIQGQ";
    /// <summary>
    /// The only entry covering all tiers together.
    /// </summary>
    public const string achievement_achievement_clear_all_stages = "CgkI-O_AxbYOEAIQGg";
    public const string achievement_achievement_clear_all_beginnerlv4_stages = "CgkI-O_AxbYOEAIQGw";
    public const string achievement_achievement_clear_masterlv5_10_stages = "CgkI-O_AxbYOEAIQHA";
    public const string achievement_achievement_clear_masterlv5_50_stages = "CgkI-O_AxbYOEAIQHQ";
    public const string achievement_achievement_clear_masterlv1_first_stage = "CgkI-O_AxbYOEAIQHg";
    public const string achievement_achievement_clear_beginnerlv1_10_stages = "CgkI-O_AxbYOEAIQHw";
    public const string achievement_achievement_clear_masterlv3_10_stages = "CgkI-O_AxbYOEAIQIA";
    public const string achievement_achievement_clear_masterlv2_10_stages = "CgkI-O_AxbYOEAIQIQ";
    public const string achievement_achievement_clear_expertlv2_first_stage = "CgkI-O_AxbYOEAIQIg";
    public const string achievement_achievement_clear_all_beginnerlv1_stages = "CgkI-O_AxbYOEAIQIw";
    public const string achievement_achievement_clear_masterlv1_10_stages = "CgkI-O_AxbYOEAIQJA";
    public const string achievement_achievement_clear_masterlv3_50_stages = "CgkI-O_AxbYOEAIQJQ";
    public const string achievement_achievement_clear_all_master_stages = "CgkI-O_AxbYOEAIQJg";
    public const string achievement_achievement_clear_all_masterlv1_stages = "CgkI-O_AxbYOEAIQJw";
    public const string achievement_achievement_clear_expertlv4_50_stages = "CgkI-O_AxbYOEAIQKA";
    public const string achievement_achievement_clear_professionallv5_first_stage = "CgkI-O_AxbYOEAIQKQ";
    public const string achievement_achievement_clear_masterlv4_first_stage = "CgkI-O_AxbYOEAIQKg";
    public const string achievement_achievement_clear_beginnerlv3_first_stage = "CgkI-O_AxbYOEAIQKw";
    public const string achievement_achievement_clear_all_professionallv4_stages = "CgkI-O_AxbYOEAIQLA";
    public const string achievement_achievement_clear_all_expert_stages = "CgkI-O_AxbYOEAIQLQ";
    public const string achievement_achievement_clear_beginnerlv1_50_stages = "CgkI-O_AxbYOEAIQLg";
    /// <summary>
    /// Declared with the achievement prefix like the others, but its name refers to a leaderboard
    /// rather than a tier or level.
    /// </summary>
    public const string achievement_leaderboard_clear_stages = "CgkI-O_AxbYOEAIQLw";
    public const string achievement_achievement_clear_professionallv2_first_stage = "CgkI-O_AxbYOEAIQMA";
    public const string achievement_achievement_clear_all_beginnerlv3_stages = "CgkI-O_AxbYOEAIQMQ";
    public const string achievement_achievement_clear_expertlv1_10_stages = "CgkI-O_AxbYOEAIQMg";
    public const string achievement_achievement_clear_beginnerlv5_50_stages = "CgkI-O_AxbYOEAIQMw";
    public const string achievement_achievement_clear_expertlv3_50_stages = "CgkI-O_AxbYOEAIQNA";
    public const string achievement_achievement_clear_all_professionallv3_stages = "CgkI-O_AxbYOEAIQNQ";
    public const string achievement_achievement_clear_expertlv2_50_stages = "CgkI-O_AxbYOEAIQNg";
    public const string achievement_achievement_clear_expertlv1_50_stages = "CgkI-O_AxbYOEAIQNw";
    public const string achievement_achievement_clear_expertlv4_first_stage = "CgkI-O_AxbYOEAIQOA";
    public const string achievement_achievement_clear_expertlv1_first_stage = "CgkI-O_AxbYOEAIQOQ";
    public const string achievement_achievement_clear_beginnerlv5_first_stage = "CgkI-O_AxbYOEAIQOg";
    public const string achievement_achievement_clear_all_expertlv5_stages = "CgkI-O_AxbYOEAIQOw";
    public const string achievement_achievement_clear_professionallv4_first_stage = "CgkI-O_AxbYOEAIQPA";
    public const string achievement_achievement_clear_all_masterlv4_stages = "CgkI-O_AxbYOEAIQPQ";
    public const string achievement_achievement_clear_expertlv5_50_stages = "CgkI-O_AxbYOEAIQPg";
    public const string achievement_achievement_clear_masterlv3_first_stage = "CgkI-O_AxbYOEAIQPw";
    public const string achievement_achievement_clear_all_expertlv2_stages = "CgkI-O_AxbYOEAIQQA";
    public const string achievement_achievement_clear_expertlv5_10_stages = "CgkI-O_AxbYOEAIQQQ";
    public const string achievement_achievement_clear_expertlv4_10_stages = "CgkI-O_AxbYOEAIQQg";
    public const string achievement_achievement_clear_masterlv4_50_stages = "CgkI-O_AxbYOEAIQQw";
    public const string achievement_achievement_clear_all_professionallv5_stages = "CgkI-O_AxbYOEAIQRA";
    public const string achievement_achievement_clear_expertlv3_10_stages = "CgkI-O_AxbYOEAIQRQ";
    public const string achievement_achievement_clear_beginnerlv2_first_stage = "CgkI-O_AxbYOEAIQRg";
    public const string achievement_achievement_clear_expertlv3_first_stage = "CgkI-O_AxbYOEAIQRw";
    public const string achievement_achievement_clear_expertlv2_10_stages = "CgkI-O_AxbYOEAIQSA";
    public const string achievement_achievement_clear_professionallv2_10_stages = "CgkI-O_AxbYOEAIQSQ";
    public const string achievement_achievement_clear_all_masterlv3_stages = "CgkI-O_AxbYOEAIQSg";
    public const string achievement_achievement_clear_all_professionallv2_stages = "CgkI-O_AxbYOEAIQSw";
    public const string achievement_achievement_clear_professionallv4_10_stages = "CgkI-O_AxbYOEAIQTA";
    public const string achievement_achievement_clear_professionallv3_10_stages = "CgkI-O_AxbYOEAIQTQ";
    public const string achievement_achievement_clear_professionallv5_50_stages = "CgkI-O_AxbYOEAIQTg";
    public const string achievement_achievement_clear_all_professional_stages = "CgkI-O_AxbYOEAIQTw";
    public const string achievement_achievement_clear_masterlv5_first_stage = "CgkI-O_AxbYOEAIQUA";
    public const string achievement_achievement_clear_professionallv1_10_stages = "CgkI-O_AxbYOEAIQUQ";
    public const string achievement_achievement_clear_all_expertlv4_stages = "CgkI-O_AxbYOEAIQUg";
    public const string achievement_achievement_clear_professionallv3_50_stages = "CgkI-O_AxbYOEAIQUw";
    public const string achievement_achievement_clear_professionallv2_50_stages = "CgkI-O_AxbYOEAIQVA";
    /// <summary>
    /// Every value in this class differs from the others, so no two names share an identifier.
    /// </summary>
    public const string achievement_achievement_clear_beginnerlv3_10_stages = "CgkI-O_AxbYOEAIQVQ";
}
