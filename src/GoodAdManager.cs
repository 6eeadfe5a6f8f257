/*
 * Static helpers that look up the current Android activity and pass it to one of three static show
 * methods on the ad plugin class. The component itself survives scene loads.
 */
using UnityEngine;

public class GoodAdManager : MonoBehaviour {

	/// <summary>
	/// DontDestroyOnLoad keeps this object, and so its resume handler, alive across scene changes.
	/// </summary>
	void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Each helper builds its JNI wrappers afresh on every call and keeps nothing. None of them
	/// checks the platform, so callers decide when to invoke them.
	/// </summary>
	public static void BindShowGoodAd() {
		AndroidJavaClass plugin = new AndroidJavaClass("ad.goodadcontroller.GoodAdController");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		plugin.CallStatic("showGoodAd",activity);
	}

	public static void BindShowGoodAdForFullScreenOnly() {
		AndroidJavaClass plugin = new AndroidJavaClass("ad.goodadcontroller.GoodAdController");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		plugin.CallStatic("showGoodAdForFullScreenOnly",activity);
	}

	public static void BindShowGoodAdForDialogOnly() {
		AndroidJavaClass plugin = new AndroidJavaClass("ad.goodadcontroller.GoodAdController");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		plugin.CallStatic("showGoodAdForDialogOnly",activity);
	}

	/// <summary>
	/// On Android, shows an ad every time the app comes back from the background. Pausing itself shows
	/// nothing.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus == false && Application.platform == RuntimePlatform.Android) {
			BindShowGoodAd();
		}
	}
}
