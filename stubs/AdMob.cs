// A stand-in for the AdMob ad SDK, not the SDK: a request makes an interstitial ready, display shows it once.
using UnityEngine;

public static class AdMob {
	static bool ready;

	public static void init (string androidPublisher, string iosPublisher) { }

	public static void requestInterstital (string androidUnit, string iosUnit) {
		ready = true;
	}

	public static bool isInterstitalReady () {
		return ready;
	}

	public static void displayInterstital () {
		Debug.Log("AdMob: interstitial shown");
		ready = false;
	}
}
