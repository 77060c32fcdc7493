/*
 * Backend whose members are all empty, so sign-in, score submission, achievement unlocks and
 * leaderboard or achievement views routed here have no effect.
 */
namespace MelteDex
{
	public class NewgroundsAchievements : IAchievement
	{
		private const string BoardName = "Leaderboard";

        public NewgroundsAchievements()
        {
        }

        public void SignIn()
        {
        }

        public void GiveAchievement(AchievementType achievementType)
        {
        }

        public void ShowAchievements()
        {
        }

        public void ShowHiscore()
        {
        }
		
		public void ShowTopPlayersInGame()
		{
		}

        public void SubmitScore(int score)
        {
        }

        public void UpdateAchievements()
        {
        }
		public void CacheTopPlayersInGame()
		{
		}
	}
}
