// Stand-in for the Zucks ad SDK's interstitial script (an ad service, not here): it only prints
// that the ad is shown or hidden.
using UnityEngine;

public class ZucksAdStartShowInterstitial : MonoBehaviour {
	public void ShowZIS(){
		System.Console.WriteLine("[ad] interstitial shown");
	}

	public void HideZIS(){
		System.Console.WriteLine("[ad] interstitial hidden");
	}
}
