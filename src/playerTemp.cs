/*
 * A keyboard-driven version of the player control. The Horizontal and Vertical axes move the boat
 * directly, and space jumps once per press while grounded. The same box clamp, floor rule and
 * rotation easing apply, with a narrower x range. Enemy colliders named Shark, motorBoatHitBox or
 * Buoy deal 10 damage through gameController and push the boat sideways along x.
 */
using UnityEngine;

[System.Serializable]
public class playerTemp : MonoBehaviour {
	public float Speed;
	private Animator anim;
	public bool onGround;
	public float acceleration;
	public float sliding;
	public float jump;
	private AudioSource aud;
	private movementBtn rightBtn;
	private movementBtn leftBtn;
	private movementBtn upBtn;
	private float HMove;
	private float VMove;
	Vector3 MovePerSecond;
	private Rigidbody rb;
	private gameController gc;
	Quaternion rightRot;
	public float buoyHit;
	public float sharkHit;
	public float motorBoatHit;
	private bool jumpPressed;
	
	public virtual void Start () {
		rightBtn = GameObject.FindWithTag("RightBtn").GetComponent<movementBtn>();
		leftBtn = GameObject.FindWithTag("LeftBtn").GetComponent<movementBtn>();
		upBtn = GameObject.FindWithTag("UpBtn").GetComponent<movementBtn>();
		gc = GameObject.FindWithTag("GameController").GetComponent<gameController>();
		onGround = true;
		HMove = 0;
		VMove = 0;
		rb =  GetComponent<Rigidbody>();
		rightRot = Quaternion.Euler(90,0,0);
	}
	
	public virtual void Update () {
		// The key is down for one rendered frame, which may run no physics step, so the press is
		// kept for the next FixedUpdate; a press while paused is not.
		if (Input.GetKeyDown("space") && Time.timeScale > 0)
			jumpPressed = true;
	}
	
	public virtual void FixedUpdate () {
	
		float h = Input.GetAxis("Horizontal");
		float v = Input.GetAxis("Vertical");
			
		
		// Motion scales with the axis values, Speed and the step length; with no input the
		// position is left unchanged.
		if (h!=0 || v!=0) {	
			MovePerSecond = new Vector3(h,0,v)*Speed*Time.deltaTime;
			transform.position+= MovePerSecond;
		}
		if (jumpPressed && onGround) {
            rb.AddForce(Vector3.forward*jump,ForceMode.Impulse);
			upBtn.active = false;
			onGround = false;
		}	
		// The flag is cleared every step, so a press that arrives while airborne is dropped rather
		// than saved for landing.
		jumpPressed = false;
		
		transform.position = new Vector3(Mathf.Clamp (transform.position.x,-8.65f,3.38f),
											Mathf.Clamp (transform.position.y,7.14f,11.19f),
											Mathf.Clamp (transform.position.z,-12.08f,-5.34f));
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
		// Eases the rotation 7.5% of the way back to Euler(90,0,0) each step, turning any tilt
		// back toward upright.
		if(transform.rotation!=rightRot)
		transform.rotation = Quaternion.Lerp(transform.rotation, rightRot, 0.075f);
	}
	public virtual void OnCollisionEnter (Collision col){	

		if(col.collider.name=="Ground")
			onGround = true;
			
		if(col.gameObject.CompareTag("Ground")){
			onGround = true;
			Debug.Log("touched Ground");
		}
		if(col.collider.CompareTag("Enemy"))
		{
			
			Vector3 normalBounce = transform.position - col.gameObject.transform.position;
			// make sure the knockback only affects the x axis
			normalBounce = new Vector3(normalBounce.x,0,0);
			normalBounce.Normalize();
			rb.velocity = Vector3.zero;
			rb.angularVelocity = Vector3.zero;
			// Other Enemy colliders still have velocity zeroed, but they deal no damage and give
			// no push.
			if(col.collider.name=="Shark"){
				StartCoroutine( gc.DamagePlayer(10));
                rb.AddForce(normalBounce*sharkHit,ForceMode.Impulse);
			}
			else if(col.collider.name=="motorBoatHitBox"){
				StartCoroutine( gc.DamagePlayer(10));
                rb.AddForce(normalBounce*motorBoatHit,ForceMode.Impulse);
			}
			else if(col.collider.name=="Buoy"){
				StartCoroutine( gc.DamagePlayer(10));
                rb.AddForce(normalBounce*buoyHit,ForceMode.Impulse);
			}
		}
	}
	
	public virtual void OnTriggerEnter (Collider col){	

		if(col.name=="Ground")
			onGround = true;
		// The BlastZone deals 9999 damage and disables this component, so the boat stops
		// responding to input.
		if(col.name=="BlastZone"){
			StartCoroutine( gc.DamagePlayer(9999));
			this.enabled = false;
		}
		
	}
}
