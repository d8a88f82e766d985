/*
 * Wraps the Google Mobile Ads SDK for banner, interstitial and rewarded video ads, and forwards
 * the SDK's events to BaseMediation's static callbacks through its Notify helpers. Initialize has
 * to run before anything else. It starts the SDK, and then for each ad format it creates the ad
 * object, subscribes the handlers and requests the first load. The Show methods use those objects
 * directly. In the rewarded flow, isRewardADFinished is cleared when the ad opens and set when the
 * reward is granted. That value is reported through NotifyRewardVideoResult when the ad closes.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

namespace Mediations
{
	/// <summary>
	/// AdMob에 Advertise Mediation
	/// </summary>
	public class AdMobMediation : BaseMediation
	{
		private readonly string ad_app_id = "YOUR_ADMOB_APP_ID";
		private readonly string adUnit_Interstitial = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		private readonly string adUnit_Reward = "YOUR_REWARD_AD_UNIT_ID";
		private readonly string adUnit_Banner = "YOUR_BANNER_AD_UNIT_ID";

		private InterstitialAd adInterstitial;
		private RewardBasedVideoAd adRewardVideo;
		private BannerView adBanner;

		/// <summary>
		/// Negated into TagForChildDirectedTreatment for interstitial and reward requests, so with
		/// the value true those requests are not tagged as child-directed. Nothing in this class
		/// assigns it after declaration.
		/// </summary>
		private bool IsOver13 = true;

		public override void Initialize()
		{
			// The SDK is initialized before any ad object below is created or loaded.
			MobileAds.Initialize(ad_app_id);

			InitializeBanner();
			RequestBanner();

			InitializeInterstitial();
			RequestInterstitialAD();

			InitializeRewardAD();
			RequestRewardVideo();

			// Loads complete asynchronously through the OnAdLoaded handlers, so IsInitialized
			// being true does not mean any ad has loaded yet.
			isInitialized = true;
		}

		#region Banner

		private void InitializeBanner()
		{
			// The banner is created with its unit and a bottom anchor here, but nothing loads
			// until RequestBanner runs.
			adBanner = new BannerView(adUnit_Banner, AdSize.Banner, AdPosition.Bottom);

			//delegate 설정
			adBanner.OnAdLoaded += OnBannerAdLoaded;
			adBanner.OnAdFailedToLoad += OnBannerAdFailedToLoad;
			adBanner.OnAdOpening += OnBannerAdOpening;
			adBanner.OnAdClosed += OnBannerAdClosed;
		}

		private void OnBannerAdLoaded(object sender, EventArgs args)
		{
			Debug.Log($"[AD] AdMob - OnBannerAdLoaded");
			NotifyBannerLoaded();
		}

		private void OnBannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
			Debug.LogFormat("[AD] AdMob - OnBannerAdFailedToLoad : {0}", args.Message);
			NotifyBannerFailedToLoad();
		}

		private void OnBannerAdOpening(object sender, EventArgs args)
		{
			Debug.Log($"[AD] AdMob - OnBannerAdOpening");
			NotifyBannerShown();
		}

		private void OnBannerAdClosed(object sender, EventArgs args)
		{
			Debug.Log($"[AD] AdMob - OnBannerAdClosed");
			NotifyBannerClosed();
		}

		/// <summary> 배너 광고를 로딩 요청 </summary>
		private void RequestBanner()
		{
			// Unlike the interstitial and reward requests, the banner request carries no
			// child-directed tag.
			var request = new AdRequest.Builder().Build();
			adBanner.LoadAd(request);
		}

		/// <summary> 배너 광고를 화면에 표시 </summary>
		public override void ShowBanner()
		{
			// Requires Initialize to have run first, because adBanner is only created there.
			adBanner.Show();
		}
		#endregion

		#region Interstitial

		private void InitializeInterstitial()
		{
			// Exposed through LoadInterstitialAfterPlay. The closed handler below only notifies,
			// so any reload after play is up to whoever reads that flag.
			loadInterstitialAfterPlay = true;

			adInterstitial = new InterstitialAd(adUnit_Interstitial);

			//delegate 설정
			adInterstitial.OnAdLoaded += OnInterstitialAdLoaded;
			adInterstitial.OnAdFailedToLoad += OnInterstitialOnAdFailedToLoad;
			adInterstitial.OnAdOpening += OnInterstitialAdOpening;
			adInterstitial.OnAdClosed += OnInterstitialAdClosed;
			adInterstitial.OnAdLeavingApplication += OnInterstitialAdLeavingApp;
		}

		/// <summary> 인터스티셜 광고를 로딩 요청 </summary>
		public override void RequestInterstitialAD()
		{
			// Returns quietly when called before InitializeInterstitial has created the ad.
			if (adInterstitial == null)
				return;

			var request = new AdRequest.Builder()
				.TagForChildDirectedTreatment(!IsOver13)
				.Build();

			adInterstitial.LoadAd(request);
		}

		/// <summary> 인터스티셜 광고를 화면에 표시 </summary>
		public override void ShowInterstitialAD()
		{
			Debug.Log($"[AD] Admob - ShowInterstitialAD");
			// Should be paired with IsInterstitialReady, which reports IsLoaded on the same
			// object.
			adInterstitial.Show();
		}

		/// <summary> 인터스티셜 광고가 재생 가능한 상태인지 확인 </summary>
		/// <returns></returns> 
		public override bool IsInterstitialReady()
		{
			if (adInterstitial == null)
				return false;

			return adInterstitial.IsLoaded();
		}

		private void OnInterstitialAdLoaded(object sender, EventArgs args)
		{
			Debug.Log($"[AD] AdMob - OnInterstitialAdLoaded");
			NotifyInterstitialLoaded();
		}

		private void OnInterstitialOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
			// Only logs the failure. BaseMediation declares no interstitial load-failure callback,
			// so subscribers hear nothing in this case.
			Debug.LogFormat($"[AD] AdMob - OnInterstitialOnAdFailedToLoad : " + args.Message);
		}

		private void OnInterstitialAdOpening(object sender, EventArgs args)
		{
			Debug.Log($"[AD] AdMob - OnInterstitialAdOpening");
			NotifyInterstitialShown();
		}

		private void OnInterstitialAdClosed(object sender, EventArgs args)
		{
			Debug.Log($"[AD] AdMob - OnInterstitialAdClosed");
			NotifyInterstitialClosed();
		}

		private void OnInterstitialAdLeavingApp(object sender, EventArgs args)
		{
			Debug.Log($"[AD] AdMob - OnInterstitialAdLeavingApp");
			// The user leaving the app from the ad is reported to subscribers as a click.
			NotifyInterstitialClicked();
		}

		#endregion

		#region RewardAD

		private void InitializeRewardAD()
		{
			// Exposed through LoadRewardAfterPlay. OnRewardAdClosed itself does not request a new
			// video.
			loadRewardAfterPlay = true;

			// Get singleton reward based video ad reference.
			this.adRewardVideo = RewardBasedVideoAd.Instance;

			//delegate 설정
			this.adRewardVideo.OnAdLoaded += OnRewardAdLoaded;
			this.adRewardVideo.OnAdFailedToLoad += OnRewardAdFailedToLoad;
			this.adRewardVideo.OnAdOpening += OnRewardAdOpening;
			this.adRewardVideo.OnAdStarted += OnRewardAdStarted;
			this.adRewardVideo.OnAdRewarded += OnRewardAdRewarded;
			this.adRewardVideo.OnAdClosed += OnRewardAdClosed;
			this.adRewardVideo.OnAdLeavingApplication += OnRewardAdLeavingApplication;
		}

		public override void RequestRewardVideo()
		{
			Debug.Log($"[AD] Admob - RequestRewardVideo");

			var request = new AdRequest.Builder()
				.TagForChildDirectedTreatment(!IsOver13)
				.Build();

			// The ad unit is passed with each load because the rewarded ad object is the shared
			// RewardBasedVideoAd.Instance, not one bound to a unit at construction.
			this.adRewardVideo.LoadAd(request, adUnit_Reward);
		}

		//종료 후 보상까지 받았는지 확인 여부
		private bool isRewardADFinished = false;

		public override void ShowRewardVideo()
		{
			// Requires Initialize to have run first, because adRewardVideo is assigned in
			// InitializeRewardAD.
			this.adRewardVideo.Show();
		}

		public override bool IsRewardVideoReady()
		{
			if (this.adRewardVideo == null)
				return false;

			return this.adRewardVideo.IsLoaded();
		}

		private void OnRewardAdLoaded(object sender, EventArgs args)
		{
			Debug.Log($"[AD] AdMob - OnRewardAdLoaded");
			NotifyRewardVideoLoaded();
		}

		private void OnRewardAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
			Debug.Log($"[AD] AdMob - OnRewardAdFailedToLoad : " + args.Message);
			NotifyRewardVideoFailedToLoad();
		}


		public void OnRewardAdOpening(object sender, EventArgs args)
		{
			Debug.Log($"[AD] AdMob - OnRewardAdOpening");
			// Cleared on every opening so that a reward granted for an earlier video does not
			// count for this one.
			isRewardADFinished = false;
			NotifyRewardVideoShown();
		}

		public void OnRewardAdStarted(object sender, EventArgs args)
		{
			Debug.Log($"[AD] AdMob - OnRewardAdStarted");
		}

		public void OnRewardAdClosed(object sender, EventArgs args)
		{
			Debug.Log($"[AD] AdMob - OnRewardAdClosed");
			// Closed is sent before the result. For example, a viewer who watches to the end gets
			// OnAdRewarded first, so the result is true; one who closes early gets false.
			NotifyRewardVideoClosed();
			Debug.Log($"[AD] AdMob - OnRewardVideoResult - " + isRewardADFinished);
			NotifyRewardVideoResult(isRewardADFinished);
		}

		public void OnRewardAdRewarded(object sender, Reward args)
		{
			Debug.Log($"[AD] AdMob - OnRewardAdRewarded");
			// Read by OnRewardAdClosed when the video is dismissed.
			isRewardADFinished = true;
			NotifyRewardVideoRewarded();
		}

		public void OnRewardAdLeavingApplication(object sender, EventArgs args)
		{
			Debug.Log($"[AD] AdMob - OnRewardAdLeavingApplication");
			// The user leaving the app from the rewarded ad is reported as a click.
			NotifyRewardVideoClicked();
		}

		#endregion
	}
}
