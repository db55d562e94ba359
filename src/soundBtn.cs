using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class soundBtn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler {
	/// <summary>
	/// A menu button that only plays sounds: a hover clip on enter and a click clip on release.
	/// </summary>
	private bool touched;
	private int pointerID;
	private AudioSource aud;
	public AudioClip[] audClips;
	public virtual void Start () {
		aud = GetComponent<AudioSource>();
	}
	public virtual void OnPointerEnter (PointerEventData data ){
		
		aud.clip = audClips[0];
		aud.Play();
	}
	public virtual void OnPointerDown (PointerEventData data ){
		if(!touched)
		{
			touched = true;
			pointerID = data.pointerId;
		}
	}
	public virtual void OnPointerUp (PointerEventData data ){
		// Only the pointer that pressed plays the click; its release frees the button for the next.
		if(data.pointerId == pointerID)
		{
			touched = false;
			aud.clip = audClips[1];
			aud.Play();
		}
	}
}
