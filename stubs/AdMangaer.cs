// Stand-in for the ad network, not its code: no ad is loaded or shown. An interstitial is only
// printed, and a rewarded ad counts as watched at once and grants its reward, the revive.
using UnityEngine;

public class AdMangaer : MonoBehaviour {
	public static AdMangaer _instance;

	void Awake () {
		_instance = this;
	}

	public void ShowInit () {
		if (PlayerPrefs.GetInt ("adsShow") == 1) {
			Debug.Log ("Ad: interstitial shown");
		}
	}

	public void ShowRewadedAds () {
		Debug.Log ("Ad: rewarded ad watched");
		GameManagerScript._instance.CallOnReviveInvoker ();
	}
}
