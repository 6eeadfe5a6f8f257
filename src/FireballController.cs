/*
 * Works like the bullet: it heads toward x=0, is mirrored on the left side, and is destroyed past
 * x=±5. It also gets a random vertical speed so the shot flies at a slant.
 */
using UnityEngine;

public class FireballController : MonoBehaviour {
	private float speed = 3;
	private float speedv = 0.2f;

	// Use this for initialization
	void Awake () {
		if (transform.position.x > 0) {
			speed = speed * -1;
		} else if (transform.position.x < 0) {
			var scale = transform.localScale;
			scale.x = -1;
			transform.localScale = scale;
		}
	}
	
	void Start(){
		// The initial 0.2 is always replaced by a random value in [-1, 1] before the velocity is
		// set.
		speedv = Random.Range (-1f, 1f);
		GetComponent<Rigidbody2D> ().velocity = transform.right.normalized * speed + transform.up.normalized*speedv;
	}

	void Update () {
		if (transform.position.x > 5 || transform.position.x < -5) {
			Destroy (gameObject);
		}
	}
}
