/*
 * Static ad scheduler that picks an AdMob banner, an AdMob interstitial or a Chartboost
 * interstitial on each ShowAd call, using counters that last for the whole process. Request
 * prepares the next round: it loads a new AdMob interstitial when none exists or the last one was
 * shown, hides any banner, and caches a Chartboost interstitial. When nothing is loaded, a
 * Chartboost show falls back to the AdMob interstitial, which in turn falls back to a banner.
 */
using UnityEngine;

namespace MelteDex
{
	public class AdManager
	{
		private static GoogleMobileAds.Api.InterstitialAd mAdmobInterstitial = null;
		private static GoogleMobileAds.Api.BannerView mAdmobBannerView;
		private static int mShowCount = 0;
		private static int mInterCount = 0;
		private static bool mAdmobShown = false;
		private static bool mChartBoostShown = false;

		/// <summary>
		/// The first three calls show banners. After that, mInterCount cycles through nine calls:
		/// 0–1 AdMob interstitial, 2–3 banner, 4–5 Chartboost, 6–7 banner, and 8 banner. At 8 it is
		/// set to -1, so the increment below brings it back to 0.
		/// </summary>
		public static void ShowAd()
		{
			if (mShowCount < 3)
			{
				ShowAdmobBanner();
			}
			else
			{
				if (mInterCount < 2)
				{
					ShowAdmobInterstitial();
				}
				else if (mInterCount < 4)
				{
					ShowAdmobBanner();
				}
				else if (mInterCount < 6)
				{
					ShowChartboostInterstitial();
				}
				else if (mInterCount < 8)
				{
					ShowAdmobBanner();
				}
				else
				{
					ShowAdmobBanner();
					mInterCount = -1;
				}
				mInterCount++;
			}
			
			mShowCount++;
		}
		
		public static void Request()
		{
			// mAdmobShown marks that the loaded interstitial has been used, so a new one is loaded
			// only then or on first use.
			if (mAdmobInterstitial == null || mAdmobShown)
			{
				RequestAdmobInterstitial();
				mAdmobShown = false;
			}
			if (mAdmobBannerView != null)
			{
				mAdmobBannerView.Hide();
			}
			
			RequestChartBoostInterstitial();
		}
		
		public static void DestroyAll()
		{
			if (mAdmobInterstitial != null)
			{
				mAdmobInterstitial.Destroy();
			}
			if (mAdmobBannerView != null)
			{
				mAdmobBannerView.Destroy();
			}
		}
		
		public static void ShowAdmobInterstitial()
		{
			if (mAdmobInterstitial != null && mAdmobInterstitial.IsLoaded())
			{
				mAdmobInterstitial.Show();
				mAdmobShown = true;
			}
			else
			{
				ShowAdmobBanner();
			}
		}
		
		private static void RequestAdmobInterstitial()
		{
			string adUnitId = "unexpected_platform";
			
			if (mAdmobInterstitial != null)
			{
				mAdmobInterstitial.Destroy();
			}
			
			mAdmobInterstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);
			GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder()
				.AddTestDevice("SIMULATOR")
				.AddTestDevice("TEST_DEVICE_ID")  // My test device.
				.Build();
			mAdmobInterstitial.LoadAd(request);
		}
		
		private static void ShowAdmobBanner()
		{
			string adUnitId = "unexpected_platform";
			
			// Each banner show destroys the previous banner view before creating and loading a new
			// one at the bottom.
			if (mAdmobBannerView != null)
			{
				mAdmobBannerView.Destroy();
			}
			
			mAdmobBannerView = 
				new GoogleMobileAds.Api.BannerView(adUnitId, GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Bottom);
			
			GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder()
				.AddTestDevice("SIMULATOR")
				.AddTestDevice("TEST_DEVICE_ID")  // My test device.
				.Build();
			mAdmobBannerView.LoadAd(request);
		}
		
		private static void RequestChartBoostInterstitial()
		{
			if (!ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default))
			{
				ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
			}
		}
		
		private static void ShowChartboostInterstitial()
		{
			if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default))
			{
				ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
			}
			else
			{
				ShowAdmobInterstitial();
			}
		}
	}
}
