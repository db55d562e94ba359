/*
 * Collectible fish reported as type 3 that also replays its jumping animation at random intervals;
 * movement and the Player pickup work like the other fish, counting once through GotFish.
 */
using UnityEngine;
using System.Collections;

public class fish3 : MonoBehaviour 
{
	private Rigidbody rb;  
	public float speed;
	public Animator anim;
	public GameObject gotFish;
	private gameController gc;

	bool justOnce;

	void Start()
	{
		gc = GameObject.FindWithTag("GameController").GetComponent<gameController>();
		rb = GetComponent<Rigidbody>();
		rb.velocity = new Vector3(0, 0, speed);
		justOnce = true;	

		StartCoroutine (SwapAnimations());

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
				gc.GotFish(3);

			justOnce = false;
			Destroy(gameObject);
		}
	}

	public IEnumerator SwapAnimations()
	{
		while (true) 
		{
			anim.Play("jumping");
				
			// Waits 1.2 to 1.7 seconds between replays; the loop ends only when the fish is
			// destroyed.
			yield return new WaitForSeconds(UnityEngine.Random.Range(1.2f, 1.7f));		
		}

	}
}
