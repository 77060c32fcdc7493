// Stand-in for the AdMob plug-in (GoogleMobileAds.Api): no network; a load succeeds at once,
// showing, hiding and destroying print one line each, and what is loaded is tracked.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public IReadOnlyList<string> TestDevices { get; private set; }

        public class Builder
        {
            private readonly List<string> mTestDevices = new List<string>();
            public Builder AddTestDevice(string deviceId) { mTestDevices.Add(deviceId); return this; }
            public AdRequest Build() => new AdRequest { TestDevices = mTestDevices.ToArray() };
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    /// <summary>A banner shows itself once its ad is loaded.</summary>
    public class BannerView
    {
        private readonly string mAdUnitId;
        private readonly AdPosition mPosition;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            mAdUnitId = adUnitId;
            mPosition = position;
        }

        public void LoadAd(AdRequest request) =>
            UnityEngine.Debug.Log("AdMob: banner " + mAdUnitId + " shown at " + mPosition + " (test devices " + string.Join(", ", request.TestDevices) + ")");
        public void Hide() => UnityEngine.Debug.Log("AdMob: banner hidden");
        public void Destroy() => UnityEngine.Debug.Log("AdMob: banner destroyed");
    }

    public class InterstitialAd
    {
        private readonly string mAdUnitId;
        private bool mLoaded;

        public InterstitialAd(string adUnitId) { mAdUnitId = adUnitId; }

        public void LoadAd(AdRequest request) => mLoaded = true;
        public bool IsLoaded() => mLoaded;

        /// <summary>A shown ad is used up.</summary>
        public void Show()
        {
            mLoaded = false;
            UnityEngine.Debug.Log("AdMob: interstitial " + mAdUnitId + " shown");
        }

        public void Destroy()
        {
            mLoaded = false;
            UnityEngine.Debug.Log("AdMob: interstitial destroyed");
        }
    }
}
