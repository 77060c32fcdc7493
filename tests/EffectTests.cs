/*
 * Checks timed effects by stepping the game frame by frame and comparing positions, rotations,
 * colours, intensity and active state with expected rates. Range samples a value once per frame
 * over a span and returns its extremes, which the mover and tween checks compare with their two
 * ends. Angle turns two rotations into the degrees between them. The frame counts work out at 50
 * frames a second; for example, 25 frames at 7 degrees a second give the asserted 3.5 degrees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelsaNia;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EffectTests
{
    /// <summary>The angle in degrees between two rotations.</summary>
    private static float Angle(Quaternion a, Quaternion b) => (float)(2 * Math.Acos(Math.Min(1, Math.Abs((a.Inverse * b).w))) * 180 / Math.PI);

    /// <summary>
    /// Steps one frame before each sample, so the first value is read after a frame has run, not at
    /// the starting state.
    /// </summary>
    private static (float min, float max) Range(Host host, int frames, Func<float> value)
    {
        var seen = new List<float>();
        for (int i = 0; i < frames; i++) { host.Frames(1); seen.Add(value()); }
        return (seen.Min(), seen.Max());
    }

    [Fact]
    public void ParticlesDeactivateOrDestroyOnceNoLongerAlive()
    {
        var host = Play.Start(3);
        // Copies of the box and explosive-box prefabs at y 30. Their first child holds the dust
        // and explosion effects, which the test switches on by hand.
        var box = UnityEngine.Object.Instantiate(Scene.Tower.Obstacles[0], new Vector3(0, 30), Quaternion.identity);
        var explosive = UnityEngine.Object.Instantiate(Scene.Tower.Obstacles[1], new Vector3(1, 30), Quaternion.identity);
        box.SetActive(true);
        explosive.SetActive(true);
        var dust = box.transform.GetChild(0).gameObject;
        var explosion = explosive.transform.GetChild(0).gameObject;
        dust.SetActive(true);
        explosion.SetActive(true);
        var systems = explosion.GetComponentsInChildren<ParticleSystem>();
        Assert.All(systems, ps => Assert.False(ps.enableEmission)); // off for one frame
        host.Frames(1);
        Assert.All(systems, ps => Assert.True(ps.enableEmission && ps.IsAlive(false)));

        // 45 frames is 0.9 s, under the 1 s life. The next 35 frames bring the total to 1.6 s,
        // past the 1.5 s check that finds the dust dead.
        host.Frames(45);
        Assert.True(dust.activeSelf);
        host.Frames(35); // 1 s alive, checked every 0.5 s
        Assert.False(dust.activeSelf);
        // Testing the object itself checks whether it still exists. The dust is only deactivated,
        // while the explosion is destroyed once its last child is gone.
        Assert.True(dust);
        Assert.Equal(1, explosion.transform.childCount); // the flash is gone, the smoke lasts 1.5 s
        host.Frames(30);
        Assert.False(explosion); // no children left
        Assert.True(explosive);
    }

    [Fact]
    public void RotatorsAndTheMoverKeepTheirRates()
    {
        var host = Play.Start();
        // Each of these three component types occurs once in the scene, so Single finds it.
        var moon = UnityEngine.Object.FindObjectsOfType<RotateObject>().Single().transform;
        var tornado = UnityEngine.Object.FindObjectsOfType<RotateTornado>().Single().transform;
        var bird = UnityEngine.Object.FindObjectsOfType<TranslateObject>().Single().transform;
        var explosive = UnityEngine.Object.Instantiate(Scene.Tower.Obstacles[1], new Vector3(0, 30), Quaternion.identity);
        explosive.SetActive(true);
        // The flash is the first child of the explosion; activating its parent starts the flash's
        // rotation.
        var flash = explosive.transform.GetChild(0).GetChild(0);
        flash.parent.gameObject.SetActive(true);
        var rotations = new[] { moon.rotation, tornado.rotation, flash.rotation };
        var pivot = new Vector3(0, 50, 0);
        var offset = tornado.position - pivot;
        host.Frames(25);
        Assert.Equal(3.5f, Angle(rotations[0], moon.rotation), 1);     // 7 degrees a second
        Assert.Equal(15f, Angle(rotations[1], tornado.rotation), 1);   // 30 degrees a second about its pivot
        // The tornado orbits (0, 50, 0), so its position must equal its starting offset turned 15
        // degrees about the up axis.
        Assert.Equal(0, Vector3.Distance(tornado.position, pivot + Quaternion.AngleAxis(15, Vector3.up) * offset), 2);
        Assert.Equal(45f, Angle(rotations[2], flash.rotation), 1);     // CFX_AutoRotate: (0, 0, 90) a second

        // 710 frames is 14.2 s. One sweep of 14 units at 2 units a second takes 7 s, so both ends
        // are reached whatever the starting point.
        var (min, max) = Range(host, 710, () => bird.position.x);     // 2 units a second between -7 and 7
        Assert.Equal(-7, min, 1);
        Assert.Equal(7, max, 1);
    }

    [Fact]
    public void TheLightningDimsFrom4To0()
    {
        var host = Play.Start();
        host.Do("key Return");
        // Placing the runner at depth 60 puts it past the depth where lightning starts, so the
        // light is on two frames later.
        Play.Place(0, -60);
        host.Frames(2);
        var light = Scene.Weather.Lightning.GetComponent<Light>();
        Assert.Equal(4, light.intensity, 1);
        // 750 frames is 15 s and halves the intensity, so it falls from 4 to 0 over about 30 s.
        // The next 760 frames bring the total to 30.2 s, which ends at exactly 0.
        host.Frames(750);
        Assert.Equal(2, light.intensity, 1);
        host.Frames(760);
        Assert.Equal(0, light.intensity);
    }

    [Fact]
    public void GuiTweensPingPongBetweenTheirEnds()
    {
        var host = Play.Start();
        var logo = UnityEngine.Object.FindObjectsOfType<GuiPosTween>().Single();
        // 450 frames, 9 s, is long enough to see the logo at both ends, anchored y 300 and 320.
        var (low, high) = Range(host, 450, () => logo.GuiObj.rectTransform.anchoredPosition.y);
        Assert.Equal(300, low, 1);
        Assert.Equal(320, high, 1);

        host.Do("key Return");
        // Once a round runs, the spike warning blinks its alpha between 0.3 and 1.
        var blink = Scene.Gui.SpikeWarning.GetComponent<GuiAlphaTween>();
        (low, high) = Range(host, 100, () => blink.GuiObj.color.a);
        Assert.Equal(0.3f, low, 1);
        Assert.Equal(1, high, 2);

        var bar = Scene.Gui.BarAnim;
        // The bar tween only runs when enabled; over 60 frames its red moves between the end
        // colour and the start colour.
        bar.enabled = true;
        (low, high) = Range(host, 60, () => bar.GuiObj.color.r);
        Assert.Equal(bar.EndColor.r, low, 2);
        Assert.Equal(bar.StartColor.r, high, 2);
    }

    [Fact]
    public void TheFirstSingletonOutlivesRestarts()
    {
        Play.Start();
        var first = UnityEngine.Object.FindObjectsOfType<SingletonObject>();
        // A second start leaves a single SingletonObject, and it is one kept from the first start.
        var host = Play.Start();
        var kept = Assert.Single(UnityEngine.Object.FindObjectsOfType<SingletonObject>());
        Assert.Contains(kept, first);
        // After DestroyPermanent and a scene reload, the new copy becomes the one that later
        // starts keep.
        kept.DestroyPermanent();
        SceneManager.LoadScene(0);
        host.Frames(1);
        var next = Assert.Single(UnityEngine.Object.FindObjectsOfType<SingletonObject>());
        Assert.NotSame(kept, next);
        Play.Start();
        Assert.Same(next, Assert.Single(UnityEngine.Object.FindObjectsOfType<SingletonObject>()));
    }

    [Fact]
    public void TheRunnersOverlayFollowsItWithItsDebugValues()
    {
        var host = Play.Start(3);
        host.Do("key Return");
        host.Do("right 5");
        var text = UnityEngine.Object.FindObjectsOfType<GUIText>().Single();
        var agent = Scene.Agent.transform;
        // The overlay shows the name, position and CurrentSpeed of the object it follows, and sits
        // 10 pixels right of that object's screen point.
        Assert.Equal("Name: Agent\nPos: " + agent.position + "\nCurrentSpeed: " + Scene.Agent.CurrentSpeed, text.text);
        var screen = Scene.MainCamera.GetComponent<Camera>().WorldToScreenPoint(agent.position);
        Assert.Equal(screen.x + 10, text.pixelOffset.x, 3);
        Assert.Equal(screen.y, text.pixelOffset.y, 3);

        // Disabling the DebugObject hides the overlay and enabling it shows it again; a restart
        // destroys the overlay.
        agent.GetComponent<DebugObject>().enabled = false;
        Assert.False(text.gameObject.activeSelf);
        agent.GetComponent<DebugObject>().enabled = true;
        Assert.True(text.gameObject.activeSelf);
        host.Do("click RestartButton");
        Assert.False(text);
    }
}
