using UnityEngine;

/// <summary>
/// Interstitial ads: the one shown on entering stage select, through the Zucks interstitial frame
/// of the ad settings.
/// </summary>
public class AdInterstitial : AdExtension.Singleton<AdInterstitial> {
	/// <summary>
	/// True once the player has left the app on purpose (an ad click, the store review, a mail), so
	/// the next interstitial is skipped; stage select clears it when the player moves on.
	/// </summary>
	public static bool IsExclusion { get; set; }

	private Zucks.ZucksAdInterstitial zucks;

	/// <summary>
	/// Requests the interstitial at once, so it is ready when stage select asks. With no usable
	/// frame in the settings there is no interstitial.
	/// </summary>
	void Start()
	{
		AdData.ZucksData data = AdDataUtility.ZucksData;
		if (data == null || data.Inste == null || !data.Inste.IsAvailability) {
			AdExtension.AdDebug.LogWarning("AdInterstitial------>zucks Availability Err");
			return;
		}
		zucks = new GameObject("ZucksInterstitial").AddComponent<Zucks.ZucksAdInterstitial>();
		zucks.transform.SetParent(transform);
		zucks.Init(data.Inste);
	}

	/// <summary>ステージセレクトのインステ表示</summary>
	public void StageSelectAdShow()
	{
		if (IsExclusion || zucks == null) return;
		zucks.Show();
	}
}
