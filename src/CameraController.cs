/*
 * Makes the camera follow a target at the offset it had at Start. The vertical position is clamped
 * between the farBottom and farTop markers, and the camera eases toward that point each frame.
 * DispAdjust4S separately sizes the orthographic view from the screen's aspect ratio.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public Transform target;
	private Vector3 offset;
	public Transform farTop;
	public Transform farBottom;
	public float smoothing = 5f;

	public void DispAdjust4S(){
		Vector2 deviceSize= new Vector2(Screen.width,Screen.height);
		// The view is kept 6.4 units wide. A 1080×1920 screen gives 1920/1080 × 6.4 ≈ 11.38 tall,
		// so orthographicSize ≈ 5.69. Screens with a height-to-width ratio below 1.5 are held at
		// 9.6 tall.
		float camSize = (deviceSize.y/deviceSize.x)*6.4f;
		if (camSize < 9.6f) {
			camSize = 9.6f;
		}
		Camera.main.orthographicSize = camSize/2;
		Camera.main.transform.position = new Vector3 (0, 0, -10);
	}

	// Use this for initialization
	void Start () {
		offset = transform.position - target.position;
	}

	// Update is called once per frame
	void Update () {
		Vector3 targetPos = target.position + offset;
		if (targetPos.y < farBottom.position.y) {
			targetPos.y = farBottom.position.y; 
		}

		if (targetPos.y > farTop.position.y) {
			targetPos.y = farTop.position.y;
		}
		// A lerp factor of smoothing × deltaTime closes about 5 × 0.016 ≈ 8% of the remaining gap
		// per frame at 60 fps.
		transform.position = Vector3.Lerp (transform.position, targetPos, smoothing * Time.deltaTime);
	}
}
