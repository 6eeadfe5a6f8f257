/*
 * Flies a bullet horizontally toward x=0 and destroys it once it passes x=±5.
 */
using UnityEngine;

public class BulletController : MonoBehaviour {
	private int speed = 3;

	// Use this for initialization
	void Awake () {
		// Spawned right of 0, the speed becomes -3 so it flies left. Spawned left of 0, the sprite
		// is mirrored and the speed stays +3. At exactly 0 neither branch runs.
		if (transform.position.x > 0) {
			speed = speed * -1;
		} else if (transform.position.x < 0) {
			var scale = transform.localScale;
			scale.x = -1;
			transform.localScale = scale;
		}
	}
	
	void Start(){
		GetComponent<Rigidbody2D> ().velocity = transform.right.normalized * speed;
	}

	void Update () {
		if (transform.position.x > 5 || transform.position.x < -5) {
			Destroy (gameObject);
		}
	}
}
