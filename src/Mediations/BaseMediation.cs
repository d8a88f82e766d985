using System;
using UnityEngine;

namespace Mediations
{
	using OnEventBanner = Action;
	using OnEventInterstitial = Action;
	using OnEventRewardVideo = Action;
	using OnEventRewardVideoResult = Action<bool>;

	/// <summary>
	/// 광고 Mediation을 개별 플랫폼 별 구현하기 위한 베이스 구현부
	/// </summary>
	public class BaseMediation
	{
		/// <summary>
		/// Default base: shows and requests do nothing, ready checks return false, and unit IDs are
		/// empty. A subclass overrides only what its network supports and sets isInitialized
		/// itself.
		/// </summary>
		protected bool isInitialized = false;

		/// <summary>
		/// Both stay false unless a subclass sets them. Callers read them through
		/// LoadInterstitialAfterPlay and LoadRewardAfterPlay.
		/// </summary>
		protected bool loadInterstitialAfterPlay = false;
		protected bool loadRewardAfterPlay = false;


		/// <summary> 배너 광고 로딩 성공 콜백 </summary>
		public static OnEventBanner OnBannerLoaded;
		/// <summary> 배너 광고 로딩 실패 콜백 </summary>
		public static OnEventBanner OnBannerFailedToLoad;
		/// <summary> 배너 광고 보여짐 콜백 </summary>
		public static OnEventBanner OnBannerShown;
		/// <summary> 배너 광고 닫힘 콜백 </summary>
		public static OnEventBanner OnBannerClosed;


		/// <summary> 인터스티셜 광고 로딩 성공 콜백 </summary>
		public static OnEventInterstitial OnInterstitialLoaded;
		/// <summary> 인터스티셜 광고 보여짐 콜백 </summary>
		public static OnEventInterstitial OnInterstitialShown;
		/// <summary> 인터스티셜 광고 닫힘 콜백 </summary>
		public static OnEventInterstitial OnInterstitialClosed;
		/// <summary> 인터스티셜 광고 클릭됨 콜백 </summary>
		public static OnEventInterstitial OnInterstitialClicked;

		/// <summary> 보상형 비디오 광고 로딩 성공 콜백 </summary>
		public static OnEventRewardVideo OnRewardVideoLoaded;
		/// <summary> 보상형 비디오 광고 로딩 실패 콜백 </summary>
		public static OnEventRewardVideo OnRewardVideoFailedToLoad;
		/// <summary> 보상형 비디오 광고 보여짐 콜백 </summary>
		public static OnEventRewardVideo OnRewardVideoShown;
		/// <summary> 보상형 비디오 광고 플레이 실패 콜백 </summary>
		public static OnEventRewardVideo OnRewardVideoFailedToPlay;
		/// <summary> 보상형 비디오 광고 닫힘 콜백 </summary>
		public static OnEventRewardVideo OnRewardVideoClosed;
		/// <summary> 보상형 비디오 광고 완료 콜백 </summary>
		public static OnEventRewardVideo OnRewardVideoRewarded;
		/// <summary> 보상형 비디오 광고 클릭 콜백 </summary>
		public static OnEventRewardVideo OnRewardVideoClicked;
		/// <summary> 보상형 비디오 광고 보상 확인 콜백 </summary>
		public static OnEventRewardVideoResult OnRewardVideoResult;


		/// <summary> Meidation 초기화 성공 여부</summary>
		public bool IsInitialized
        {
			get { return isInitialized; }
		}


		/// <summary> Mediation 초기화 </summary>
		public virtual void Initialize()
		{
		}

		/// <summary> 인터스티셜 광고 재생 후 다시 로딩하는지 여부 </summary>
		public bool LoadInterstitialAfterPlay 
        { 
			get { return loadInterstitialAfterPlay; } 
		}

		/// <summary> 보상형 광고 재생 후 다시 로딩하는지 여부 </summary>
		public bool LoadRewardAfterPlay 
        { 
			get { return loadRewardAfterPlay; } 
		}


		/// <summary> 인터스티셜 광고 단위 ID 반환 </summary>
		public virtual string InterstitialADUnitID
        {
			get { return ""; }
        }

		/// <summary> 보상형 광고 단위 ID 반환 </summary>
		public virtual string RewardADUnitID
        {
			get { return ""; }
        }


		/// <summary> 유럽 연합 국가의 미성년자 사용자인지에 따라 COPPA 준수 여부를 설정 (AdMob Only) </summary>
		public virtual void SetOver13(bool isOver13)
		{
		}


		#region Banner

		/// <summary> 배너 광고를 화면에 표시 </summary>
		public virtual void ShowBanner()
		{
		}

		/// <summary> 배너 광고 로딩 성공 콜백을 중계/전달 </summary>
		protected void NotifyBannerLoaded()
		{
			// The callbacks are static, so every mediation instance shares them and they outlive a
			// swapped-out mediation. All event aliases are plain Action, so one handler fits
			// banner, interstitial and reward events. Each Notify checks for null, so firing with
			// no listener does nothing.
			if (OnBannerLoaded != null)
				OnBannerLoaded();
		}

