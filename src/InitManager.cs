/*
 * Boot step. It reads a first-play flag from PlayerPrefs and, on first boot, zeroes the saved
 * swords, best time and EXP. It then sizes the camera and hands over to the opening story the
 * first time, or to the title screen afterwards.
 */
using UnityEngine;

public class InitManager : MonoBehaviour {
	public OpeningManager opScene;
	public TitleManager titleManager;
	public int playCnt;

	void Awake(){
		// 起動回数を読み出す（保存されていなかったら 0 を返す）
		playCnt = PlayerPrefs.GetInt("firstPlay", 0);
		if(playCnt == 0){
			//初起動だったらランキングとベスト時間初期化
			firstBoot();
		}
		//撮影カメラサイズ
		Camera.main.GetComponent<CameraController>().DispAdjust4S();
		MoveToTitle();
	}

	public void Open(){
		gameObject.SetActive(true);
	}

	public void Close(){
		gameObject.SetActive(false);
	}

	public void MoveToTitle(){
		Close();
		if (playCnt == 0) {
			playCnt++;
			// The flag is saved as 1 before the story opens. The opening therefore appears only on
			// first boot, even if the player never finishes it.
			PlayerPrefs.SetInt("firstPlay",1);
			PlayerPrefs.Save();
			opScene.Open(0);
		} else {
			titleManager.Open();
		}
	}

	private void firstBoot(){
		//所持剣をクリア
		PlayerPrefs.SetInt("swords",0);
		PlayerPrefs.Save();
		//最速タイムをクリア
		PlayerPrefs.SetFloat("bestTime",0);
		PlayerPrefs.Save();
		//経験値クリア
		PlayerPrefs.SetInt("EXP",0);
		PlayerPrefs.Save();
	}

}
