// Stand-in for the Chartboost plug-in (ChartboostSDK): no network; caching succeeds at once, a
// cached interstitial is used up when shown, and showing prints one line.
using System.Collections.Generic;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        private readonly string mName;
        private CBLocation(string name) { mName = name; }
        public override string ToString() => mName;
    }

    public static class Chartboost
    {
        private static readonly HashSet<CBLocation> sCached = new HashSet<CBLocation>();

        public static bool hasInterstitial(CBLocation location) => sCached.Contains(location);
        public static void cacheInterstitial(CBLocation location) => sCached.Add(location);

        public static void showInterstitial(CBLocation location)
        {
            if (sCached.Remove(location)) UnityEngine.Debug.Log("Chartboost: interstitial shown at " + location);
        }
    }
}
