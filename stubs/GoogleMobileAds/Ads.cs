// Stand-in for GoogleMobileAds.Api (Google Mobile Ads): MobileAds, AdRequest(.Builder), RewardBasedVideoAd,
// InterstitialAd and event args. No network: an ad loads at once (OnAdLoaded); Show() raises opening, started,
// rewarded and closed in that order. No load fails here, so OnAdFailedToLoad and OnAdLeavingApplication never fire.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("[Ads] initialized " + appId);
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    /// <summary>Named by src's IAdLoaderClient; no custom native ad loads here.</summary>
    public class CustomNativeEventArgs : EventArgs { }

    public class Reward : EventArgs { }

    /// <summary>Shared load/show logic of the two ad kinds.</summary>
    public abstract class StandInAd
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        protected bool m_loaded;
        protected string m_adUnitId;

        protected void Load()
        {
            m_loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => m_loaded;

        public void Show()
        {
            if (!m_loaded) return;
            m_loaded = false;
            Debug.Log("[Ads] " + GetType().Name + " " + m_adUnitId + " shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Played();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void Played() { }

        protected void Clear()
        {
            OnAdLoaded = OnAdOpening = OnAdClosed = OnAdLeavingApplication = null;
            OnAdFailedToLoad = null;
            m_loaded = false;
        }
    }

    public class InterstitialAd : StandInAd
    {
        public InterstitialAd(string adUnitId) { m_adUnitId = adUnitId; }
        public void LoadAd(AdRequest request) => Load();
    }

    /// <summary>The one rewarded video, watched to the end (events cleared by EngineLoop.Reset).</summary>
    public class RewardBasedVideoAd : StandInAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        RewardBasedVideoAd()
        {
            EngineLoop.OnReset += () => { Clear(); OnAdStarted = null; OnAdRewarded = null; };
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            m_adUnitId = adUnitId;
            Load();
        }

        protected override void Played()
        {
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
        }
    }
}
