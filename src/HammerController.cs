/*
 * Spins the object about Z for as long as it exists. The speed is a random 30–70 degrees per
 * second, and the direction is chosen at random once in Awake.
 */
using UnityEngine;

public class HammerController : MonoBehaviour {
	private int rotate_dir = 1;
	private float rotate_angle = 70;

	void Awake(){
		if(Random.value > 0.5){
			rotate_dir = rotate_dir * -1;
		}
		rotate_angle = Random.Range(30f,70f);
	}

	// Update is called once per frame
	void Update () {
		transform.Rotate(new Vector3(0, 0, rotate_angle * rotate_dir * Time.deltaTime));
	}
}
