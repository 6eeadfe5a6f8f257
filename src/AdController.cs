using UnityEngine;

/// <summary>
/// Activates the GameFeat SDK on Android and opens its offer wall. The object survives scene loads
/// only on Android, where it is set to do so.
/// </summary>
public class AdController : MonoBehaviour {
	AndroidJavaClass plugin;
	AndroidJavaClass unityPlayer;
	AndroidJavaClass gfAppController;
	AndroidJavaObject activity;


	// Use this for initialization
	void Start () {
		if (Application.platform == RuntimePlatform.Android) {
			DontDestroyOnLoad(gameObject);
			unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
			plugin = new AndroidJavaClass ("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
			plugin.CallStatic ("activateGF", activity, false, true, true);
		}
	}

	/// <summary>
	/// On resume on Android the current activity is looked up again before activateGF is repeated, so
	/// the call always gets the activity live at that moment.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus == false && Application.platform == RuntimePlatform.Android) {
			unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
			//Android Pluginクラスを取得してメソッドを呼び出す
			//pluginクラスは何回も使うので、publicもしくはprivateな変数にしておくと良い
			plugin = new AndroidJavaClass ("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
			plugin.CallStatic ("activateGF", activity, false, true, true);
		}
	}

	/// <summary>
	/// Creates a new controller and fetches the current activity on every call. This works only on
	/// Android, through the Java bridge.
	/// </summary>
	public void showGFwall()
	{
		AndroidJavaObject gfAppController = new AndroidJavaObject("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
		gfAppController.Call ("show", activity);
	}
}
