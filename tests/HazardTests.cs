/*
 * Checks the blade that descends on the runner, the boxes, the crystals and the weather by driving
 * a round frame by frame and reading positions, colours, sounds and GUI state. Spawn makes a live
 * copy of an obstacle prefab at a chosen place and vertical speed, so collision checks can set the
 * impact speed. Play.Count is read before and after a step, so each check measures only the sounds
 * that step added. Rates work out at 50 frames a second; for example, 10 frames at GioSpeed 0.5
 * move the blade 0.1.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HazardTests
{
    /// <summary>A woken copy of obstacle prefab i (0 box, 1 explosive box, 2 crystal).</summary>
    private static GameObject Spawn(int i, float x, float y, float vy = 0)
    {
        // The velocity is set after activation, so the copy starts moving at exactly vy.
        var go = Object.Instantiate(Scene.Tower.Obstacles[i], new Vector3(x, y), Quaternion.identity);
        go.SetActive(true);
        go.GetComponent<Rigidbody2D>().velocity = new Vector2(0, vy);
        return go;
    }

    [Fact]
    public void TheBladeFadesInMovesDownSlowsNearTheRunnerAndKills()
    {
        var host = Play.Round();
        // Subtracting 0.2 s adds it to the measured wait, so the fade must begin 2.8 to 2.9 s
        // after Play.Round returns.
        float started = Time.time - 0.2f;
        var blade = Scene.Blade;
        var sprite = blade.GetComponent<SpriteRenderer>();
        var box = blade.GetComponent<BoxCollider2D>();
        Play.Until(host, () => sprite.color.a > 0);
        Assert.InRange(Time.time - started, 3f, 3.1f);
        // The collider stays off during the fade-in, and the collider and the blade's sound come
        // on later together.
        Assert.False(box.enabled);
        host.Frames(25);
        Assert.Equal(0.5f, sprite.color.a, 1); // up by FadeInSpeed a second
        Play.Until(host, () => box.enabled);
        Assert.True(blade.GetComponent<AudioSource>().enabled);

        float y = blade.transform.position.y;
        host.Frames(10);
        Assert.Equal(y - 0.1f, blade.transform.position.y, 3); // GioSpeed 0.5
        // The volume rises as the blade closes in: 2.4 minus the gap, clamped to 0 to 0.6. For
        // example, a gap of 2.0 gives 0.4, and any gap of 1.8 or less gives 0.6.
        float gap = blade.transform.position.y - Scene.Agent.transform.position.y;
        Assert.Equal(Mathf.Clamp(2.4f - gap, 0, 0.6f), blade.GetComponent<AudioSource>().volume, 2);

        // 1.5 above the runner is within 1.7, so the blade moves at 0.5 - 0.35 = 0.15 a second:
        // 0.03 over 10 frames, at full volume.
        blade.transform.position = Scene.Agent.transform.position + new Vector3(0, 1.5f);
        host.Frames(2);
        y = blade.transform.position.y;
        host.Frames(10);
        Assert.Equal(y - 0.03f, blade.transform.position.y, 3); // 0.35 slower within 1.7
        Assert.Equal(0.6f, blade.GetComponent<AudioSource>().volume, 2);

        // The status line shows the blade's distance to the runner, here between 1 and 2.
        Assert.Contains("GiotinDistanceText: 1.", host.Status());
        Play.Until(host, () => Scene.Agent.IsDead);
        // The runner's death brings up the credits.
        Assert.True(Scene.Gui.CreditsObject.activeSelf);
        blade.transform.position = Scene.Agent.transform.position - new Vector3(0, 1);
        host.Frames(1);
        Assert.False(Scene.Gui.SpikeWarning.activeSelf); // no warning once the blade is below
    }

    [Fact]
    public void TheBladeDestroysBoxesNearTheRunnerOnly()
    {
        var host = Play.Round();
        // The near box and the explosive box are beside the runner; the far box is 5.1 lower and
        // must be left alone.
        var near = Spawn(0, 1.8f, 0);
        var explosive = Spawn(1, 0.9f, 0);
        var far = Spawn(0, 1.8f, -5.1f);
        host.Frames(5);
        int explosions = Play.Count("ExplosionSfx");
        foreach (var box in new[] { near, explosive, far })
        {
            // Each box in turn gets the blade 0.17 above it with its collider on for one frame,
            // then the blade is moved away before the next box.
            Scene.Blade.transform.position = box.transform.position + new Vector3(0, 0.17f);
            Scene.Blade.GetComponent<BoxCollider2D>().enabled = true;
            host.Frames(1);
            Scene.Blade.transform.position = new Vector3(0, 30);
            host.Frames(1);
        }
        // The near box is hidden and inert at once while its dust plays, and the explosive box
        // explodes exactly once. Both are gone 100 frames later, and the far box is untouched.
        Assert.False(near.GetComponent<Renderer>().enabled);
        Assert.False(near.GetComponent<Collider2D>().enabled);
        Assert.True(near.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(explosions + 1, Play.Count("ExplosionSfx"));
        Assert.True(far.GetComponent<Renderer>().enabled);
        host.Frames(100);
        Assert.False(near);
        Assert.False(explosive);
        Assert.True(far);
    }

    [Fact]
    public void ThreeCrystalsFreezeTheBladeWithACountdown()
    {
        var host = Play.Round();
        Play.Until(host, () => Scene.Blade.GetComponent<BoxCollider2D>().enabled);
        var gui = Scene.Gui;
        // Moving right 20 takes the runner into this crystal at x 0.2, which marks it Picked,
        // disables its collider and later destroys it.
        var crystal = Spawn(2, 0.2f, 0);
        host.Frames(5);
        host.Do("right 20");
        Assert.Equal(true, crystal.GetComponent<Animator>().Get("Picked"));
        Assert.False(crystal.GetComponent<Collider2D>().enabled);
        // One crystal fills a third of the bar.
        Assert.Equal(1 / 3f, gui.DiamondBar.fillAmount, 3);
        host.Frames(50);
        Assert.False(crystal);

        // Two more picks make three. The bar empties, FreezeSfx plays and the bar tween starts.
        // ticks is read before the third pick, so the five countdown ticks are counted from the
        // freeze.
        Scene.Game.InformCrystalPicked();
        int ticks = Play.Count("FreezeTimerSfx");
        Scene.Game.InformCrystalPicked();
        Assert.Equal(0, gui.DiamondBar.fillAmount);
        Assert.Equal("FreezeSfx", AudioSource.Played.Last());
        Assert.True(gui.BarAnim.enabled);
        host.Frames(1); // the blade stops from its next Update on
        float y = Scene.Blade.transform.position.y;
        var counts = new System.Collections.Generic.List<string>();
        // Records each new countdown text while the text is enabled, capped at 300 frames (6 s).
        // At i == 80, 1.6 s has passed, so the bar tween has already finished.
        for (int i = 0; i < 300 && gui.FreezeTimeText.enabled; i++)
        {
            if (counts.LastOrDefault() != gui.FreezeTimeText.text) counts.Add(gui.FreezeTimeText.text);
            host.Frames(1);
            if (i == 80)
            {
                Assert.False(gui.BarAnim.enabled); // 1.5 s, then back to its start colour
                Assert.Equal(gui.BarAnim.StartColor.g, gui.DiamondBar.color.g);
            }
        }
        Assert.Equal(new[] { "5", "4", "3", "2", "1" }, counts);
        Assert.Equal(5, Play.Count("FreezeTimerSfx") - ticks);
        // The blade did not move for the whole countdown, and it moves down again 10 frames later.
        Assert.Equal(y, Scene.Blade.transform.position.y, 2);
        host.Frames(10);
        Assert.True(Scene.Blade.transform.position.y < y);

        // 200 frames is 4 s into a first freeze. After the second freeze, 240 frames (4.8 s) pass
        // with no movement, well past where the first freeze would have ended at 5 s.
        Scene.Blade.Freeze();
        host.Frames(200);
        Scene.Blade.Freeze(); // a new freeze restarts the freeze time
        y = Scene.Blade.transform.position.y;
        host.Frames(240);
        Assert.Equal(y, Scene.Blade.transform.position.y, 3);
    }

    [Fact]
    public void ACrystalCountsOnceAndNotForTheDead()
    {
        var host = Play.Round();
        var crystal = Spawn(2, 0.2f, 0);
        host.Frames(5);
        // A hand-built collision whose gameObject is the runner, set by reflection and passed
        // straight to the private OnCollisionEnter2D as a touch.
        var hit = new Collision2D();
        typeof(Collision2D).GetProperty("gameObject").SetValue(hit, Scene.Agent.gameObject);
        var enter = typeof(Crystal).GetMethod("OnCollisionEnter2D", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        enter.Invoke(crystal.GetComponent<Crystal>(), new object[] { hit });
        // A second touch on the same crystal adds nothing, and a touch while the runner is dead
        // adds nothing either.
        enter.Invoke(crystal.GetComponent<Crystal>(), new object[] { hit });
        Assert.Equal(1 / 3f, Scene.Gui.DiamondBar.fillAmount, 3);

        var other = Spawn(2, 1.8f, 0);
        Scene.Agent.IsDead = true;
        enter.Invoke(other.GetComponent<Crystal>(), new object[] { hit });
        Assert.Equal(1 / 3f, Scene.Gui.DiamondBar.fillAmount, 3);
    }

    [Fact]
    public void BoxesSoundAbove8AndExplosiveOnesExplodeAbove10()
    {
        var host = Play.Round();
        int sounds = Play.Count("BoxSfx"), explosions = Play.Count("ExplosionSfx");
        // Hitting the floor at sqrMagnitude 9: the plain box sounds and shows its particles, the explosive one only sounds.
        var plain = Spawn(0, 1.6f, 0, -2.804f);
        // Both boxes start at -2.804, which brings them to the floor at about sqrMagnitude 9: over
        // the sound limit of 8, under the explosion limit of 10.
        var loud = Spawn(1, 2.1f, 0, -2.804f);
        host.Frames(1);
        Assert.Equal(sounds + 2, Play.Count("BoxSfx"));
        // The plain box's pitch varies, but it stays within 0.5 to 2.5.
        Assert.InRange(plain.GetComponent<AudioSource>().pitch, 0.5f, 2.5f);
        Assert.True(plain.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(loud.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(explosions, Play.Count("ExplosionSfx"));

        // Below sqrMagnitude 8 nothing; 4 units or more from the runner nothing.
        Spawn(0, 0.6f, 0, -2.5f);
        // The first of these boxes stays under 8 at -2.5. The explosive box at -4 is fast enough
        // to explode but lies 5.1 below the runner, so it does nothing.
        Spawn(1, 1.8f, -5.1f, -4);
        host.Frames(1);
        Assert.Equal(sounds + 2, Play.Count("BoxSfx"));
        Assert.Equal(explosions, Play.Count("ExplosionSfx"));

        // Above 10 it explodes: hidden and inert at once, bodies within 1.2 pushed, the camera shaken.
        var bomb = Spawn(1, 1.2f, 0, -3.5f);
        // The camera position before the blast, to detect the shake one frame after it.
        var camera = Scene.MainCamera.transform.position;
        host.Frames(1);
        Assert.Equal(explosions + 1, Play.Count("ExplosionSfx"));
        Assert.False(bomb.GetComponent<Renderer>().enabled);
        Assert.False(bomb.GetComponent<Collider2D>().enabled);
        Assert.True(bomb.GetComponent<Rigidbody2D>().isKinematic);
        Assert.True(bomb.transform.GetChild(0).gameObject.activeSelf);
        // plain and loud lie 0.4 and 0.9 from the bomb, within its 1.2 reach, so both are pushed
        // to x speed 6.5.
        Assert.Equal(6.5f, plain.GetComponent<Rigidbody2D>().velocity.x, 1);
        Assert.Equal(6.5f, loud.GetComponent<Rigidbody2D>().velocity.x, 1);
        Assert.Equal(0, Scene.Agent.GetComponent<Rigidbody2D>().velocity.x); // 1.6 away: not pushed
        host.Frames(1);
        Assert.NotEqual(camera.x, Scene.MainCamera.transform.position.x);
        // The bomb still exists 100 frames after it exploded and is gone two frames later, about 2
        // s in all.
        host.Frames(98);
        Assert.True(bomb);
        host.Frames(2);
        Assert.False(bomb);
    }

    [Fact]
    public void TheWeatherFollowsTheDescentUntilLightning()
    {
        var host = Play.Round();
        var weather = Scene.Weather;
        var sky = weather.GetComponent<Camera>();
        var start = new Color(0.4f, 0.6f, 0.9f);
        // At depth 10.3 the clouds sit at 0.2 × 10.6. The sky's blue is the start blue scaled by 1
        // - 2.12 / 28, where 2.12 is that same cloud offset.
        Play.Place(-0.4f, -10.3f);
        host.Frames(1);
        Assert.Equal(0.2f * 10.6f, weather.Clouds.localPosition.y, 2);
        Assert.Equal(start.b * (1 - 2.12f / 28), sky.backgroundColor.b, 2);
        Assert.False(weather.Lightning.activeSelf);

        // Lightning starts between depth 49.6 and 50.3, and once it is on the clouds stop
        // following the descent.
        Play.Place(-0.4f, -49.6f);
        host.Frames(1);
        Assert.False(weather.Lightning.activeSelf);
        Play.Place(-0.4f, -50.3f);
        host.Frames(1);
        Assert.True(weather.Lightning.activeSelf);
        var clouds = weather.Clouds.localPosition.y;
        Play.Place(-0.4f, -80f);
        host.Frames(1);
        Assert.Equal(clouds, weather.Clouds.localPosition.y);
    }
}
