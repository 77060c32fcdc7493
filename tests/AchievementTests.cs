/*
 * Checks the sign-in, trophy and leaderboard behaviour of the achievement code by running calls
 * and matching the log text they write. Play.Output captures what a call writes, Trophies pulls
 * the unlocked trophy ids out of that text, and Ids turns expected trophy types into the same ints
 * so the two can be compared as arrays. Each test starts the game with Play.Start. It then signs
 * in or out through the shared Game Jolt manager singleton, whose CurrentUser is the sign-in state
 * the tests read back.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using GameJolt.API;
using GameJolt.API.Core;
using MelteDex;
using UnityEngine;
using Xunit;
using static MelteDex.GameJoltAchievements;

public class AchievementTests
{
    /// <summary>
    /// The Game Jolt score table read back after a round; the score-report log line names the same
    /// id.
    /// </summary>
    private const int Table = 138280;

    /// <summary>
    /// Clearing CurrentUser on the shared singleton is how these tests reach the signed-out state,
    /// and SignedIn reads the same field back.
    /// </summary>
    private static void SignOut() => MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser = null;
    private static bool SignedIn => MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser != null;

    /// <summary>A manager of its own, so the death count starts at zero.</summary>
    private static AchievementManager NewManager() => (AchievementManager)Activator.CreateInstance(typeof(AchievementManager), true);

    /// <summary>
    /// Returns the logged trophy ids in order. For example, output "trophy 5 unlocked ... trophy 7
    /// unlocked" gives {5, 7}, and output with no such line gives an empty array.
    /// </summary>
    private static int[] Trophies(Action report) =>
        Regex.Matches(Play.Output(report), @"trophy (\d+) unlocked").Select(m => int.Parse(m.Groups[1].Value)).ToArray();

    /// <summary>
    /// Casts each enum value to int so that expected trophies compare with what Trophies parses.
    /// </summary>
    private static int[] Ids(params TrophieType[] types) => types.Select(t => (int)t).ToArray();

    [Fact]
    public void TheButtonsSignIn()
    {
        var host = Play.Start();
        SignOut();
        host.Do("click SignIn");
        Assert.True(SignedIn);

        SignOut();
        // Signed out, the first ShowAchievements click signs in instead of listing trophies, so
        // the list only appears on the second click.
        Assert.DoesNotContain("trophies unlocked", Play.Output(() => host.Do("click ShowAchievements")));
        Assert.True(SignedIn);
        Assert.Contains("Game Jolt trophies unlocked", Play.Output(() => host.Do("click ShowAchievements")));
        Assert.Contains("Game Jolt", Play.Output(() => host.Do("click ShowHiscore")));

        SignOut();
        // With the toggle off, the first click signs in, and the second click turns the saved
        // Google sign-in setting off.
        Scene.Gui.GooglePlayToggle.isOn = false;
        host.Do("click ToggleGooglePlay");
        Assert.True(SignedIn);
        host.Do("click ToggleGooglePlay");
        Assert.False(SettingsMan.GetGoogleSignIn());

        host.Do("click CloseGooglePlayPanel");
        Assert.False(Scene.Gui.GooglePlayPanel.activeSelf);
    }

    [Fact]
    public void ARoundPlayedSignedInShowsOnTheNextRoundsLabels()
    {
        var host = Play.Start(3);
        host.Do("click SignIn");
        host.Do("key Return");
        // At depth 12.34 the runner is dead after one frame, and the score goes in as floored
        // tenths: 123, with the text "12.3 meters".
        Play.Place(2.6f, -12.34f);
        host.Frames(1);
        Assert.True(Scene.Agent.IsDead);
        Scores.Get(scores => Assert.Contains(scores, s => s.Value == 123 && s.Text == "12.3 meters"), Table, 50, false);

        Play.Until(host, () => Scene.Gui.TitleMenuButtons.activeSelf);
        host.Do("key Return");
        // The next round marks the last score with a label at y -12.3, the depth in tenths, and x
        // 2.43. The label carries Environment.UserName and a name starting with ScoreObj.
        var label = UnityEngine.Object.FindObjectsOfType<TextMesh>().Single(t => t.transform.position.y == -12.3f);
        Assert.Equal(Environment.UserName, label.text);
        Assert.Equal(2.43f, label.transform.position.x);
        Assert.StartsWith("ScoreObj", label.name);
    }

    [Fact]
    public void ScoresGoInAsFlooredTenthsAndUnlockEveryTierReached()
    {
        Play.Start();
        MonoSingleton<GameJolt.UI.Manager>.Instance.ShowSignIn();
        var manager = NewManager();
        // 12.34 floors to 123 tenths. 49.99 reaches no tier and 50 reaches only SlowHand. 199.9
        // lists SlowHand again with three more tiers, so a tier that is already unlocked is
        // reported again on every score that reaches it.
        Assert.Contains("score 123 (12.3 meters) added to table 138280", Play.Output(() => manager.ReportScore(12.34f)));
        Assert.Empty(Trophies(() => manager.ReportScore(49.99f)));
        Assert.Equal(Ids(TrophieType.SlowHand), Trophies(() => manager.ReportScore(50)));
        Assert.Equal(Ids(TrophieType.SlowHand, TrophieType.Average,
            TrophieType.Talented, TrophieType.Master), Trophies(() => manager.ReportScore(199.9f)));
        // 300 reaches all six score tiers, and a second report of 300 still includes GodLike.
        Assert.Equal(6, Trophies(() => manager.ReportScore(300)).Length);
        Assert.Contains((int)TrophieType.GodLike, Trophies(() => manager.ReportScore(300)));
    }

    [Fact]
    public void DeathsUnlockEveryTierReached()
    {
        Play.Start();
        MonoSingleton<GameJolt.UI.Manager>.Instance.ShowSignIn();
        var manager = NewManager();
        // unlocked[i] holds what death number i + 1 unlocked. Death 1 gives FirstBlood, 10 adds
        // TryAgain, 20 and 50 reach three and four tiers, and 100 adds Undead. Deaths in between
        // repeat only the lower tiers, as death 9 and death 99 show.
        var unlocked = Enumerable.Range(1, 100).Select(_ => Trophies(manager.ReportDeath)).ToList();
        Assert.Equal(Ids(TrophieType.FirstBlood), unlocked[0]);
        Assert.Single(unlocked[8]);
        Assert.Equal(Ids(TrophieType.FirstBlood, TrophieType.TryAgain), unlocked[9]);
        Assert.Equal(3, unlocked[19].Length);
        Assert.Equal(4, unlocked[49].Length);
        Assert.Equal(4, unlocked[98].Length);
        Assert.Contains((int)TrophieType.Undead, unlocked[99]);
    }

    [Fact]
    public void NothingIsSentSignedOut()
    {
        Play.Start();
        SignOut();
        var manager = NewManager();
        // Without a Game Jolt user, a score, a death and an achievement update all write nothing.
        Assert.Equal("", Play.Output(() => { manager.ReportScore(400); manager.ReportDeath(); manager.UpdateAchievements(); }));
    }

    [Fact]
    public void GooglePlayGetsEachAchievementsIdAndTheLeaderboard()
    {
        var google = new GoogleAchievements();
        // Signed out: nothing is kept, and the views sign in first.
        google.GiveAchievement(AchievementType.FirstBlood);
        google.SubmitScore(123);
        Assert.Equal("", Play.Output(() => { Social.ShowAchievementsUI(); Social.ShowLeaderboardUI(); }));
        // Clearing the saved setting first shows that ShowHiscore both signs in and stores the
        // sign-in as on.
        SettingsMan.SaveGoogleSignIn(false);
        google.ShowHiscore();
        Assert.True(Social.localUser.authenticated);
        Assert.True(SettingsMan.GetGoogleSignIn());

        foreach (AchievementType type in Enum.GetValues(typeof(AchievementType))) google.GiveAchievement(type);
        google.SubmitScore(123);
        // Every achievement_ constant must show at progress 100, so each of these ids is reached
        // by some AchievementType.
        var ids = typeof(GoogleplayConstants).GetFields().Where(f => f.Name.StartsWith("achievement_")).Select(f => (string)f.GetValue(null));
        var shown = Play.Output(google.ShowAchievements);
        Assert.All(ids, id => Assert.Contains(id + ": 100", shown));
        Assert.Contains(GoogleplayConstants.leaderboard_leaderboard_of_best_runners + ": 123", Play.Output(google.ShowHiscore));
    }

    [Fact]
    public void KongregateGetsWholeUnitsOnlyWhenConnected()
    {
        var kongregate = new KongregateAchievements();
        // Not connected, nothing is sent. Connected, 129 tenths go in as the whole number 12.
        Assert.Equal("", Play.Output(() => kongregate.SubmitScore(129)));
        KongregateAPI.Instance.IsConnected = true;
        // The finally block turns IsConnected back off, because the KongregateAPI instance is
        // shared with later calls.
        try { Assert.Contains("stat Score = 12", Play.Output(() => kongregate.SubmitScore(129))); }
        finally { KongregateAPI.Instance.IsConnected = false; }
    }
}
