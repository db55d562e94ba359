/*
 * Shows the characters the player has unlocked. Start copies the saved unlock flags and
 * checkWhatYouHave packs them into a list. spawnWhatYouHave then keeps releasing a random
 * character from that list as a drifting figure, while backIn fades the start panel away.
 * BackToMenu runs BlackOut, which fades to black for 1.5 seconds and loads scene 0.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class creditsController : MonoBehaviour 
{
	dataPersistance storedData;
	gameResources resources;

	public GameObject startPanel;

	int[] obtainedPlayers; 
	int[] actualObjPlayers;
	int actualObjSize;

	public Transform obtainedPos;

	void Start () 
	{
		storedData = GameObject.FindWithTag("dataPersistance").GetComponent<dataPersistance>();
		resources = GameObject.FindGameObjectWithTag("GameResources").GetComponent<gameResources>();
		actualObjPlayers = new int [10];
		actualObjSize = 0;

		obtainedPlayers = storedData.obtainedPlayers;
		checkWhatYouHave();
		StartCoroutine(spawnWhatYouHave());
		StartCoroutine(backIn());
	}
	
	void Update () 
	{
		
	}

	public void BackToMenu(){
		// BlackOut loads the menu once the fade is done.
		StartCoroutine(BlackOut ());
	}

	public IEnumerator BlackOut()
	{
		Debug.Log ("Im in BlackOut");
		startPanel.SetActive (true);
		Image startPanelImg = startPanel.GetComponent<Image>();

		// Seconds since the fade began, so it lasts 1.5 seconds.
		float startTime = Time.time;
		float blackoutTime = 0;
		while (blackoutTime < 1.5f) 
		{ 
			startPanelImg.color = Color.Lerp(startPanelImg.color, Color.black, 0.035f);
			blackoutTime = Time.time - startTime;
			yield return null;
		}
		Debug.Log ("Im OUT of BlackOut");
		Application.LoadLevel (0);
	}

	public IEnumerator backIn()
	{
		Image startPanelImg = startPanel.GetComponent<Image>();

		// Each frame moves alpha 3.5% toward zero; the loop ends at half alpha and hides the panel
		// rather than waiting for full transparency.
		while (startPanelImg.color.a > 0.5f) 
		{
			startPanelImg.color = Color32.Lerp(startPanelImg.color, new Color32(0, 0, 0, 0), 0.035f);
			yield return null;
		}
		startPanel.SetActive (false);
	}

	public void checkWhatYouHave()
	{
		for (int a = 0; a < obtainedPlayers.Length; a++)
		{
			if (obtainedPlayers[a] == 1)
			{
				// Compacts the flags into indices: flags {1,0,1} give actualObjPlayers {0,2} and
				// actualObjSize 2.
				actualObjPlayers[actualObjSize] = a;
				actualObjSize++;
			}
		}
	}

	public IEnumerator spawnWhatYouHave()
	{
		while (true) 
		{
			// The integer Range excludes its upper bound, so only filled slots 0 to
			// actualObjSize-1 are drawn.
			int obtainedNumber = UnityEngine.Random.Range(0, actualObjSize);
			int actualNumber = actualObjPlayers[obtainedNumber];
			float waitTime = UnityEngine.Random.Range(5.3f, 6.5f);
			GameObject obtainedPlayer = Instantiate(resources.characters[actualNumber], obtainedPos.position, obtainedPos.rotation);
			playerController obtainedScript = obtainedPlayer.GetComponent<playerController>();
			Rigidbody obtainedRB = obtainedPlayer.GetComponent<Rigidbody>();
			Collider obtainedCollider = obtainedPlayer.GetComponent<Collider>();
			// The copy is only for show: its controller is removed, its collider becomes a trigger
			// and gravity is off, so it drifts left at 2.5 units per second without colliding or
			// falling.
			obtainedScript.enabled = false;
			Destroy(obtainedScript);
			obtainedCollider.isTrigger = true;
			obtainedRB.useGravity = false;
			obtainedRB.velocity = new Vector3(-2.5f, 0, 0);
			yield return new WaitForSeconds(waitTime);
		}
	}
}
