/*
 * Drives the player's vertical motion with a small step machine that runs only while
 * GameMainManager reports the game as started. Each frame it reads the Rigidbody2D velocity and
 * picks a next step from input. It then applies any queued transition, adjusts velocity for the
 * current step, and writes the velocity back. Trigger contacts handle picking up the treasure,
 * dying on enemies, and the goal. InitialSetUp and startGame seed next_step so the sequence
 * begins.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
    public enum STEP
    {
        NONE = -1,
        STAY = 0,
        FALL,
        JUMP,
        MISS,
        NUM,
    };
    
    public STEP step = STEP.NONE;
    public STEP next_step = STEP.NONE; 
    public float step_timer = 0.00f;
    private bool is_key_released = false;//ジャンプキー
    private bool is_landed = false;//着地判定
    public bool is_treasure_get = false;

    private static float ACCELERATION = 4.9f;//落下スピード
    private static float SPEED_MAX = 2f;//落下スピードMAX
    private static float JUMP_HEIGHT_MAX = 2f;//ジャンプ高さ
    private static float JUMP_KEY_RELEASE_REDUCE = 0.5f;//ジャンプ入力を抜いたときの高さ減衰値

	public GameObject playerHead;
	public Sprite[] playerFace;//通常顔、微笑む顔、驚く顔、断末魔
    
    private AudioSource audioSource;
    public AudioClip jumpSE;
    public AudioClip damageSE;

    public GameMainManager gameMainCanvas;

	void Awake(){
		//Sound
		audioSource = GetComponent<AudioSource>();
	}

	void Update () {
	    if(gameMainCanvas.is_game_start){
		    Vector2 velocity;
		    velocity = GetComponent<Rigidbody2D>().velocity; //現在の速度
		    check_landed(); //着地判定
		    step_timer += Time.deltaTime;

		    // Input is read only when no transition is already queued. A next_step set from
		    // outside, such as FALL from startGame, therefore takes precedence that frame.
		    if(next_step == STEP.NONE){
			    switch(step){
			    case STEP.STAY:
				    if(Input.GetMouseButtonDown(0)){
					    audioSource.clip = jumpSE;
					    audioSource.Play();
						next_step = STEP.JUMP;
				        }
				        break;
			    case STEP.FALL:
				        if(Input.GetMouseButtonDown(0)){
					        // Here the clip is not reassigned, so whatever audioSource.clip
					        // currently holds plays; InitialSetUp sets it to jumpSE.
					        audioSource.Play();
					        next_step = STEP.JUMP;
				        }
				        break;
			    case STEP.JUMP:
				        // is_landed is true except during roughly the first three frames of a
				        // jump. The step therefore returns to FALL almost at once, and the upward
				        // speed then decays under FALL's handling.
				        if(is_landed){
					        next_step = STEP.FALL;
				        }
				        break;
				}
			}
			// This loop applies queued transitions. Each transition resets step_timer, and only
			// entering JUMP changes the velocity.
			while(next_step != STEP.NONE){
				step = next_step;
				next_step = STEP.NONE;
				switch(step){
				case STEP.JUMP:
					// A launch speed of sqrt(9.8 × 2) ≈ 4.43 is the speed whose rise under gravity
					// 9.8 reaches JUMP_HEIGHT_MAX = 2.
					velocity.y = Mathf.Sqrt(9.8f * JUMP_HEIGHT_MAX); //ジャンプ
					is_key_released = false; //キーを離していない状態
					break;
				}
				step_timer = 0; //タイマー初期化
	        	}
	        //各ステップ
			switch(step){
	    		case STEP.STAY: //待機
					velocity.y = 0;
					break;

				case STEP.FALL: //落下
					// FALL subtracts 4.9 × deltaTime and then clamps the magnitude to 2. For
					// example, -3 becomes -3 × (2/3) = -2. The clamp also limits upward speed, so
					// a fresh 4.43 jump is cut to 2 on its first FALL frame.
					velocity.y = velocity.y - ACCELERATION * Time.deltaTime;
					if(Mathf.Abs(velocity.y) > SPEED_MAX){
						velocity.y = velocity.y * (SPEED_MAX / Mathf.Abs(velocity.y));
					}
					break;
				case STEP.JUMP: //上昇
					if(Input.GetMouseButtonUp(0)){ //ジャンプキー
						// Releasing during JUMP halves the upward speed, and only once per jump,
						// since is_key_released is cleared only when a jump starts.
						if(!is_key_released && velocity.y > 0){ //どこでも何回でも
							velocity.y = velocity.y * JUMP_KEY_RELEASE_REDUCE;
							is_key_released = true;
						}
					}
					break;
			}
			//calc data apply to object
			GetComponent<Rigidbody2D>().velocity = velocity;
        }
	}

    // 着地判定  
    private void check_landed() {  
		        // Here "landed" means the player may leave JUMP. It is false only while step is
		        // JUMP and less than three of the current frame times have passed since that step
		        // began.
		        is_landed = false; //デフォルトは「OFF」  
		        if(step == STEP.JUMP &&  step_timer < Time.deltaTime * 3 ){
								//ジャンプ直後タイマーが小さいとき
				}else{
					is_landed = true; //着地OK
				}
    	}

    private void OnTriggerEnter2D(Collider2D _col) {
    	// Ground sets step to STAY directly, bypassing next_step, and parents the Treasure-tagged
    	// object to the player so it is carried. The pickup sound plays only on the first contact.
    	if(_col.CompareTag("Ground")){
    		if(!is_treasure_get){
    			gameMainCanvas.TreasureGetSE();
    		}
    		is_treasure_get = true;
    		step = STEP.STAY;
    		GameObject.FindGameObjectWithTag("Treasure").transform.parent = this.transform;
    	}else if(_col.CompareTag("Enemy")){
    		audioSource.clip = damageSE;
    		audioSource.Play();
    		playerHead.GetComponent<SpriteRenderer>().sprite = playerFace[1];
    		// GameOver freezes time and opens the results. The treasure is then detached so it
    		// stays where it is.
    		gameMainCanvas.GameOver();
    		if(is_treasure_get){
    			is_treasure_get = false;
    			GameObject.FindGameObjectWithTag("Treasure").transform.parent = null;
    		}
    	}else if(_col.CompareTag("Goal")){
    		// Touching the goal without the treasure warps the player back to y=5.2 and resumes
    		// falling instead of ending the game.
    		if(is_treasure_get){
    			gameMainCanvas.GoalSE();
    			gameMainCanvas.is_game_clear = true;
    			gameMainCanvas.GameOver();
    		}else{
    			transform.position = new Vector3(0,5.2f,0);
    			step = STEP.FALL;
    		}
    	}
    }

	/***********
	 * 初期化
	 ***********/
	public void InitialSetUp(){
		//プレイヤー
		gameObject.SetActive(true);
		playerHead.GetComponent<SpriteRenderer>().sprite = playerFace[0];
		is_treasure_get = false;
		transform.localPosition = new Vector3(0,2,0);
	    // With step NONE and next_step STAY, the first running Update enters STAY, unless
	    // startGame has already replaced next_step with FALL.
	    next_step = STEP.STAY;
		step = STEP.NONE;
		//宝箱
		GameObject.FindGameObjectWithTag("Treasure").transform.parent = null;
		GameObject.FindGameObjectWithTag("Treasure").GetComponent<TreasureController>().InitialSetUp();
		//サウンド
		audioSource.clip = jumpSE;
	}

}
