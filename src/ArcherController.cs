/*
 * Enemy archer. Each frame it sets the Animator's is_attack flag according to whether the object
 * named Player is inside a vertical band around the archer. Shot spawns the bullet prefab at the
 * archer's own position and rotation.
 */
using UnityEngine;

public class ArcherController : MonoBehaviour {
	public GameObject bullet;
	private GameObject player;

	private bool is_attack;
	private Animator anim;
	private float mySight = 6f;

	void Awake(){
		player = GameObject.Find ("Player");
		anim = GetComponent<Animator> ();
	}

	// Update is called once per frame
	void Update () {
		Vector3 player_pos = player.transform.position;
		// Both limits are strict. With mySight 6 and the archer at y=10, is_attack is true only
		// for a player y strictly between 4 and 16.
		if (player_pos.y < transform.position.y+mySight && player_pos.y > transform.position.y-mySight) {
			is_attack = true;
			anim.SetBool ("is_attack", is_attack);
		} else {
			is_attack = false;
			anim.SetBool ("is_attack", is_attack);
		}
	}

	public void Shot(){
			if (transform.position.x < 0) {
				Instantiate (bullet, new Vector3(transform.position.x,transform.position.y,transform.position.z), transform.rotation);
			} else {
				Instantiate (bullet, new Vector3(transform.position.x,transform.position.y,transform.position.z), transform.rotation);
			}
	}
}
