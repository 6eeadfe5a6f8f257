/*
 * Deactivates its own GameObject when HideOPplayer is called.
 */
using UnityEngine;

public class OpeningPlayerController : MonoBehaviour {

	public void HideOPplayer(){
		gameObject.SetActive (false);
	}
}
