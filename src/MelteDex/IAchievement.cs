/*
 * Declares the achievement kinds, a death-count or score threshold named after each of them, a
 * name-and-score record and the interface for signing in, submitting scores, unlocking
 * achievements and showing score and achievement lists.
 */
namespace MelteDex
{
    public enum AchievementType
    {
        FirstBlood,
        TryAgain,
        SlowHand,
        Average,
        Stubborn,
        Talented,
        ToughWarrior,
        Master,
        Undead,
        Flash,
        GodLike
    }

    /// <summary>
    /// Each value is a number of deaths, and each name matches an AchievementType member.
    /// </summary>
    public enum DeathLimits
    {
        FirstBlood = 1,
        TryAgain = 10,
        Stubborn = 20,
        ToughWarrior = 50,
        Undead = 100
    }

    /// <summary>
    /// Values are scores, rising from 500 to 3000.
    /// </summary>
    public enum ScoreLimits
    {
        SlowHand = 500,
        Average = 750,
        Talented = 1000,
        Master = 1500,
        Flash = 2000,
        GodLike = 3000
    }

    public struct ScoreNameData
    {
        public string Name;
        public long Score;
    }

    public interface IAchievement
    {
        void SignIn();
        void SubmitScore(int score);
        void GiveAchievement(AchievementType achievementType);
        void ShowHiscore();
        void ShowAchievements();
        void UpdateAchievements();
        void CacheTopPlayersInGame();
        void ShowTopPlayersInGame();
    }
}
