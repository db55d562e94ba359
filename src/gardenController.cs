/*
 * Spawns the characters the player owns and lets the mouse drag them around. Start reads the owned
 * flags from the dataPersistance object and the prefabs from gameResources, then setUpGarden
 * places one copy per owned slot and backIn fades the start panel out. Each frame, Update raycasts
 * from the mouse, grabs a Player-tagged object on click and moves it in x and z until the button
 * is released. BackToMenu fades to black and then loads scene 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using  System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;
using System;

[System.Serializable]
public class gardenController : MonoBehaviour {
	private dataPersistance storedData;
	private gameResources resources;
	private int[] obtainedPlayers;
	public float range = 100.0f;
	public GameObject pointedBoat;
	public Vector3 actualPoint;
	public GameObject startPanel;

	public virtual void Start () {
		storedData = GameObject.FindWithTag("dataPersistance").GetComponent<dataPersistance>();
		resources = GameObject.FindGameObjectWithTag("GameResources").GetComponent<gameResources>();
		obtainedPlayers = storedData.obtainedPlayers;
		setUpGarden();
		StartCoroutine( backIn());
	}
	
	public virtual void Update () {
		RaycastHit hit;
		Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		
		Debug.DrawRay(mouseRay.origin,mouseRay.direction * this.range,Color.green);
		
		
		if(Physics.Raycast(mouseRay,out hit,this.range))
		{
			
			// Every hit within range updates the drag target, so a held boat follows the cursor
			// over whatever surface lies under it.
			actualPoint=hit.point;
			if(hit.collider.gameObject.tag=="Player" && Input.GetMouseButtonDown(0))
			{
				Debug.Log("Hit a boat");
				pointedBoat= hit.collider.gameObject;
			}
		}
		
		if(pointedBoat!=null){
		Transform pBoatTransform =  pointedBoat.GetComponent<Transform>();
		// The boat keeps its own height and takes only x and z from the hit point.
		pBoatTransform.position = new Vector3(actualPoint.x,pBoatTransform.position.y,actualPoint.z);
		if(Input.GetMouseButtonUp(0)){
			pointedBoat=null;
			}
		}
		}
	public virtual void setUpGarden (){
		Debug.Log("setting up obtainables");
		Vector3 movX=new Vector3(4.30f,0,0);
		
		Vector3 startTwo = new Vector3(-5.8f, 7.8f, -13.54f);
		
		Vector3 movZ = new Vector3(0,0,-6.17f);
		Vector3 actualPos = startTwo;
		// Slot i of obtainedPlayers chooses prefab i of resources.characters, and only slots equal
		// to 1 spawn.
		for (int i = 0; i < obtainedPlayers.Length; i++){
			Debug.Log("Obtainable number "+i.ToString());
			if (obtainedPlayers[i]==1){
				Debug.Log("Got this one!");
				GameObject gob = Instantiate(resources.characters[i],actualPos, Quaternion.identity);
				// Four copies fit in a row, at x -5.8, -1.5, 2.8 and 7.1. Once x reaches 7.1, the
				// next copy goes back to x -5.8 at z -13.54 + 6.17 = -7.37.
				if(actualPos.x<3)
				{
					actualPos+=movX;	
				}
				else{
					actualPos = startTwo;
					actualPos -= movZ;
				}
				playerController pc = gob.GetComponent<playerController>();
				Transform gobTransform = gob.GetComponent<Transform>();
				Rigidbody gobRb = gob.GetComponent<Rigidbody>();
				Collider gobCol = gob.GetComponent<Collider>();
				// The added storagePlayer plays the landing sounds, and the removed
				// playerController no longer moves the copy from input.
				gob.AddComponent(typeof(storagePlayer));
				pc.enabled= false;
				Destroy(pc);
				gobTransform.eulerAngles = gobTransform.eulerAngles + new Vector3(90,0,0);
				gobTransform.localScale*=1.2f;
				
				
			}
		}
	}
	public virtual IEnumerator backIn(){
		Image startPanelImg = startPanel.GetComponent<Image>();
		// Each frame moves the colour 3.5% of the way to transparent. Starting from alpha 1, it
		// drops past 0.5 after about 20 frames, so the fade's length depends on frame rate.
		while(startPanelImg.color.a>0.5f){
		startPanelImg.color = Color32.Lerp(startPanelImg.color, new Color32(0,0,0,0), 0.035f);
		
		yield return null;
		
		}
		startPanel.SetActive(false);
	}
	public virtual IEnumerator BlackOut(){
		Debug.Log("Im in BlackOut");
		startPanel.SetActive(true);
		
		Image startPanelImg = startPanel.GetComponent<Image>();
		
		// Seconds since the fade began, so it lasts 1.5 seconds.
		float startTime = Time.time;
		float blackoutTime = 0;
		while(blackoutTime<1.5f)
		{
		startPanelImg.color = Color.Lerp(startPanelImg.color, Color.black, 0.035f);
		blackoutTime = Time.time - startTime;

		yield return null;
		}
		Debug.Log("Im OUT of BlackOut");
		Application.LoadLevel(0);
	}
	public virtual void BackToMenu(){
		StartCoroutine( BlackOut() );
	}
}
