/*
 * Drifts an object along x at a random speed, first picked in -2.5..2.3 and re-rolled every 1.2
 * seconds in -1.8..1.8. It also clamps the object into a box with x in 1.6..5.59 and eases its
 * rotation back to Euler(90,0,0).
 */
using UnityEngine;

[System.Serializable]
public class randomMove : MonoBehaviour {
	private Rigidbody rb;
	public float velocityTime;
	public float overcomedTime;
	public float actualVel;
	
	Quaternion rightRot;
	
	public virtual void Start () {
		rb = GetComponent<Rigidbody>();
		// This value is set here, so any value set in the Inspector is replaced.
		velocityTime = 1.2f;
		overcomedTime = Time.time+velocityTime;
		rightRot = Quaternion.Euler(90,0,0);
		actualVel = UnityEngine.Random.Range(-2.5f,2.3f);

	}
	
	public virtual void Update () {
		rb.velocity = new Vector3(actualVel,0,0);
		if (Time.time>overcomedTime){
			actualVel = UnityEngine.Random.Range(-1.8f,1.8f);
			overcomedTime = Time.time+velocityTime;
		}
		transform.position = new Vector3(Mathf.Clamp (transform.position.x,1.6f,5.59f),
											Mathf.Clamp (transform.position.y,7.14f,11.19f),
											Mathf.Clamp (transform.position.z,-12.08f,-5.34f));
		if(transform.rotation!=rightRot)
		transform.rotation = Quaternion.Lerp(transform.rotation, rightRot, 0.075f);
	
	}
	
	
}
