// Stand-in for the Game Jolt API (GameJolt.API, .Core, .Objects, GameJolt.UI): the sign-in,
// score-table and trophy service, kept in memory for the process. Sign-in names the local user by
// the system user name; each call prints one line.
using System;
using System.Collections.Generic;
using System.Linq;
using GameJolt.API.Core;
using GameJolt.API.Objects;

namespace GameJolt.API.Core
{
    /// <summary>Made on first use.</summary>
    public class MonoSingleton<T> where T : new()
    {
        private static T sInstance;
        public static T Instance => sInstance == null ? (sInstance = new T()) : sInstance;
    }
}

namespace GameJolt.API.Objects
{
    public class User
    {
        public string Name { get; set; }
    }

    public class Score
    {
        public int Value { get; set; }
        public string Text { get; set; }
        public string PlayerName { get; set; }
    }

    public class Trophy { }
}

namespace GameJolt.API
{
    public class Manager
    {
        /// <summary>Null until sign-in.</summary>
        public User CurrentUser { get; set; }
    }

    public static class Scores
    {
        internal static readonly Dictionary<int, List<Score>> Tables = new Dictionary<int, List<Score>>();

        /// <summary>Stores the signed-in user's entry in the table.</summary>
        public static void Add(int value, string text, int tableID, string extraData, Action<bool> callback)
        {
            var user = MonoSingleton<Manager>.Instance.CurrentUser;
            if (user != null)
            {
                if (!Tables.ContainsKey(tableID)) Tables[tableID] = new List<Score>();
                Tables[tableID].Add(new Score { Value = value, Text = text, PlayerName = user.Name });
                UnityEngine.Debug.Log("Game Jolt: score " + value + " (" + text + ") added to table " + tableID);
            }
            // The callback runs before Add returns, whereas the real service answers later, after
            // its web request completes.
            callback?.Invoke(user != null);
        }

        /// <summary>The table's entries, highest value first, at most limit.</summary>
        public static void Get(Action<Score[]> callback, int tableID, int limit, bool userOnly)
        {
            var user = MonoSingleton<Manager>.Instance.CurrentUser;
            var entries = Tables.TryGetValue(tableID, out var list) ? list : new List<Score>();
            callback?.Invoke(entries.Where(s => !userOnly || user != null && s.PlayerName == user.Name)
                .OrderByDescending(s => s.Value).Take(limit).ToArray());
        }
    }

    public static class Trophies
    {
        internal static readonly List<int> Unlocked = new List<int>();

        public static void Unlock(int id, Action<bool> callback)
        {
            bool signedIn = MonoSingleton<Manager>.Instance.CurrentUser != null;
            if (signedIn)
            {
                if (!Unlocked.Contains(id)) Unlocked.Add(id);
                UnityEngine.Debug.Log("Game Jolt: trophy " + id + " unlocked");
            }
            callback?.Invoke(signedIn);
        }

        /// <summary>
        /// Gives one blank Trophy per unlocked id. It carries none of the id, title or unlocked
        /// state that the service's trophy objects hold.
        /// </summary>
        public static void Get(Action<Trophy[]> callback) =>
            callback?.Invoke(Unlocked.Select(id => new Trophy()).ToArray());
    }
}

namespace GameJolt.UI
{
    public class Manager
    {
        public void ShowSignIn() => ShowSignIn(null);

        /// <summary>Signs in the local user and calls back true.</summary>
        public void ShowSignIn(Action<bool> callback)
        {
            MonoSingleton<API.Manager>.Instance.CurrentUser = new User { Name = Environment.UserName };
            UnityEngine.Debug.Log("Game Jolt: signed in as " + Environment.UserName);
            callback?.Invoke(true);
        }

        public void ShowLeaderboards()
        {
            foreach (var table in API.Scores.Tables)
                UnityEngine.Debug.Log("Game Jolt table " + table.Key + ": " +
                    string.Join(", ", table.Value.OrderByDescending(s => s.Value).Select(s => s.PlayerName + " " + s.Text)));
            if (API.Scores.Tables.Count == 0) UnityEngine.Debug.Log("Game Jolt: no scores yet");
        }

        public void ShowTrophies() =>
            UnityEngine.Debug.Log("Game Jolt trophies unlocked: " + string.Join(", ", API.Trophies.Unlocked));
    }
}
