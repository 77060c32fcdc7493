using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
    [Fact]
    public void AKeyOnTheTitleScreenStartsTheRound()
    {
        var host = Play.Start();
        Assert.Contains("HiScoreText: HIGH SCORE/", host.Status());
        Assert.True(Scene.Gui.TitleMenuButtons.activeSelf);
        Assert.False(Scene.Agent.gameObject.activeSelf);

        var status = host.Do("key Return");

        Assert.False(Scene.Gui.TitleMenuButtons.activeSelf);
        Assert.True(Scene.Gui.InGame.activeSelf);
        Assert.True(Scene.Gui.ScoreText.gameObject.activeSelf);
        Assert.True(Scene.Agent.gameObject.activeSelf);
        Assert.True(Scene.Blade.gameObject.activeSelf);
        Assert.Contains("panels: InGame", status);
    }
}
