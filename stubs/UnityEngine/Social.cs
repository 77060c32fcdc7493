// Stand-in for the Google Play Games sign-in and leaderboard service, reached through
// UnityEngine.Social and UnityEngine.SocialPlatforms.ILocalUser: sign-in always succeeds, and
// achievement progress and scores are kept in memory per id and board.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("Google Play: signed in");
                callback?.Invoke(true);
            }
        }

        private static readonly Dictionary<string, double> sProgress = new Dictionary<string, double>();
        private static readonly Dictionary<string, List<long>> sScores = new Dictionary<string, List<long>>();

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            sProgress[achievementID] = progress;
            callback?.Invoke(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!sScores.ContainsKey(board)) sScores[board] = new List<long>();
            sScores[board].Add(score);
            callback?.Invoke(true);
        }

        public static void ShowAchievementsUI()
        {
            foreach (var p in sProgress) Debug.Log("Google Play achievement " + p.Key + ": " + p.Value);
        }

        public static void ShowLeaderboardUI()
        {
            foreach (var b in sScores) Debug.Log("Google Play leaderboard " + b.Key + ": " + string.Join(", ", b.Value));
        }
    }
}

namespace GooglePlayGames
{
    /// <summary>Stand-in for the Google Play Games plug-in's namespace, which GoogleAchievements imports.</summary>
    public class PlayGamesPlatform { }
}