		/// <summary> 배너 광고 로딩 실패 콜백을 중계/전달 </summary>
		protected void NotifyBannerFailedToLoad()
		{
			if (OnBannerFailedToLoad != null)
				OnBannerFailedToLoad();
		}

		/// <summary> 배너 광고 보여짐 콜백을 중계/전달 </summary>
		protected void NotifyBannerShown()
		{
			if (OnBannerShown != null)
				OnBannerShown();
		}

		/// <summary> 배너 광고 닫힘 콜백을 중계/전달 </summary>
		protected void NotifyBannerClosed()
		{
			if (OnBannerClosed != null)
				OnBannerClosed();
		}
		#endregion

		#region Interstitial

		/// <summary> 인터스티셜 광고를 로딩 요청 </summary>
		public virtual void RequestInterstitialAD()
		{
		}

		/// <summary> 인터스티셜 광고를 화면에 표시 </summary>
		public virtual void ShowInterstitialAD()
		{
		}

		/// <summary> 인터스티셜 광고가 재생 가능한 상태인지 확인 </summary>
		/// <returns></returns> 
		public virtual bool IsInterstitialReady()
		{
			// False by default, so a mediation without interstitial support never reports one as
			// showable.
			return false;
		}

		/// <summary> 인터스티셜 광고 로딩 성공 콜백을 중계/전달 </summary>
		protected void NotifyInterstitialLoaded()
		{
			if (OnInterstitialLoaded != null)
				OnInterstitialLoaded();
		}

		/// <summary> 인터스티셜 광고 보여짐 콜백을 중계/전달 </summary>
		protected void NotifyInterstitialShown()
		{
			if (OnInterstitialShown != null)
				OnInterstitialShown();
		}

		/// <summary> 인터스티셜 광고 닫힘 콜백을 중계/전달 </summary>
		protected void NotifyInterstitialClosed()
		{
			if (OnInterstitialClosed != null)
				OnInterstitialClosed();
		}

		/// <summary> 인터스티셜 광고 클릭 콜백을 중계/전달 </summary>
		protected void NotifyInterstitialClicked()
		{
			if (OnInterstitialClicked != null)
				OnInterstitialClicked();
		}
		#endregion

		#region Reward

		/// <summary> 보상형 광고를 로딩 요청 </summary>
		public virtual void RequestRewardVideo()
		{
		}

		/// <summary> 보상형 동영상 광고를 화면에 표시 </summary>
		public virtual void ShowRewardVideo()
		{
		}

		/// <summary> 보상형 동영상 광고가 재생 가능한 상태인지 확인 </summary>
		/// <returns></returns> 
		public virtual bool IsRewardVideoReady()
		{
			// False by default, so a mediation without reward support never reports a video as
			// showable.
			return false;
		}

		/// <summary> 보상형 광고 로딩 성공 콜백을 중계/전달 </summary>
		protected void NotifyRewardVideoLoaded()
		{
			if (OnRewardVideoLoaded != null)
				OnRewardVideoLoaded();
		}

		/// <summary> 보상형 광고 로딩 실패 콜백을 중계/전달 </summary>
		protected void NotifyRewardVideoFailedToLoad()
		{
			if (OnRewardVideoFailedToLoad != null)
				OnRewardVideoFailedToLoad();
		}

		/// <summary> 보상형 광고 재생중 콜백을 중계/전달 </summary>
		protected void NotifyRewardVideoShown()
		{
			if (OnRewardVideoShown != null)
				OnRewardVideoShown();
		}

		/// <summary> 보상형 광고 플레이 실패 콜백을 중계/전달 </summary>
		protected void NotifyRewardVideoFailedToPlay()
		{
			if (OnRewardVideoFailedToPlay != null)
				OnRewardVideoFailedToPlay();
		}

		/// <summary> 보상형 광고 닫힘 콜백을 중계/전달 </summary>
		protected void NotifyRewardVideoClosed()
		{
			if (OnRewardVideoClosed != null)
				OnRewardVideoClosed();
		}

		/// <summary> 보상형 광고 완료 콜백을 중계/전달 </summary>
		protected void NotifyRewardVideoRewarded()
		{
			if (OnRewardVideoRewarded != null)
				OnRewardVideoRewarded();
		}

		/// <summary> 보상형 광고 클릭 콜백을 중계/전달 </summary>
		protected void NotifyRewardVideoClicked()
		{
			if (OnRewardVideoClicked != null)
				OnRewardVideoClicked();
		}

		/// <summary> 보상형 광고 보상 확인 콜백을 중계/전달 </summary>
		protected void NotifyRewardVideoResult(bool result)
		{
			// The only callback that carries data. AdMobMediation passes true only when a reward
			// arrived between opening and closing.
			if (OnRewardVideoResult != null)
				OnRewardVideoResult(result);
		}

		#endregion
	}
}
