/// <summary>
/// Identifiers passed to Google Play Games for achievements and the leaderboard. Each must equal
/// the ID shown for that item in the Play Console, as the service matches IDs exactly.
/// </summary>
public static class GoogleplayConstants
{
    /// <summary>
    /// These are const, so their values are copied into every calling assembly at compile time;
    /// after a change, rebuild everything that uses them.
    /// </summary>
    public const string achievement_slow_hand = "ACHIEVEMENT_ID_SLOW_HAND"; // Slow Hand Achievement: https://developers.google.com/games/services/console/enabling#achievement_ids
    public const string achievement_undead = "ACHIEVEMENT_ID_UNDEAD"; // Undead Achivement: https://developers.google.com/games/services/console/enabling#achievement_ids
    public const string achievement_stubborn = "ACHIEVEMENT_ID_STUBBORN"; // Stubborn Achivement: https://developers.google.com/games/services/console/enabling#achievement_ids
    public const string achievement_first_blood = "ACHIEVEMENT_ID_FIRST_BLOOD"; // First Blood Achivement: https://developers.google.com/games/services/console/enabling#achievement_ids
    public const string achievement_tough_warrior = "ACHIEVEMENT_ID_TOUGH_WARRIOR"; // Tough warrior Achivement: https://developers.google.com/games/services/console/enabling#achievement_ids
    public const string achievement_talented = "ACHIEVEMENT_ID_TALENTED"; // Talented Achievement: https://developers.google.com/games/services/console/enabling#achievement_ids
    public const string achievement_flash = "ACHIEVEMENT_ID_FLASH"; // Flash Achievement: https://developers.google.com/games/services/console/enabling#achievement_ids
    public const string achievement_master = "ACHIEVEMENT_ID_MASTER"; // Master Achivement: https://developers.google.com/games/services/console/enabling#achievement_ids
    public const string achievement_god_speed = "ACHIEVEMENT_ID_GOD_SPEED"; // God Speed Achivement: https://developers.google.com/games/services/console/enabling#achievement_ids
    public const string achievement_try_again = "ACHIEVEMENT_ID_TRY_AGAIN"; // Try again Achivement: https://developers.google.com/games/services/console/enabling#achievement_ids
    public const string achievement_average = "ACHIEVEMENT_ID_AVERAGE"; // Average Achivement: https://developers.google.com/games/services/console/enabling#achievement_ids

    /// <summary>
    /// The only leaderboard identifier defined here.
    /// </summary>
    public const string leaderboard_leaderboard_of_best_runners = "LEADERBOARD_ID_BEST_RUNNERS"; // Leaderboard of best runners:  https://developers.google.com/games/services/console/enabling#leaderboards
}
