/*
 * A collectible fish driven along x each frame; touching the Player spawns the gotFish effect,
 * reports type 1 to the controller and destroys the fish.
 */
using UnityEngine;

public class fish1 : MonoBehaviour 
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
			// Destroy is deferred to frame end, so this stops a second trigger from counting the
			// fish twice.
			if (justOnce)
				gc.GotFish(1);
			
			justOnce = false;
			Destroy(gameObject);
		}
	}
}
