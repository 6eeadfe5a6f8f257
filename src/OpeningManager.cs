/*
 * Plays a tap-through story on two image slots. Mode 0 is the opening and returns to the title
 * when done; mode 1 is the ending and starts a new game. Each mouse release plays the talk sound
 * and shows the next sprite from talkText or edTalkText in the slot named by the matching order
 * array. At fixed tap counts it also swaps the player's face or changes the player animator's
 * speed. Open must run first to pick the mode and reset the counter. The sound volume is lowered
 * while the story is shown and restored by Close.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpeningManager : MonoBehaviour {
	public TitleManager titleScene;			//タイトル画面情報
	public GameMainManager gameMain;		//ゲームメイン画面情報
	public Image[] opText; //テキスト表示（２種類）
	public Sprite[] talkText;
	public int[] text_order; //talktextのどれを表示するか
	public Sprite[] edTalkText;
	public int[] ed_text_order; //edTalkTextのどれを表示するか
	public int mode; //０：オープニング　１：エンディング
	private int talkCnt;
	public Image playerHead;
	public Sprite[] playerFaces;
	public GameObject opPlayer;
	public AudioClip talkSE;
    public AudioSource audioSE;
	
	public void Open(int _mode){
        
	    //Sound
	    audioSE.volume = 0.3f;
		gameObject.SetActive (true);
		// Either story starts from its first line.
		talkCnt = 0;
		// Values other than 0 and 1 leave mode as it was the last time the story was shown.
		switch (_mode) {
		case 0:
			mode = 0;
			break;
		case 1:
			mode = 1;
			break;
		}

		if (_mode == 1) {
			// The ending starts with fixed sprites in both slots and the first face, and it
			// reactivates the player figure.
			opText[0].sprite = edTalkText[9];
			opText[1].sprite = edTalkText[4];
			playerHead.sprite = playerFaces[0];
			opPlayer.SetActive(true);
		}
	}
	
	public void Close(){
        //Sound
	    audioSE.volume = 1;
		gameObject.SetActive (false);
	}
	
	public void OnClickTitle(){
		Close ();
		titleScene.Open ();
	}

	void Update(){
		switch(mode){
		case 0: //Opening
			if(Input.GetMouseButtonUp(0) && talkCnt < text_order.Length){
                audioSE.clip = talkSE;
                audioSE.Play();
				switch(talkCnt){
				case 14:
					playerHead.sprite = playerFaces[1];
					opPlayer.GetComponent<Animator>().speed = 2;
					break;
				case 19:
					playerHead.sprite = playerFaces[2];
					opPlayer.GetComponent<Animator>().speed = 1;
					break;
				case 21:
					playerHead.sprite = playerFaces[3];
					break;
				}
				// For example, with text_order[3] = 1 the fourth tap puts talkText[3] into
				// opText[1]. talkText therefore needs at least as many entries as text_order.
				opText[text_order[talkCnt]].sprite = talkText[talkCnt];
				talkCnt ++;
			}else if(Input.GetMouseButtonUp(0) && talkCnt == text_order.Length){
				talkCnt = 0;
				OnClickTitle();
			}
			break;
		case 1: //Ending
			if(Input.GetMouseButtonUp(0) && talkCnt < ed_text_order.Length){
                audioSE.clip = talkSE;
                audioSE.Play();
				switch(talkCnt){
				case 1:
					playerHead.sprite = playerFaces[1];
					break;
				case 2:
					playerHead.sprite = playerFaces[3];
					opPlayer.GetComponent<Animator>().speed = 2;
					break;
				case 4:
					playerHead.sprite = playerFaces[2];
					opPlayer.GetComponent<Animator>().speed = 1;
					break;
				case 6:
					playerHead.sprite = playerFaces[0];
					break;
				case 12:
					playerHead.sprite = playerFaces[3];
					break;
				}
				opText[ed_text_order[talkCnt]].sprite = edTalkText[talkCnt];
				talkCnt ++;
			}else if(Input.GetMouseButtonUp(0) && talkCnt == ed_text_order.Length){
				talkCnt = 0;
				Close ();
				// The ending leads straight into a new game rather than back to the title.
				gameMain.Open();
			}
			break;
		}
	}
}
