/*
 * Wraps the Google Mobile Ads SDK so the game can show a rewarded video or an interstitial ad and
 * learn whether the player earned the reward. Start initialises the SDK, subscribes this object's
 * handlers to both ad objects and loads one ad of each kind. ShowAds stores the caller's two
 * callbacks only when an ad of the requested type is already loaded. The reward and close events
 * then use those callbacks, and each close event starts loading a fresh ad of the same kind.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Holds the app and ad unit identifiers for one platform, filled in through the Unity inspector.
/// </summary>
[System.Serializable]
public class AdsConfig
{
    public string appId;
    public string rewardedId;
    public string interstitialId;
}

public class AdsManager : MonoBehaviour
{
    public delegate void VideoAdsRewardedDelegate();
    public delegate void VideoAdsDeclinedDelegate();

    /// <summary>
    /// Start copies only m_androidConfig into m_adsConfig.
    /// </summary>
    public AdsConfig m_androidConfig;
    public AdsConfig m_iosConfig;

    private AdsConfig m_adsConfig;

    /// <summary>
    /// Set by ShowAds and consumed by OnAdsRewarded and OnAdsClosed, so only the most recent
    /// ShowAds call's callbacks can fire.
    /// </summary>
    private VideoAdsRewardedDelegate m_videoAdsRewardedDelegate;
    private VideoAdsDeclinedDelegate m_videoAdsDeclinedDelegate;

    private InterstitialAd m_interstitalAd;


    private void Awake()
    {
        // Only the first instance registers itself, and later instances leave the GameStats
        // reference unchanged.
        if( !GameStats.m_adsManager )
        {
            GameStats.m_adsManager = this;
        }
    }

    void Start()
    {
        // m_adsConfig must be assigned here, before the load calls below, because RequestRewardAds
        // reads the rewarded ad unit id from it.
        m_adsConfig = m_androidConfig;
        MobileAds.Initialize( m_adsConfig.appId );

        RewardBasedVideoAd.Instance.OnAdLoaded += OnAdsLoaded;
        RewardBasedVideoAd.Instance.OnAdFailedToLoad += OnAdsFailedToLoad;
        RewardBasedVideoAd.Instance.OnAdOpening += OnAdsOpened;
        RewardBasedVideoAd.Instance.OnAdStarted += OnAdsStarted;
        RewardBasedVideoAd.Instance.OnAdClosed += OnAdsClosed;
        RewardBasedVideoAd.Instance.OnAdRewarded += OnAdsRewarded;
        RewardBasedVideoAd.Instance.OnAdLeavingApplication += OnAdsLeftApplication;

        m_interstitalAd = new InterstitialAd( m_adsConfig.interstitialId );

        m_interstitalAd.OnAdLoaded += OnAdsLoaded;
        m_interstitalAd.OnAdFailedToLoad += OnAdsFailedToLoad;
        m_interstitalAd.OnAdOpening += OnAdsOpened;
        m_interstitalAd.OnAdClosed += OnAdsClosed;
        m_interstitalAd.OnAdLeavingApplication += OnAdsLeftApplication;

        // A single default request is built and shared by both initial loads.
        AdRequest request = new AdRequest.Builder().Build();

        RequestRewardAds( request );
        RequestInterstitialAds( request );
    }

    void Update()
    {

    }

    /// <summary>
    /// A null request is replaced with a default one, which lets OnAdsClosed reload with no
    /// arguments.
    /// </summary>
    void RequestRewardAds( AdRequest request = null )
    {
        if( request == null )
        {
            request = new AdRequest.Builder().Build();
        }

        RewardBasedVideoAd.Instance.LoadAd( request , m_adsConfig.rewardedId );
    }

    void RequestInterstitialAds( AdRequest request = null )
    {
        if( request == null )
        {
            request = new AdRequest.Builder().Build();
        }

        m_interstitalAd.LoadAd( request );
    }


    public void OnAdsLoaded( object sender , EventArgs args )
    {
    }

    public void OnAdsFailedToLoad( object sender , AdFailedToLoadEventArgs args )
    {
    }

    public void OnAdsOpened( object sender , EventArgs args )
    {
    }

    public void OnAdsStarted( object sender , EventArgs args )
    {
        
    }

    public void OnAdsClosed( object sender , EventArgs args )
    {
        // On a rewarded-video close, the declined callback fires only if OnAdsRewarded has not
        // already cleared it. Then another video is requested, so IsAdsAvailable can turn true
        // again once it loads.
        if( sender == RewardBasedVideoAd.Instance )
        {
            if( m_videoAdsDeclinedDelegate != null )
            {
                m_videoAdsDeclinedDelegate();
            }

            RequestRewardAds();
        }
        else
        {
            RequestInterstitialAds();
        }
    }

    public void OnAdsRewarded( object sender , Reward args )
    {
        if( sender == RewardBasedVideoAd.Instance )
        {
            if( m_videoAdsRewardedDelegate != null )
            {
                m_videoAdsRewardedDelegate();
            }

            // Clearing the declined callback means the close event that follows a reward does not
            // also report a decline.
            m_videoAdsDeclinedDelegate = null;
        }
    }

    public void OnAdsLeftApplication( object sender , EventArgs args )
    {
    }

    /// <summary>
    /// Any value other than AdsType.Rewarded is answered by the interstitial ad.
    /// </summary>
    public bool IsAdsAvailable( AdsType adsType )
    {
        if( adsType == AdsType.Rewarded )
        {
            return RewardBasedVideoAd.Instance.IsLoaded();
        }
        else
        {
            return m_interstitalAd.IsLoaded();
        }
    }

    public void ShowAds( AdsType adsType , VideoAdsRewardedDelegate rewardedDelegate , VideoAdsDeclinedDelegate declinedDelegate )
    {
        // If no ad of that type is loaded, nothing is shown, the stored callbacks stay as they
        // were, and neither callback fires.
        if( IsAdsAvailable( adsType ) )
        {

            m_videoAdsRewardedDelegate = rewardedDelegate;
            m_videoAdsDeclinedDelegate = declinedDelegate;

            if( adsType == AdsType.Rewarded )
            {
                RewardBasedVideoAd.Instance.Show();
            }
            else
            {
                m_interstitalAd.Show();
            }
        }
    }
}
