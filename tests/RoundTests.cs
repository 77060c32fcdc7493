/*
 * Plays seed-driven rounds through the Play helpers and checks how the game behaves: the title and
 * pause buttons, tower generation and growth, obstacle wake and sleep, keyboard and touch control,
 * scoring, death and restart, and the camera. Every test works on the static Scene state that
 * Play.Start sets up, so the tests run one at a time. Holes rebuilds each floor's gaps from the
 * Floor_ colliders, and Obstacles reads the generator's private obstacle list. Several expected
 * values hold only for seed 3's tower.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
    /// <summary>
    /// Hole positions and widths are counted in this unit.
    /// </summary>
    private const float Tile = Scene.TileWidth;

    /// <summary>Each floor line's y, top down, with its holes as (first tile, width in tiles): the
    /// gaps between its segments and the tower's edges.</summary>
    private static SortedDictionary<float, List<(int at, int width)>> Holes()
    {
        // The comparer is reversed, so keys run from the top floor (y 0) downward and Keys.Last()
        // is the deepest floor.
        var result = new SortedDictionary<float, List<(int, int)>>(Comparer<float>.Create((a, b) => b.CompareTo(a)));
        // The tower's left edge is the origin for hole positions.
        float left = Scene.Tower.StartPos.position.x;
        // Y is rounded to two decimals so that segments of one line whose y differs only by float
        // noise share a key.
        foreach (var line in UnityEngine.Object.FindObjectsOfType<BoxCollider2D>().Where(b => b.name.StartsWith("Floor_"))
                     .GroupBy(b => (float)Math.Round(b.transform.position.y, 2)))
        {
            result[line.Key] = new List<(int, int)>();
            float at = left;
            // The null appended after the sorted segments stands for the tower's right edge, so a
            // gap after the last segment is also counted.
            foreach (var s in line.OrderBy(b => b.transform.position.x).Append(null))
            {
                // A segment's left edge is taken as its x minus half its width, which assumes the
                // collider is centred on its transform.
                float from = s == null ? left + Scene.FloorSize : s.transform.position.x - s.size.x / 2;
                // Gaps narrower than 0.01 are ignored. For example, with at on the left edge and
                // the next segment starting four tiles to the right, this records (0, 4).
                if (from - at > 0.01f) result[line.Key].Add(((int)Math.Round((at - left) / Tile), (int)Math.Round((from - at) / Tile)));
                // The cursor moves to the segment's right edge.
                if (s != null) at = from + s.size.x;
            }
        }
        return result;
    }

    /// <summary>
    /// The private field is read by reflection, so the list holds entries for destroyed obstacles
    /// as well; callers that need live ones must filter them out.
    /// </summary>
    private static List<GameObject> Obstacles() =>
        (List<GameObject>)typeof(TowerGen).GetField("mCreatedObstacles", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Scene.Tower);

    [Fact]
    public void AKeyOnTheTitleScreenStartsTheRound()
    {
        var host = Play.Start();
        // The title status already shows the stored high score.
        Assert.Contains("HiScoreText: HIGH SCORE/", host.Status());
        // A mouse press must not start the round.
        Input.PressMouse(0); // a mouse button is no key
        host.Frames(1);
        Assert.True(Scene.Gui.TitleMenuButtons.activeSelf);
        Assert.False(Scene.Agent.gameObject.activeSelf);

        // Return starts the round and switches the panels to InGame.
        var status = host.Do("key Return");

        Assert.False(Scene.Gui.TitleMenuButtons.activeSelf);
        Assert.True(Scene.Gui.ScoreText.gameObject.activeSelf);
        Assert.True(Scene.Agent.gameObject.activeSelf);
        Assert.True(Scene.Blade.gameObject.activeSelf);
        Assert.Contains("panels: InGame", status);
    }

    [Fact]
    public void TheButtonsPauseMuteGoFullScreenAndQuit()
    {
        var host = Play.Start();
        host.Do("key Return");
        // OnPlayPressed pauses the game: over a five-second wait Time.time stays put, and the
        // credits and the play sprite are shown.
        host.Do("click OnPlayPressed");
        float paused = Time.time;
        Assert.Contains("paused", host.Do("wait 5"));
        Assert.Equal(paused, Time.time);
        Assert.True(Scene.Gui.CreditsObject.activeSelf);
        Assert.Equal(Scene.Gui.PlaySprite, Scene.Gui.PlayButton.image.sprite);
        host.Do("click OnPlayPressed");
        Assert.True(Time.time > paused);
        Assert.False(Scene.Gui.CreditsObject.activeSelf);

        // Mute sets the listener volume to 0, and a second press restores 1.
        Assert.Contains("muted", host.Do("click OnMutePressed"));
        Assert.Equal(0, AudioListener.volume);
        host.Do("click OnMutePressed");
        Assert.Equal(1, AudioListener.volume);
        bool full = Screen.fullScreen;
        host.Do("click ToggleFullScreen");
        Assert.NotEqual(full, Screen.fullScreen);

        // Escape opens the quit window, and ContinueGame closes it.
        host.Do("key Escape");
        Assert.True(Scene.Gui.QuitGameWindow.activeSelf);
        host.Do("click ContinueGame");
        Assert.False(Scene.Gui.QuitGameWindow.activeSelf);
        var agent = Scene.Agent;
        // Restarting reloads the scene at once, so Scene.Agent is a new object.
        host.Do("click RestartButton"); // at once
        Assert.NotSame(agent, Scene.Agent);
        Assert.True(Scene.Gui.TitleMenuButtons.activeSelf);
        host.Do("click QuitGame");
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void TheTowerHasOneHolePerFloorNarrowingAsItGrows()
    {
        var host = Play.Start(3);
        var holes = Holes();
        // Seed 3 first builds 10 floors, 1.02 apart.
        Assert.Equal(10, holes.Count);
        Assert.Equal(new[] { 0f, -1.02f, -2.04f }, holes.Keys.Take(3));
        Assert.All(holes.Values, h => Assert.Single(h));
        // The top floor has a four-tile hole and the other nine floors have ten-tile holes.
        Assert.Equal(new[] { 4 }.Concat(Enumerable.Repeat(10, 9)), holes.Values.Select(h => h[0].width));
        // Two side walls for each floor.
        Assert.Equal(20, UnityEngine.Object.FindObjectsOfType<BoxCollider2D>().Count(b => b.name == "SideWall(Clone)"));
        // One obstacle for each floor.
        Assert.Equal(10, Obstacles().Count);

        // Each time the runner comes within TowerGrowSize of the bottom, a batch as many floors as the
        // new, one tile narrower, hole.
        while (Holes().Count < 100)
        {
            // Placing the runner three units above the deepest floor brings it near the bottom,
            // which grows the tower; this repeats until there are 100 floors.
            Play.Place(0, Holes().Keys.Last() + 3);
            host.Frames(1);
        }
        var all = Holes().Values.Select(h => Assert.Single(h)).ToList();
        var sizes = all.Select(h => h.width).ToList();
        // Skip(1) drops the top floor's four-tile hole; after that the widths only narrow, ten
        // down to four.
        Assert.Equal(new[] { 10, 9, 8, 7, 6, 5, 4 }, sizes.Skip(1).Distinct());
        // Each batch has as many floors as its hole is wide: nine floors with width 9 and eight
        // with width 8.
        Assert.Equal(9, sizes.Count(s => s == 9));
        Assert.Equal(8, sizes.Count(s => s == 8));
        Assert.Equal(sizes.Count, Obstacles().Count);

        Assert.Contains(all, h => h.at == 0); // the hole may sit at either edge
        // A hole ending at tile 38 touches the right edge, since the right edge is FloorSize from
        // the left.
        Assert.Contains(all, h => h.at + h.width == 38);

        // The background changes every 25 floors and stays on the last one.
        var backs = UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.name.StartsWith("FloorBack_"))
            .OrderByDescending(r => r.transform.position.y).Select(r => r.name).ToList();
        // Index i over 25 plus 1, capped at 3: floors 0 to 24 use FloorBack_1 and floors 25 to 49
        // use FloorBack_2. For i = 60, 60/25+1 = 3, and every floor from 50 down uses FloorBack_3.
        Assert.Equal(backs.Select((_, i) => "FloorBack_" + Math.Min(3, i / 25 + 1) + "(Clone)"), backs);
    }

    [Fact]
    public void ObstaclesWakeWithin5UnitsBelowTheRunnerAndSleepOnceMoreThan20Above()
    {
        var host = Play.Start(3);
        foreach (var box in Obstacles())
        {
            // A positive dist means the box lies below the runner.
            float dist = Scene.Agent.transform.position.y - box.transform.position.y;
            Assert.Equal(dist > 0 && dist < 5, box.activeSelf);
        }
        while (Holes().Count < 40)
        {
            Play.Place(0, Holes().Keys.Last() + 3);
            host.Frames(1);
        }
        // The runner is placed deep in a grown tower to check both bounds at once.
        Play.Place(0, -30.3f);
        host.Frames(1);
        // Where(b => b) skips destroyed entries through Unity's object truth test.
        foreach (var box in Obstacles().Where(b => b))
        {
            float dist = -30.3f - box.transform.position.y;
            // Boxes more than 20 units above must be asleep, and boxes within 5 below must be
            // awake; boxes in between are not checked.
            if (dist < -20) Assert.False(box.activeSelf);
            else if (dist > 0 && dist < 5) Assert.True(box.activeSelf);
        }
    }

    [Fact]
    public void TheKeyboardMovesAndJumpsTheRunner()
    {
        var host = Play.Round();
        Assert.True(Scene.Agent.IsGrounded);

        int steps = Play.Count("RunSfx");
        // Fifty frames to the right from x -0.4 should end near x 1.5.
        host.Do("right 50");
        Assert.InRange(Scene.Agent.transform.position.x, 1.4f, 1.6f);
        Assert.True(Scene.Agent.FacingRight);
        Assert.Equal(4, Play.Count("RunSfx") - steps); // at most one step sound every 0.3 s
        host.Do("left 5");
        Assert.False(Scene.Agent.FacingRight);
        // Facing left mirrors the sprite through a negative x scale.
        Assert.True(Scene.Agent.transform.localScale.x < 0);

        host.Do("jump");
        host.Frames(1);
        // The jump gives an upward velocity over 2.5 on the next frame.
        Assert.True(Scene.Agent.GetComponent<Rigidbody2D>().velocity.y > 2.5f);
        int jumps = Play.Count("JumpSfx");
        host.Do("jump"); // in the air: no second impulse
        host.Frames(1);
        Assert.Equal(jumps, Play.Count("JumpSfx"));
        host.Frames(15);
        Assert.InRange(Scene.Agent.transform.position.y, 0.6f, 0.8f);

        Play.Place(-1.6f, 2.5f); // above y 1.0: no sideways control
        host.Do("right 15");
        // X is unchanged to three decimals.
        Assert.Equal(-1.6f, Scene.Agent.transform.position.x, 3);
    }

    [Fact]
    public void TheOnScreenButtonsMoveAndJumpTheRunner()
    {
        var host = Play.Round();

        host.Do("touch right 25");
        Assert.InRange(Scene.Agent.transform.position.x, 0.5f, 0.6f);
        float x = Scene.Agent.transform.position.x;

        // Both held: right wins and left is released.
        Scene.Gui.LeftButtonPointer.Pressed = true;
        Scene.Gui.RightButtonPointer.Pressed = true;
        // One touch keeps the pointer presses alive for these frames; once touchCount is zero
        // again, the next frame releases them.
        Input.touchCount = 1;
        host.Frames(5);
        Input.touchCount = 0;
        Assert.False(Scene.Gui.LeftButtonPointer.Pressed);
        Assert.True(Scene.Agent.transform.position.x > x);

        // No touch left: both released.
        host.Frames(1);
        Assert.False(Scene.Gui.RightButtonPointer.Pressed);

        host.Do("touch left 10");
        Assert.False(Scene.Agent.FacingRight);
        host.Frames(3);
        host.Do("touch jump");
        host.Frames(1);
        Assert.True(Scene.Agent.GetComponent<Rigidbody2D>().velocity.y > 2.5f);
    }

    [Fact]
    public void TheRunnerFallsThroughTheHoleAndLandsOnTheNextFloor()
    {
        var host = Play.Start(3);
        var floor = UnityEngine.Object.FindObjectsOfType<BoxCollider2D>().Where(b => b.name.StartsWith("Floor_") && Math.Abs(b.transform.position.y) < 0.01f)
            .OrderBy(b => b.transform.position.x).First();
        // The first segment's right edge plus two tiles is the centre of seed 3's four-tile top
        // hole.
        float holeCenter = floor.transform.position.x + floor.size.x / 2 + 2 * Tile;
        host.Do("key Return");
        Play.Place(holeCenter, 0.3f);
        host.Frames(150);
        // This converts the runner's height into floors fallen. Floors are 1.02 apart, and a
        // resting runner sits Tile/2 + 0.15 above a floor line, so landing on the floor at -1.02
        // gives exactly 1.
        float floors = (Scene.Agent.transform.position.y - Tile / 2 - 0.15f) / -1.02f;
        Assert.True(floors >= 1);
        // A whole number means the runner rests on a floor rather than mid-fall.
        Assert.Equal(Math.Round(floors), floors, 3);
        Assert.True(Scene.Agent.IsGrounded);
    }

    [Fact]
    public void TheScoreIsTheDepthBelowHalfAUnitWithAGrowingFont()
    {
        var host = Play.Start(3);
        host.Do("key Return");
        // A depth of 0.4 is under half a unit, so no score is shown yet.
        Play.Place(0, -0.4f);
        host.Frames(1);
        Assert.Equal("", Scene.Gui.ScoreText.text);

        Play.Place(0, -12.34f);
        host.Frames(1);
        // Depth is shown with one decimal: 12.34 gives 12.3.
        Assert.Equal("SCORE\n12.3", Scene.Gui.ScoreText.text);
        Assert.Equal(22, Scene.Gui.ScoreText.fontSize);

        Play.Place(0, -45.2f);
        host.Frames(1);
        Assert.Equal(28, Scene.Gui.ScoreText.fontSize);
        Play.Place(0, -300.1f);
        host.Frames(1);
        Assert.Equal(72, Scene.Gui.ScoreText.fontSize);
    }

    [Fact]
    public void LeavingTheTowerKillsOnceEndsTheRoundAndRestartsIt()
    {
        // A stored 5 makes the later 7.2 a new high score.
        SettingsMan.SaveHiScore(5);
        var host = Play.Start(3);
        Assert.Contains("HiScoreText: HIGH SCORE/5.0", host.Status());
        host.Do("key Return");
        Play.Place(0, -7.2f);
        host.Frames(2);
        int deaths = Play.Count("DieSfx");

        // At x 2.6 the runner is outside the tower and dies at depth 7.2.
        Play.Place(2.6f, -7.2f);
        host.Frames(1);
        var agent = Scene.Agent;
        Assert.True(agent.IsDead);
        Assert.Equal(true, agent.GetComponent<Animator>().Get("Die"));
        Assert.Equal("HIGH SCORE\n7.2", Scene.Gui.HiScoreText.text);
        Assert.Equal(7.2f, PlayerPrefs.GetFloat("HiScore"), 2);
        Assert.True(Scene.Gui.CreditsObject.activeSelf);
        Assert.True(Scene.Gui.TapToRestartButton.activeSelf);

        // Dead, the score stops and the runner does not die again.
        Play.Place(2.6f, -9.5f);
        // After more frames lower down, the score and the death sound count stay unchanged.
        host.Frames(50);
        Assert.Equal("SCORE\n7.2", Scene.Gui.ScoreText.text);
        Assert.Equal(deaths + 1, Play.Count("DieSfx"));

        // 4 s after death, the scene restarts to the title screen with the high score.
        host.Frames(140);
        // After 140 more frames the old runner remains; the restart comes within the next 20.
        Assert.Same(agent, Scene.Agent);
        host.Frames(20);
        Assert.NotSame(agent, Scene.Agent);
        Assert.True(Scene.Gui.TitleMenuButtons.activeSelf);
        Assert.Contains("HiScoreText: HIGH SCORE/7.2", host.Status());

        // Dying at 3.3 is below 7.2, so the stored high score stays.
        host.Do("key Return"); // a lower score keeps it
        Play.Place(2.6f, -3.3f);
        host.Frames(1);
        Assert.True(Scene.Agent.IsDead);
        Assert.Equal("HIGH SCORE\n7.2", Scene.Gui.HiScoreText.text);
        Assert.Equal(7.2f, PlayerPrefs.GetFloat("HiScore"), 2);
    }

    [Fact]
    public void TheCameraFollowsTheRunnersHeightAndShakes()
    {
        var host = Play.Start(3);
        host.Do("key Return");
        var camera = Scene.MainCamera.transform;
        Play.Place(-1.6f, -5.2f);
        host.Frames(100);
        // The camera settles 0.5 below the runner, at x 0 and z -10.
        Assert.Equal(Scene.Agent.transform.position.y - 0.5f, camera.position.y, 2);
        Assert.Equal(0, camera.position.x, 3);
        Assert.Equal(-10, camera.position.z, 3);

        // A shake moves the camera sideways on the next frame, and within 100 frames it returns to
        // x 0.
        Scene.MainCamera.Shake();
        var before = camera.position;
        host.Frames(1);
        Assert.NotEqual(before.x, camera.position.x);
        host.Frames(100);
        Assert.Equal(0, camera.position.x, 2);
        Assert.Equal(Scene.Agent.transform.position.y - 0.5f, camera.position.y, 1);
    }
}
