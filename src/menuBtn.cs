/*
 * Plays a hover sound when the pointer enters. When the pointer that pressed the button releases
 * it, it plays a click sound and asks the menuController to change scene, choosing the scene from
 * this GameObject's name.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class menuBtn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler {
	private bool touched;
	private int pointerID;
	private AudioSource aud;
	public AudioClip[] audClips;
	private menuController mc;
	public virtual void Start () {
		aud = GetComponent<AudioSource>();
		mc = GameObject.FindWithTag("MenuController").GetComponent<menuController>();
	}
	public virtual void OnPointerEnter (PointerEventData data ){
		
		aud.clip = audClips[0];
		aud.Play();
	}
	public virtual void OnPointerDown (PointerEventData data ){
		// Only the first pointer is recorded until it lifts.
		if(!touched)
		{
			touched = true;
			pointerID = data.pointerId;
		}
	}
	public virtual void OnPointerUp (PointerEventData data ){
		if(data.pointerId == pointerID)
		{
			touched = false;
			aud.clip = audClips[1];
			aud.Play();
			// Names map to scenes as Play 1, Shop 2, Storage 3 and Credits 4; any other name only
			// plays the click.
			if(gameObject.name=="Play"){
				Debug.Log("Im a play button");
				mc.ChangeScene(1);
			}
			else if(gameObject.name=="Shop"){
				Debug.Log("Im a shop button");
				mc.ChangeScene(2);
			}
			else if(gameObject.name=="Storage"){
				Debug.Log("Im a storage button");
				mc.ChangeScene(3);
			}
			else if(gameObject.name=="Credits"){
				Debug.Log("Im a credits button");
				mc.ChangeScene(4);
			}
			
		}
	}
}
