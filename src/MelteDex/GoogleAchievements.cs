/*
 * Achievement backend that uses Unity's Social API with IDs from GoogleplayConstants. Every report
 * and UI call first needs an authenticated local user; when there is none, the UI calls start
 * sign-in instead. Sign-in results are stored through SettingsMan, and a flag stops a second
 * sign-in from starting while one is pending. Top players are drawn from mLeaderBoardList, while
 * CacheTopPlayersInGame and UpdateAchievements do nothing.
 */
using System.Collections.Generic;

using UnityEngine.SocialPlatforms;
using GooglePlayGames;

namespace MelteDex
{
	public class GoogleAchievements : IAchievement
	{
		private bool mAuthenticating = false;
		private bool mActivated = false;
		private List<ScoreNameData> mLeaderBoardList = new List<ScoreNameData>();
		
		public GoogleAchievements()
		{
		}
		public void SignIn()
		{
			// Returns early if the user is already signed in or a sign-in is pending, so repeated
			// calls start at most one Authenticate at a time.
			if (UnityEngine.Social.localUser.authenticated || mAuthenticating)
			{
				return;
			}
			mAuthenticating = true;
			UnityEngine.Social.localUser.Authenticate(
				(success) =>
				{
					// The flag is cleared before the result is saved, so a failed attempt lets a
					// later SignIn call try again.
					mAuthenticating = false;
					if (success)
					{
						SettingsMan.SaveGoogleSignIn(true);
					}
					else
					{
						SettingsMan.SaveGoogleSignIn(false);
					}
				});
		}
		public void GiveAchievement(AchievementType achievementType)
		{
			if (!UnityEngine.Social.localUser.authenticated)
			{
				return;
			}
			// Progress 100 reports each achievement as fully completed. GodLike maps to the
			// god_speed ID, and unknown types fall through to the default and are ignored.
			switch (achievementType)
			{
			case AchievementType.FirstBlood:
				UnityEngine.Social.ReportProgress(GoogleplayConstants.achievement_first_blood,100,null);
				break;
			case AchievementType.TryAgain:
				UnityEngine.Social.ReportProgress(GoogleplayConstants.achievement_try_again,100,null);
				break;
			case AchievementType.SlowHand:
				UnityEngine.Social.ReportProgress(GoogleplayConstants.achievement_slow_hand,100,null);
				break;
			case AchievementType.Average:
				UnityEngine.Social.ReportProgress(GoogleplayConstants.achievement_average,100,null);
				break;
			case AchievementType.Stubborn:
				UnityEngine.Social.ReportProgress(GoogleplayConstants.achievement_stubborn,100,null);
				break;
			case AchievementType.Talented:
				UnityEngine.Social.ReportProgress(GoogleplayConstants.achievement_talented,100,null);
				break;
			case AchievementType.ToughWarrior:
				UnityEngine.Social.ReportProgress(GoogleplayConstants.achievement_tough_warrior,100,null);
				break;
			case AchievementType.Master:
				UnityEngine.Social.ReportProgress(GoogleplayConstants.achievement_master,100,null);
				break;
			case AchievementType.Undead:
				UnityEngine.Social.ReportProgress(GoogleplayConstants.achievement_undead,100,null);
				break;
			case AchievementType.Flash:
				UnityEngine.Social.ReportProgress(GoogleplayConstants.achievement_flash,100,null);
				break;
			case AchievementType.GodLike:
				UnityEngine.Social.ReportProgress(GoogleplayConstants.achievement_god_speed,100,null);
				break;
			default:
				break;
			}
		}
		public void ShowAchievements()
		{
			if (UnityEngine.Social.localUser.authenticated)
			{
				UnityEngine.Social.ShowAchievementsUI();
			}
			else
			{
				// Attempts to sign in
				SignIn();
			}
		}
		public void ShowHiscore()
		{
			if (UnityEngine.Social.localUser.authenticated)
			{
				UnityEngine.Social.ShowLeaderboardUI();
			}
			else
			{
				SignIn();
			}
		}
		public void CacheTopPlayersInGame()
		{
		}
		
		public void ShowTopPlayersInGame()
		{
			// Names are right-anchored at x 2.43 with y at minus the score in tenths, so a score
			// of 250 lands at y -25. Every call creates a new set of objects.
			for (int i = 0; i < mLeaderBoardList.Count; i++)
			{
				var gameObj = new UnityEngine.GameObject("ScoreObj" + i);
				var textMesh = gameObj.AddComponent<UnityEngine.TextMesh>();
				textMesh.text = mLeaderBoardList[i].Name;
				textMesh.alignment = UnityEngine.TextAlignment.Left;
		        textMesh.fontStyle = UnityEngine.FontStyle.Bold;
				textMesh.anchor = UnityEngine.TextAnchor.MiddleRight;
				textMesh.characterSize = 0.1f;
				textMesh.fontSize = 16;
				gameObj.transform.position = new UnityEngine.Vector3(2.43f, -mLeaderBoardList[i].Score/10f, 0f);
			}
		}
		public void SubmitScore(int score)
		{
			if (UnityEngine.Social.localUser.authenticated)
			{
				// The raw integer in tenths goes to the leaderboard unchanged, so 123 is reported
				// as 123.
				UnityEngine.Social.ReportScore(score, GoogleplayConstants.leaderboard_leaderboard_of_best_runners, null);
			}
		}
		public void UpdateAchievements()
		{
		}
	}
}
