/*
 * Ad loader contract: LoadAd takes a request, and outcomes arrive through the failure event or the
 * custom native template event.
 */
using System;
using GoogleMobileAds.Api;
namespace GoogleMobileAds.Common
{
	internal interface IAdLoaderClient
	{
		event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		event EventHandler<CustomNativeEventArgs> onCustomNativeTemplateAdLoaded;
		void LoadAd(AdRequest request);
	}
}
