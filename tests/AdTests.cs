using System.Linq;
using System.Reflection;
using ChartboostSDK;
using MelteDex;
using Xunit;

public class AdTests
{
    /// <summary>AdManager's counters and ads as at the program's start, and no Chartboost ad cached.</summary>
    private static void Reset()
    {
        foreach (var f in typeof(AdManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            f.SetValue(null, f.FieldType.IsValueType ? System.Activator.CreateInstance(f.FieldType) : null);
        Chartboost.showInterstitial(CBLocation.Default);
    }

    /// <summary>What one call shows: B an AdMob banner, AI an AdMob interstitial, CB a Chartboost one.</summary>
    private static string Shown(System.Action call)
    {
        var output = Play.Output(call);
        return output.Contains("Chartboost: interstitial shown") ? "CB" : output.Contains("AdMob: interstitial unexpected_platform shown") ? "AI"
            : output.Contains("banner unexpected_platform shown at Bottom (test devices SIMULATOR, TEST_DEVICE_ID)") ? "B" : output;
    }

    [Fact]
    public void AdsRotateWithTheirFallbacks()
    {
        Reset();
        Assert.Equal(new[] { "B", "B", "B" }, Enumerable.Range(0, 3).Select(_ => Shown(AdManager.ShowAd)));
        Assert.Contains("AdMob: banner destroyed", Play.Output(AdManager.ShowAd)); // the old banner goes
        // Nothing loaded or cached: every slot falls back to a banner.
        Assert.All(Enumerable.Range(0, 8).Select(_ => Shown(AdManager.ShowAd)), s => Assert.Equal("B", s));
        // With an ad requested before each: 2 AdMob interstitials, 2 banners, 2 Chartboost, 3 banners.
        Assert.Equal(new[] { "AI", "AI", "B", "B", "CB", "CB", "B", "B", "B" },
            Enumerable.Range(0, 9).Select(_ => Shown(() => { AdManager.Request(); AdManager.ShowAd(); })));
        // No Chartboost ad cached: its slot shows the AdMob interstitial.
        Enumerable.Range(0, 4).ToList().ForEach(_ => AdManager.ShowAd());
        AdManager.Request();
        Chartboost.showInterstitial(CBLocation.Default);
        Assert.Equal("AI", Shown(AdManager.ShowAd));
    }

    [Fact]
    public void RequestLoadsOnlyWhatIsMissingAndHidesTheBanner()
    {
        Reset();
        AdManager.Request();
        Assert.True(Chartboost.hasInterstitial(CBLocation.Default));
        Assert.Equal("", Play.Output(AdManager.Request)); // nothing new: the interstitial was not shown
        Assert.Equal("AI", Shown(AdManager.ShowAdmobInterstitial));
        AdManager.ShowAd();
        var output = Play.Output(AdManager.Request);
        Assert.Contains("AdMob: interstitial destroyed", output);
        Assert.Contains("AdMob: banner hidden", output);
        Assert.Equal("AI", Shown(AdManager.ShowAdmobInterstitial));

        output = Play.Output(AdManager.DestroyAll);
        Assert.Contains("AdMob: interstitial destroyed", output);
        Assert.Contains("AdMob: banner destroyed", output);
    }
}
