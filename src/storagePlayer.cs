/*
 * Gives a display boat a landing sound. Start loads three clips from Resources, and each collision
 * with an object named Ground after the first plays the splash clip.
 */
using UnityEngine;

[System.Serializable]
public class storagePlayer : MonoBehaviour {
	
	private AudioSource aud;
	public AudioClip[] audClips;
	public bool onGround;
	
	public int checkSound;
	public int checkSound2;
	
	public virtual void Start () {
		checkSound = 0;
		checkSound2=0;
		onGround = true;
	
		aud = GetComponent<AudioSource>();
		audClips = new AudioClip[3];
		audClips[0] = Resources.Load("Audio/jump2",typeof(AudioClip)) as AudioClip;
		audClips[1] = Resources.Load("Audio/splash",typeof(AudioClip)) as AudioClip;
		audClips[2] = Resources.Load("Audio/hitWood2",typeof(AudioClip)) as AudioClip;
	}
	
	public virtual void Update () {
	}
	
	public virtual void OnCollisionEnter (Collision col){	

		if(col.collider.name=="Ground"){
			onGround = true;
			// The first Ground collision only sets checkSound, so the initial landing is silent.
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
		
	}
}
