/*
 * Backend that only submits scores, as the stat named Score, and only when the Kongregate API
 * instance exists and is connected; all other members do nothing.
 */
namespace MelteDex
{
	public class KongregateAchievements : IAchievement
	{
		public KongregateAchievements ()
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
            if (KongregateAPI.Instance != null && KongregateAPI.Instance.IsConnected)
            {
            	// Converts tenths to whole units by truncation, so 123 becomes 12.
            	score = (int)(score/10f);
                KongregateAPI.Instance.SubmitStats("Score", score);
            }
        }

        public void UpdateAchievements()
        {
        }
		public void CacheTopPlayersInGame()
		{
		}
	}
}
