/*
 * Runs the play screen. Open resets the timer and the player, and shows the start button and the
 * enemies. startGame begins timing and queues the player's FALL step. Update counts time while
 * is_game_start is set. GameOver freezes time and passes the elapsed time to ResultManager.
 * PlayerController reads is_game_start and calls GameOver and the two sound methods. Close hides
 * everything, resets the player, and restores the time scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMainManager : MonoBehaviour {
	public ResultManager resultScene;
	public float game_timer = 0.00f;
	public bool is_game_start = false;//TRUE:メイン画面（ゲームスタート押下）FALSE:タイトル画面(ゲームスタート未押下）
	public bool is_game_clear = false;
	public GameObject[] enemies;
	public GameObject player;
	private PlayerController playerController;
	public Text timerText;
	public Text timer2;
	public GameObject startButton;
	public AudioClip treasureGetSE;
	public AudioClip goalSE;
	public AudioSource audioSE;
	public GameObject[] enemy;

	public void Open(){
		gameObject.SetActive(true);
		if(!startButton.activeInHierarchy){
			startButton.SetActive(true);
		}
		InitialSetUp();
		// playerController must be set here, because startGame writes next_step through it.
		playerController = player.GetComponent<PlayerController>();
		for(int i = 0; i < enemy.Length; i++){
			enemy[i].SetActive(true);
		}
	}

	public void Close(){
		gameObject.SetActive(false);
		for(int i = 0; i < enemy.Length; i++){
			enemy[i].SetActive(false);
		}
		player.transform.localPosition = new Vector3(0,2,0);
		player.SetActive(false);
		Time.timeScale = 1;
	}

	public void MoveToResult(){
		resultScene.Open(game_timer);
	}

	public void startGame(){
		is_game_start = true;
		startButton.SetActive(false);
		playerController.next_step = PlayerController.STEP.FALL;
	}

	void Update(){
		if(is_game_start){
			game_timer += Time.deltaTime;
			// The timer caps at 999.99 and ends the game. GameOver clears is_game_start, so
			// counting stops from the next frame.
			if(game_timer >= 999.99f){
				game_timer = 999.99f;
				GameOver();
			}
			//タイマー表示（整数部と小数部）
			timerText.text = ((int)game_timer).ToString();
			// The fraction is shown as two digits. For 12.345 s, timerText shows "12" and timer2
			// shows (int)(0.345 × 100) = 34.
			timer2.text = ((int)(game_timer % 1 * 100)).ToString("00");
		}
	}

	public void GameOver(){
		// A timeScale of 0 stops physics and makes deltaTime zero. InitialSetUp and Close set it
		// back to 1.
		Time.timeScale = 0;
		is_game_start = false;
		MoveToResult();
	}

	/***********
	 * 初期化
	 ***********/
	public void InitialSetUp(){
		game_timer = 0;
		is_game_clear = false;
		is_game_start = false;
		timerText.text = "0";
		timer2.text = "0";
		player.GetComponent<PlayerController>().InitialSetUp();
		Time.timeScale = 1;
	}

	public void TreasureGetSE(){
		audioSE.clip = treasureGetSE;
		audioSE.Play();
	}

	public void GoalSE(){
		audioSE.clip = goalSE;
		audioSE.Play();
	}
}
