/*
 * Backend for the achievement interface whose members all do nothing, so sign-in, scores, unlocks
 * and leaderboard views are silently ignored.
 */
namespace MelteDex
{
	public class DefaultAchievements : IAchievement
	{
		public void SignIn()
		{
			
		}
		public void SubmitScore(int score)
		{
			
		}
		public void GiveAchievement(AchievementType achievementType)
		{
		
		}
		public void ShowHiscore()
		{
			
		}
		public void ShowAchievements()
		{
		
		}
		public void UpdateAchievements()
		{
			
		}
		public void ShowTopPlayersInGame()
		{
		}
		public void CacheTopPlayersInGame()
		{
		}
	}
}
