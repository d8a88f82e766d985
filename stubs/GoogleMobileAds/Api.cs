// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): no ad network is reached. Every
// ad unit id is served: a load answers on a later frame, a shown ad writes one line to the log
// and plays out its events at once, and a rewarded video is always watched to its end. Not the SDK.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom,
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
    }

    /// <summary>The stand-in's own base of the three ad kinds: loading and the shared events.</summary>
    public abstract class Ad
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        protected bool loaded;

        public bool IsLoaded()
        {
            return loaded;
        }

        public void LoadAd(AdRequest request)
        {
            AdNetwork.Answer(() =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>Opens a loaded ad, which is used up by it; false when none is loaded.</summary>
        protected bool Open(string what)
        {
            if (!loaded)
            {
                return false;
            }
            loaded = false;
            Debug.Log("[ADS] " + what);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            return true;
        }

        protected void Closed()
        {
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BannerView : Ad
    {
        private readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.position = position;
        }

        /// <summary>True while a banner is on the screen.</summary>
        public static bool OnScreen { get; private set; }

        public void Show()
        {
            OnScreen = true;
            Debug.Log("[ADS] banner shown at " + position);
        }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId)
        {
        }

        public void Show()
        {
            if (Open("interstitial shown"))
            {
                Closed();
            }
        }
    }

    public class RewardBasedVideoAd : Ad
    {
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public void LoadAd(AdRequest request, string adUnitId)
        {
            LoadAd(request);
        }

        public void Show()
        {
            if (Open("rewarded video watched to its end"))
            {
                OnAdStarted?.Invoke(this, EventArgs.Empty);
                OnAdRewarded?.Invoke(this, new Reward());
                Closed();
            }
        }
    }

    /// <summary>The stand-in's network: answers each request on the frame after it was made.</summary>
    public class AdNetwork : MonoBehaviour
    {
        private static readonly List<(int frame, Action answer)> pending = new List<(int, Action)>();
        private static AdNetwork network;

        internal static void Answer(Action answer)
        {
            if (network == null)
            {
                network = new GameObject("[AdNetwork]").AddComponent<AdNetwork>();
            }
            pending.Add((Time.frameCount, answer));
        }

        private void Update()
        {
            foreach (var request in pending.Where(p => p.frame < Time.frameCount).ToList())
            {
                pending.Remove(request);
                request.answer();
            }
        }
    }
}
