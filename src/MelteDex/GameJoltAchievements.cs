/*
 * Achievement backend built on the GameJolt API and UI managers. The constructor maps achievement
 * types to trophy enum values, and their integers are passed to Trophies.Unlock. All scores go to
 * the one table named by TableID. Score submission, unlocks and trophy refresh are skipped unless
 * GameJolt reports a current user. CacheTopPlayersInGame fetches top scores asynchronously, and
 * ShowTopPlayersInGame only draws them later, so the cache request must finish first.
 */
using GameJolt.API;
using GameJolt.API.Core;
using GameJolt.API.Objects;
using GameJolt.UI; 

using System.Collections.Generic;

namespace MelteDex
{
	public class GameJoltAchievements : IAchievement
	{
		private const int TableID = 138280;
		public enum TrophieType
		{
			FirstBlood = 48409, //First blood
			TryAgain = 48410, //Try again
			SlowHand = 48414, // slow hand
			Average = 48415, // average
			Stubborn = 48411, // Stubborn
			Talented = 48416, // talented
			ToughWarrior = 48412, //Tough warrior
			Master = 48417, //Master
			Undead = 48413, // undead
			Flash = 48418, // Sonic
			GodLike = 53174, //God like
		}
		
		/// <summary>
		/// Every AchievementType to be handled needs an entry here; GiveAchievement ignores any
		/// type missing from this map.
		/// </summary>
		private Dictionary<AchievementType, TrophieType> mTrophieDict = new Dictionary<AchievementType, TrophieType>();
		
		public GameJoltAchievements()
		{
			mTrophieDict.Add(AchievementType.FirstBlood, TrophieType.FirstBlood);
			mTrophieDict.Add(AchievementType.TryAgain, TrophieType.TryAgain);
			mTrophieDict.Add(AchievementType.SlowHand, TrophieType.SlowHand);
			mTrophieDict.Add(AchievementType.Average, TrophieType.Average);
			mTrophieDict.Add(AchievementType.Stubborn, TrophieType.Stubborn);
			mTrophieDict.Add(AchievementType.Talented, TrophieType.Talented);
			mTrophieDict.Add(AchievementType.ToughWarrior, TrophieType.ToughWarrior);
			mTrophieDict.Add(AchievementType.Master, TrophieType.Master);
			mTrophieDict.Add(AchievementType.Undead, TrophieType.Undead);
			mTrophieDict.Add(AchievementType.Flash, TrophieType.Flash);
			mTrophieDict.Add(AchievementType.GodLike, TrophieType.GodLike);
		}
		
		public void SignIn()
		{
			// The sign-in result callback does nothing, so nothing here records whether sign-in
			// succeeded.
			MonoSingleton<GameJolt.UI.Manager>.Instance.ShowSignIn
			(
				(bool signedIn) => 
				{
				}
			);
		}
		
		public void SubmitScore(int score)
		{
			if (MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser != null)
			{
				// Scores are in tenths: 123 is sent as the value 123 with the display text "12.3
				// meters".
				float scoreParse = score/10f;
				string scoreText = scoreParse.ToString("0.0") + " meters";
				
				Scores.Add
				(
				    score,scoreText, TableID,string.Empty,
				    null
				);
			}
		}
		
		public void GiveAchievement(AchievementType achievementType)
		{
			if (MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser != null)
			{
				TrophieType trophieType;
				if (mTrophieDict.TryGetValue(achievementType, out trophieType))
					Trophies.Unlock ((int)trophieType,null);
			}
		}
		
		public void ShowHiscore()
		{
			MonoSingleton<GameJolt.UI.Manager>.Instance.ShowLeaderboards();
		}
		
		public void ShowAchievements()
		{
			if (MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser != null)
				MonoSingleton<GameJolt.UI.Manager>.Instance.ShowTrophies();
			else
				MonoSingleton<GameJolt.UI.Manager>.Instance.ShowSignIn();
		}
		
		public void UpdateAchievements()
		{
			if (MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser != null)
				Trophies.Get ( null );
		}
		
		private Score[] mScores;
		public void CacheTopPlayersInGame()
		{
			// Requests scores from TableID with a count of 50. mScores is replaced only when the
			// callback runs, so until then it holds the previous result or null.
			Scores.Get (
				(Score[] scores) => 
				{
					mScores = scores;
				},TableID,50,false);
		}
		
		public void ShowTopPlayersInGame()
		{
			if (mScores != null)
			{
				for (int i = 0; i < mScores.Length; i++)
				{
					var gameObj = new UnityEngine.GameObject("ScoreObj" + i);
					var textMesh = gameObj.AddComponent<UnityEngine.TextMesh>();
					textMesh.text = mScores[i].PlayerName;
					textMesh.alignment = UnityEngine.TextAlignment.Left;
			        textMesh.fontStyle = UnityEngine.FontStyle.Bold;
					textMesh.anchor = UnityEngine.TextAnchor.MiddleRight;
					textMesh.characterSize = 0.1f;
					textMesh.fontSize = 16;
					// Each score becomes a bold, right-anchored name label at x 2.43 and y equal
					// to minus its distance, so 123 (12.3 meters) sits at y -12.3. Every call
					// creates a new set of objects.
					gameObj.transform.position = new UnityEngine.Vector3(2.43f, -mScores[i].Value/10f, 0f);
				}
			}
		}
	}
}
