/*
 * A single shared entry point forwards sign-in, score, leaderboard and achievement calls to one
 * backend, created eagerly as GameJoltAchievements. Scores and deaths become achievement unlocks
 * here by comparison with ScoreLimits and DeathLimits values. The backend decides how unlocks and
 * scores reach its service. Death counts exist only in this instance's memory.
 */
namespace MelteDex
{
	public class AchievementManager
	{
		private IAchievement mAchievement;
		
		private static readonly AchievementManager instance = new AchievementManager();
		private AchievementManager()
		{
			mAchievement = new GameJoltAchievements();
		}
		
		public static AchievementManager Instance
		{ 
			get 
			{
				return instance; 
			}
		}
		
		public void SignIn()
		{
			mAchievement.SignIn();
		}
		
		public void UpdateAchievements()
		{
			mAchievement.UpdateAchievements();
		}
		
		public void ReportScore(float score)
		{
			// Scores arrive as floats and are sent as whole tenths, rounded down, so 12.37 becomes
			// 123. That one value is used for both submission and the threshold checks.
			int scoreReport = UnityEngine.Mathf.FloorToInt(score * 10);
			mAchievement.SubmitScore(scoreReport);
			CheckScoreAchievement(scoreReport);
		}
		
		/// <summary>
		/// Counts deaths since the instance was created; nothing here resets or saves it.
		/// </summary>
		private int mDeathCount;
		public void ReportDeath()
		{
			mDeathCount++;
			CheckDeathAchievement(mDeathCount);
		}
		
		public void ShowHiscore()
		{
			mAchievement.ShowHiscore();
		}
		
		public void ShowAchievements()
		{
			mAchievement.ShowAchievements();
		}
		
		public void ShowTopPlayersInGame()
		{
			mAchievement.ShowTopPlayersInGame();
		}
		
		public void CacheTopPlayersInGame()
		{
			mAchievement.CacheTopPlayersInGame();
		}
		
		/// <summary>
		/// Each limit is checked on its own, so every limit that is met is granted again on every
		/// report, not only the ones just crossed.
		/// </summary>
		private void CheckScoreAchievement(int score)
		{
			if (score >= (int)ScoreLimits.SlowHand)
			{
				mAchievement.GiveAchievement(AchievementType.SlowHand);
			}
			
			if (score >= (int)ScoreLimits.Average)
			{
				mAchievement.GiveAchievement(AchievementType.Average);
			}
			
			if (score >= (int)ScoreLimits.Talented)
			{
				mAchievement.GiveAchievement(AchievementType.Talented);
			}
			
			if (score >= (int)ScoreLimits.Master)
			{
				mAchievement.GiveAchievement(AchievementType.Master);
			}
			
			if (score >= (int)ScoreLimits.Flash)
			{
				mAchievement.GiveAchievement(AchievementType.Flash);
			}
			
			if (score >= (int)ScoreLimits.GodLike)
			{
				mAchievement.GiveAchievement(AchievementType.GodLike);
			}
		}
		
		private void CheckDeathAchievement(int deathCount)
		{
			if (deathCount >= (int)DeathLimits.FirstBlood)
			{
				mAchievement.GiveAchievement(AchievementType.FirstBlood);
			}
			
			if (deathCount >= (int)DeathLimits.TryAgain)
			{
				mAchievement.GiveAchievement(AchievementType.TryAgain);
			}
			
			if (deathCount >= (int)DeathLimits.Stubborn)
			{
				mAchievement.GiveAchievement(AchievementType.Stubborn);
			}
			
			if (deathCount >= (int)DeathLimits.ToughWarrior)
			{
				mAchievement.GiveAchievement(AchievementType.ToughWarrior);
			}
			
			if (deathCount >= (int)DeathLimits.Undead)
			{
				mAchievement.GiveAchievement(AchievementType.Undead);
			}
		}
	}
}
