/*
 * Wraps a background tile vertically so a stack of tiles keeps covering the main camera. When the
 * camera gets more than half the combined stack height above or below this tile, the tile jumps by
 * the whole stack height.
 */
using UnityEngine;

public class BgController : MonoBehaviour {
	private GameObject main_camera;
	private Vector3 initial_pos;
	private static float BG_HEIGHT = 11.36f;
	private static int MODEL_NUM = 3;

	// Use this for initialization
	void Start () {
		main_camera = GameObject.FindGameObjectWithTag ("MainCamera");
		initial_pos = transform.position;
	}

	// Update is called once per frame
	void Update () {
		// The stack is 11.36 × 3 = 34.08 tall. The tile moves once the camera is more than 17.04
		// units above or below it.
		float mapHeight = BG_HEIGHT * MODEL_NUM;
		Vector3 mapPos = transform.position;
		Vector3 cameraPos = main_camera.transform.position;
		if(mapPos.y + (mapHeight) / 2 < cameraPos.y)
		{
			mapPos.y = mapPos.y + mapHeight;

			transform.position = mapPos;
		}
		if(cameraPos.y < mapPos.y - (mapHeight) / 2)
		{
			mapPos.y = mapPos.y - mapHeight;

			transform.position = mapPos;
		}
	}
}
