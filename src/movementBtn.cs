/*
 * Reports whether an on-screen button is held through the public active flag, which
 * playerController reads each physics step and clears itself after a jump.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class movementBtn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	private bool touched;
	public bool active;
	private int pointerID;
	public virtual void Start () {
		touched = false;
		active = false;
	}
	
	public virtual void OnPointerDown (PointerEventData data ){
		if(!touched)
		{
			active = true;
			pointerID = data.pointerId;
			touched = true;
		}
	}
	public virtual void OnPointerUp (PointerEventData data ){
		if(data.pointerId == pointerID)
		{
			active = false;
			touched = false;
		}
	}
}
