using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    // IBannerClient is the client interface for Google mobile banner ads.
    internal interface IBannerClient
    {
        // This callback is called when an ad request has successfully loaded.
        event EventHandler<EventArgs> OnAdLoaded;
        // This callback is called when an ad request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        // This callback is called when an ad is opened.
        event EventHandler<EventArgs> OnAdOpening;
        // This callback is called when the ad is closed.
        event EventHandler<EventArgs> OnAdClosed;
        // This callback is called when the user is about to return to the application after clicking on an ad.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Create a banner view.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Load an ad.
        void LoadAd(AdRequest request);

        // Show the banner view.
        void ShowBannerView();

        // Hide the banner view.
        void HideBannerView();

        // Destroy the banner view.
        void DestroyBannerView();
    }
}
