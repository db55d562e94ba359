/*
 * Runs the menu scene. Start spawns the selected character as a still display at playerPos, shows
 * the stored best score to two decimals and plays the fade-in. ChangeScene, called by menuBtn,
 * plays the fade-out and then loads the requested scene. Both fades use startPanelAnim, which
 * Start assigns before it starts backIn.
 */
using UnityEngine;
using System.Collections;
using  System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;

[System.Serializable]
public class menuController : MonoBehaviour {
	public GameObject panel;
	private Image panelImage;
	public float blackoutTime;
	public Text score;
	public GameObject startPanel;
	public Animator startPanelAnim;
	private dataPersistance storedData;
	private gameResources resources;
	public Transform playerPos;
	private GameObject playerObj;
	private int selectedPlayer;
	
	
	
	
	
	
	public virtual void Start () {
		storedData = GameObject.FindWithTag("dataPersistance").GetComponent<dataPersistance>();
		resources = GameObject.FindGameObjectWithTag("GameResources").GetComponent<gameResources>();
		selectedPlayer = storedData.selectedPlayer;
		
		playerObj = Instantiate(resources.characters[selectedPlayer], playerPos.position, playerPos.rotation);
		playerObj.active = false;
		Transform playerT  = playerObj.GetComponent<Transform>();
		playerT.localScale *= 1.3f;
		panelImage = panel.GetComponent<Image>();
		score.text = storedData.maxScore.ToString("f2");
		startPanelAnim = startPanel.GetComponent<Animator>();
		
		// Disabling playerController keeps its Start and FixedUpdate from running, so the display
		// copy never looks up the movement buttons or the game controller.
		playerController playerPC = playerObj.GetComponent<playerController>();
		playerPC.enabled = false;
		AudioSource playerAS = playerObj.GetComponent<AudioSource>();
		playerAS.enabled= false;
		Destroy(playerAS);
		playerObj.active = true;
		

		StartCoroutine( backIn());
		
	}
	
	public virtual void Update () {
	}
	
	public virtual void ChangeScene (int sceneNumber){
		Debug.Log("Play function activated");
		StartCoroutine( blackOut(sceneNumber));
	}
	
	public virtual IEnumerator blackOut (int sceneNumber){
		Debug.Log("Im in BlackOut");
		startPanel.SetActive(true);
		// Waits half a second of scaled game time so the blackOut animation shows before the scene
		// loads.
		float blackOutTime = Time.time+0.5f;		
		startPanelAnim.Play ("blackOut");
		while(Time.time<blackOutTime){
			
			yield return null;
			
		}
		Debug.Log("Im OUT of BlackOut");
		Application.LoadLevel(sceneNumber);
	}
	public virtual IEnumerator backIn (){
		float backInTime = Time.time + 0.5f;
		startPanelAnim.Play("backIn");
		while(Time.time<backInTime){
			
			yield return null;
			
		}
		
		startPanel.SetActive(false);
	}
	
}
