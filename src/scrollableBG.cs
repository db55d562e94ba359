using UnityEngine;

[System.Serializable]
public class scrollableBG : MonoBehaviour {
	public float scrollSpeed;
	public float backgroundSize;
	private Vector3 startPosition;
	public virtual void Start () {
		startPosition = transform.position;
	}
	
	public virtual void Update () {
		//Repeat just repeat an actually value until the time take a value of the max size of the BG
		//then the value return to 0 again until the time exceed the max size of the BG.
		float newPosition = Mathf.Repeat(Time.time*scrollSpeed,backgroundSize);
		transform.position = startPosition +Vector3.left * newPosition;
	}
	
}
