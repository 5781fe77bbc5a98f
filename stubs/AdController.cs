// Stand-in for the ad services (AdController and its interstitial): it shows no ad and writes a
// line for each ad that it would show or hide. Requesting or caching an interstitial loads it, and
// showing one uses it up.
using UnityEngine;

public class AdController : MonoBehaviour {
	static AdController instance;

	public InterstitialAd admobInterstitialAd = new InterstitialAd();

	void Awake() {
		instance = this;
	}

	public static AdController SharedInstance() {
		return instance;
	}

	public void ShowAdmobBanner() {
		Debug.Log("ad: banner shown");
	}

	public void HideAdmobBanner() {
		Debug.Log("ad: banner hidden");
	}

	public void RequestAdmobInterstitial() {
		Debug.Log("ad: interstitial requested");
		admobInterstitialAd.loaded = true;
	}

	public void CacheInterstitials() {
		Debug.Log("ad: interstitials cached");
		admobInterstitialAd.loaded = true;
	}

	public void CacheRewardedVideos() {
		Debug.Log("ad: rewarded videos cached");
	}

	public void ShowBestFullscreenAd() {
		if (admobInterstitialAd.IsLoaded()) {
			admobInterstitialAd.Show();
		} else {
			Debug.Log("ad: fullscreen ad: none loaded");
		}
	}
}

public class InterstitialAd {
	internal bool loaded;

	public bool IsLoaded() {
		return loaded;
	}

	public void Show() {
		Debug.Log("ad: fullscreen ad: interstitial shown");
		loaded = false;
	}
}
