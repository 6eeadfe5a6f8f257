/*
 * Results screen, opened by GameMainManager.GameOver with the elapsed time. On a clear it updates
 * the saved best time, adds one sword and checks for a title award. Every result also adds 10 EXP
 * and checks for an award again. The clear that earns the first sword marks the ending, and both
 * buttons then lead into the ending story. Opening shows an interstitial and closing hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class ResultManager : MonoBehaviour {
	public TitleManager titleScene; //タイトル画面
	public GameMainManager gameMain; //ゲームメイン画面
	public InitManager initManager; //Splash画面
	private float bestTime;
	public float clearTime; // タイマー値表示用
	public Text clearTimeText;
	public Text clearTimeText2;
	public Text bestTimeText;
	public Text bestTimeText2;
	public GameObject newRecordImg;
	public GameObject titleBtn;
	public GameObject aTitleGet;
	private bool is_ED;//エンディングか
	public OpeningManager openingManager;
	public GameObject ZISobj; //本オブジェクトの初回だけはStartの処理が遅いので。。

	public void Open(float _val){
		gameObject.SetActive (true);
		ZISobj.GetComponent<ZucksAdStartShowInterstitial>().ShowZIS();
		clearTime = _val;
		is_ED = false;
		bestTime = PlayerPrefs.GetFloat ("bestTime", 0);
		if (gameMain.is_game_clear) {
			//クリアタイム
			if(bestTime == 0){
				bestTime = clearTime;
			}
			//ベスト記録更新時
			if(bestTime >= clearTime){
				bestTime = clearTime;
				PlayerPrefs.SetFloat("bestTime", clearTime);
				PlayerPrefs.Save();
				newRecordImg.SetActive(true);
			}
			clearTimeText.text = clearTime.ToString("F2");
			bestTimeText.text = bestTime.ToString("F2");
			// These replace the F2 text just written, splitting the time into whole seconds and a
			// two-digit fraction. For example, 12.345 shows as "12" and "34".
			clearTimeText.text = ((int)clearTime).ToString();
			clearTimeText2.text = ((int)(clearTime % 1 * 100)).ToString("00");

			//所持剣数
			int swordNum = PlayerPrefs.GetInt("swords",0);
			swordNum ++;
			//タイトル取得チェック
			if(titleScene.aTitleCheck(0,swordNum)){
				aTitleGet.SetActive(true);
			}
			if(swordNum >= 999999999){
				swordNum = 999999999;
			}
			PlayerPrefs.SetInt("swords",swordNum);
			PlayerPrefs.Save();

			//エンディングチェック
			if(swordNum == 1){
				is_ED = true;
			}

		}else{
			clearTimeText.text = "--";
			clearTimeText2.text = "--";
		}
		// While no best time is stored, best shows "--", including after failed runs before any
		// clear.
		if (bestTime == 0) {
			bestTimeText.text = "--";
			bestTimeText2.text = "--";
		}else{
			bestTimeText.text = bestTime.ToString("F2");
			bestTimeText.text = ((int)bestTime).ToString();
			bestTimeText2.text = ((int)(bestTime % 1 * 100)).ToString("00");
		}

		//経験値加算
		int exp = PlayerPrefs.GetInt("EXP",0);
		// Each result adds 10 EXP, capped at 999999990.
		exp += 10;
		if (exp >= 999999990) {
			exp = 999999990;
		}
		PlayerPrefs.SetInt("EXP",exp);
		PlayerPrefs.Save();
		// If the sword check already showed the banner during this opening, this check is skipped.
		if(!aTitleGet.activeInHierarchy && titleScene.aTitleCheck(PlayerPrefs.GetInt("EXP",0),0))
		{
			aTitleGet.SetActive(true);
		}

		// When the ending is due, the title button is hidden.
		if (is_ED) {
			titleBtn.SetActive(false);
		}else if(!titleBtn.activeInHierarchy){
			titleBtn.SetActive(true);
		}
				
	}
	
	public void Close(){
		ZISobj.GetComponent<ZucksAdStartShowInterstitial>().HideZIS();
		if (newRecordImg.activeInHierarchy) {
			newRecordImg.SetActive (false);
		}
		if (aTitleGet.activeInHierarchy) {
			aTitleGet.SetActive (false);
		}
		gameObject.SetActive (false);
	}
	
	public void OnClickGameMain(){
		Close ();
		gameMain.Close ();
		// If the ending is due, both buttons play it. The ending's final tap then opens a new
		// game.
		if (is_ED) {
			openingManager.Open(1);
		} else {
			gameMain.Open ();
		}
	}
	
	public void OnClickTitle(){
		Close ();
		gameMain.Close ();
		if (is_ED) {
			openingManager.Open(1);
		} else {
			titleScene.Open ();
		}
	}

	public void TweetBtn() {
		// The message is URL-escaped and appended to the share URL, which opens outside the app.
		Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL("魔王様のために勇者の剣をとりにいこー http://app.example/ #勇者の剣とってきて"));
	}

	public void LineBtn() {
		Application.OpenURL("http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL("魔王様のために勇者の剣をとりにいこー http://app.example/ #勇者の剣とってきて", Encoding.UTF8));
	}
}
