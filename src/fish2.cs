/*
 * Collectible fish reported as type 2: it moves along x at speed each frame, and on touching the
 * Player spawns gotFish, counts once through GotFish and destroys itself.
 */
using UnityEngine;

public class fish2 : MonoBehaviour 
{
	private Rigidbody rb;  
	public float speed;
	public GameObject gotFish;

	private gameController gc;
	bool justOnce;

	void Start()
	{
		gc = GameObject.FindWithTag("GameController").GetComponent<gameController>();
		rb = GetComponent<Rigidbody>();
		rb.velocity = new Vector3(0, 0, speed);
		justOnce = true;	
	}

	void Update ()
	{
		rb.velocity = new Vector3(speed, 0, 0);
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			Instantiate(gotFish, transform.position, gotFish.transform.rotation);
			if (justOnce)
				gc.GotFish(2);
			
			justOnce = false;
			Destroy(gameObject);
		}
	}
}
