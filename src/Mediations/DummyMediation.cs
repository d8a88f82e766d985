using UnityEngine;

namespace Mediations
{
	/// <summary>
	/// <para>MeAdManager에서 Mediation 클래스를 참조하여 초기화/로딩 메서드를 호출하는 과정에서
	/// Reference 관련 문제가 발생하지 않도록(특히 iOS 빌드 프로세스에서 이슈 발생 확인)</para>
	/// <para>디바이스 및 플랫폼 정보 확인 후 플랫폼에 대응된 Mediation으로 변경되면 삭제 요망</para>
	/// </summary>
	public class DummyMediation : BaseMediation
	{
        public override void Initialize()
        {
			Debug.Log($"[AD] Dummy Initialize");
		}

		/// <summary>
		/// Reports failure at once so anything waiting on a reward load gets an answer. Initialize
		/// leaves IsInitialized false.
		/// </summary>
		public override void RequestRewardVideo()
		{
			NotifyRewardVideoFailedToLoad();
		}
	}
}
