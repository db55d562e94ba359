/*
 * Destroys anything that collides with or enters this object, except objects tagged Player or
 * named Ground.
 */
using UnityEngine;

public class destroyer : MonoBehaviour 
{
	void Start () 
	{
		
	}
	
	void OnCollisionEnter (Collision col)
	{
		if (col.collider.tag != "Player" && col.collider.name != "Ground")
			Destroy(col.gameObject);
	}

	void OnTriggerEnter (Collider col)
	{
		if (col.tag != "Player" && col.name != "Ground")
			Destroy(col.gameObject);
	}
}
