/*
 * Plays the clicked clip at the world origin whenever this UI element is clicked, and does nothing
 * if no clip is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SeController : MonoBehaviour,IPointerClickHandler{
    public AudioClip clicked;

	public void OnPointerClick (PointerEventData data){
	    if(clicked != null){
	        AudioSource.PlayClipAtPoint(clicked, Vector3.zero);
	    }
	}
}
