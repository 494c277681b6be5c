using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Platform loader: LoadAd starts a request, and the outcome arrives through the two events.
    /// </summary>
    public interface IAdLoaderClient
    {
        // Loads an ad.
        void LoadAd(AdRequest request);

        // The callback for a failed ad request.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

				// The callback for being notified of a custom native template ad.
				event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
    }
}
