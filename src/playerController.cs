/*
 * Moves the player's boat each physics step from four movementBtn objects. Left and right ease a
 * horizontal speed, down eases a push toward lower z while airborne, and up applies one jump
 * impulse per press. The position is then clamped into a fixed box, with gravity off at the lowest
 * z. Collisions set onGround and play sounds; Enemy-tagged colliders also start
 * gameController.DamagePlayer and knock the boat sideways.
 */
using UnityEngine;

[System.Serializable]
public class playerController : MonoBehaviour {
	public float Speed;
	private Animator anim;
	public bool onGround;
	public float acceleration;
	public float sliding;
	public float fastfall;	
	public float jump;
	private AudioSource aud;
	public AudioClip[] audClips;
	private movementBtn rightBtn;
	private movementBtn leftBtn;
	private movementBtn upBtn;
	private movementBtn downBtn;
	private float HMove;
	private float VMove;
	Vector3 MovePerSecond;
	private Rigidbody rb;
	private gameController gc;
	Quaternion rightRot;
	public float Something1Hit;
	public float Something2Hit;
	public float motorBoatHit;
	public float Seagull3Hit;
	
	private int checkSound;
	
	public virtual void Start () {
		rightBtn = GameObject.FindWithTag("RightBtn").GetComponent<movementBtn>();
		leftBtn = GameObject.FindWithTag("LeftBtn").GetComponent<movementBtn>();
		upBtn = GameObject.FindWithTag("UpBtn").GetComponent<movementBtn>();
		downBtn = GameObject.FindWithTag("DownBtn").GetComponent<movementBtn>();
		gc = GameObject.FindWithTag("GameController").GetComponent<gameController>();
		checkSound = 0;
		onGround = true;
		HMove = 0;
		VMove = 0;
		rb =  GetComponent<Rigidbody>();
		aud = GetComponent<AudioSource>();
		rightRot = Quaternion.Euler(90,0,0);
	}
	
	public virtual void FixedUpdate () {
	
		// Lerp moves HMove a fraction of the way to its target each step, so acceleration and
		// sliding set how fast speed builds and fades.
		if (rightBtn.active)
			HMove = Mathf.Lerp(HMove,1.0f,acceleration);		
		else	
			HMove = Mathf.Lerp(HMove,0f,sliding);		
		if (leftBtn.active)
			HMove = Mathf.Lerp(HMove,-1.0f,acceleration);		
		else
			HMove = Mathf.Lerp(HMove,0f,sliding);
		if (downBtn.active && !onGround)
			VMove =Mathf.Lerp(VMove,-1.0f, fastfall);
		else 
			VMove = 0;
		if (upBtn.active && onGround) 
		{
			rb.AddForce(Vector3.forward*jump,ForceMode.Impulse);
			// Clearing the button's flag uses up the press, so holding up gives one jump, and
			// another jump needs a fresh press.
			upBtn.active = false;
			onGround = false;
			aud.clip = audClips[0];
			aud.Play();
		}
			
		MovePerSecond = new Vector3(HMove,0,VMove)*Speed*Time.deltaTime;	
		transform.position+= MovePerSecond;
		transform.position = new Vector3(Mathf.Clamp (transform.position.x,-15.65f,3.38f),
											Mathf.Clamp (transform.position.y,7.14f,11.19f),
											Mathf.Clamp (transform.position.z,-12.08f,-5.34f));
		// At the z lower bound gravity is switched off and z is pinned there; anywhere above it,
		// gravity is back on.
		if(transform.position.z<=-12.08f)
		{
			
			rb.useGravity = false;
			Vector3 pos = transform.position;
			pos.z = -12.08f;
			transform.position = pos;

		}
		
		else{
			rb.useGravity = true;
		}
		if(transform.rotation!=rightRot)
		transform.rotation = Quaternion.Lerp(transform.rotation, rightRot, 0.075f);
	}
	public virtual void OnCollisionEnter (Collision col){	

		if(col.collider.name=="Ground"){
			onGround = true;
			// The first collision with Ground is silent, and every later one plays audClips[1].
			if(checkSound==1){
				aud.clip = audClips[1];
				aud.Play();
			}
			checkSound=1;
			
		}
			
		if(col.gameObject.CompareTag("Ground")){
			onGround = true;
			Debug.Log("touched Ground");
		}
		if(col.collider.CompareTag("Enemy"))
		{
			
			// Only the x difference is kept. With the enemy at x 5 and the player at x 2 this
			// gives (-1,0,0), a push left; equal x normalizes to zero, so there is no push.
			Vector3 normalBounce = transform.position - col.gameObject.transform.position;
			// make sure the knockback only affects the x axis
			normalBounce = new Vector3(normalBounce.x,0,0);
			normalBounce.Normalize();
			// Velocity is zeroed so the impulse alone sets the knockback, whatever the speed was
			// before.
			rb.velocity = Vector3.zero;
			rb.angularVelocity = Vector3.zero;
			aud.clip = audClips[2];
			aud.Play();
			Debug.Log("HIT SOMETHING");
			if(col.collider.name=="motorBoatHitBox"){
				StartCoroutine( gc.DamagePlayer(20));
                rb.AddForce(normalBounce*motorBoatHit,ForceMode.Impulse); 
			}
			
			else if(col.collider.name=="Seagull"){
				Debug.Log("HIT A SEAGULL");
				StartCoroutine( gc.DamagePlayer(10));
                rb.AddForce(normalBounce*Seagull3Hit,ForceMode.Impulse); 
			}
			else if(col.collider.name=="Something2"){
				StartCoroutine( gc.DamagePlayer(10));
                rb.AddForce(normalBounce*Something2Hit,ForceMode.Impulse);
			}
			else{ 
				Debug.Log("HIT ANYTHING, A SEAGULL RIGHT NOW");
				
				StartCoroutine( gc.DamagePlayer(10));
                rb.AddForce(normalBounce*Seagull3Hit,ForceMode.Impulse);
			}
		}
	}
	
	public virtual void OnTriggerEnter (Collider col){	

		if(col.name=="Ground"){
			onGround = true;
			aud.clip = audClips[1];
			aud.Play();
		}
		if(col.name=="BlastZone"){
			StartCoroutine( gc.DamagePlayer(9999));
			// Disabling the component stops FixedUpdate movement, but the damage coroutine keeps
			// running because disabling a component does not stop its coroutines.
			this.enabled = false;
		}
	}
}
