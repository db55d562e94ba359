using UnityEngine;

public class buoy : MonoBehaviour 
{
	private Rigidbody rb;  
	public float speed;
	public gameController gc;

	void Start()
	{
		// Read by checkVelocity below, so this lookup must run first in Start.
		gc = GameObject.FindWithTag("GameController").GetComponent<gameController>();
		rb = GetComponent<Rigidbody>();
		checkVelocity();
		rb.velocity = new Vector3(0, 0, speed);
	}

	void Update ()
	{
		// Reset every frame so collisions cannot change the leftward drift; speed is negative,
		// moving along -x.
		rb.velocity = new Vector3(speed, 0, 0);
	}

	/// <summary>
	/// Speed is chosen by the prefab's name, which a spawned "(Clone)" keeps at its start; an
	/// instance named otherwise keeps its inspector speed.
	/// </summary>
	public void checkVelocity()
	{
		if (gameObject.name.StartsWith("Seagull"))
			speed = gc.seagullIncSpeed;
		else if (gameObject.name.StartsWith("motorBoat"))
			speed = gc.motorboatIncSpeed;
		else if (gameObject.name.StartsWith("TinyLightBuoy2"))
			speed = gc.buoyIncSpeed;
	}
}
