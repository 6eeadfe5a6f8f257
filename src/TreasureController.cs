using UnityEngine;

/// <summary>
/// Remembers where the treasure lies when it wakes; InitialSetUp puts it back there.
/// </summary>
public class TreasureController : MonoBehaviour {
	private Vector3 initial_pos;

	void Awake(){
		initial_pos = transform.position;
	}

	public void InitialSetUp(){
		transform.position = initial_pos;
	}
}
