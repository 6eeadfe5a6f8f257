/*
 * Enemy magician. Each frame it sets the Animator's is_attack flag when the Player is within 5
 * units vertically. Shot spawns the bullet prefab only while that flag is set.
 */
using UnityEngine;

public class MagicianController : MonoBehaviour {
	public GameObject bullet;
	private GameObject player;

	private bool is_attack;
	private Animator anim;
	private float mySight = 5f;

	void Awake(){
		player = GameObject.Find ("Player");
		anim = GetComponent<Animator> ();
		}

	// Update is called once per frame
	void Update () {
		//range
		Vector3 player_pos = player.transform.position;
		if (player_pos.y < transform.position.y+mySight && player_pos.y > transform.position.y-mySight) {
			is_attack = true;
			anim.SetBool ("is_attack", is_attack);
		} else {
			is_attack = false;
			anim.SetBool ("is_attack", is_attack);
		}
		
    }

	public void Shot(){
		if (is_attack) {
			if (transform.position.x < 0) {
				// Left of x=0 the spawn point shifts 0.5 right, otherwise 0.5 left, and in both
				// cases 0.6 up. This places the projectile on the side facing the middle.
				Instantiate (bullet, new Vector3(transform.position.x + 0.5f,transform.position.y + 0.6f,transform.position.z), transform.rotation);
			} else {
				Instantiate (bullet, new Vector3(transform.position.x - 0.5f,transform.position.y + 0.6f,transform.position.z), transform.rotation);
			}
		}
	}
}
