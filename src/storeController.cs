	/*
	 * Drives a character store screen: on Start it reads the saved fish counts, owned characters
	 * and selected index from the dataPersistance object, shows that character's model, marks its
	 * button, removes the locks of owned characters and fades the start panel away.
	 * ChangeShowingPlayer swaps the preview model and shows either a Select label or the fish and
	 * score cost for the given index. SelectPlayer then acts on whichever index was last
	 * previewed: it selects and saves an owned character, or buys an unowned one when the fish
	 * counts and best score meet its threshold. BackToMenu fades to black and loads scene 0.
	 */
	using UnityEngine;
	using UnityEngine.UI;
	using System.Collections;
	using System;

	[Serializable]
	public class storeController : MonoBehaviour {

		/*
		======================================
				Public Variables
		======================================
		*/
		public GameObject startPanel;	
		/// <summary>
		/// Indexed like resources.characters; the selection mark is parented to the button at
		/// playerNumber.
		/// </summary>
		public GameObject[] characterButtons;

		/// <summary>
		/// Position and rotation where every preview model is spawned.
		/// </summary>
		public Transform playerPos;
		
		/*
		======================================
				Private Variables
		======================================
		*/
		private GameObject playerObj;
		/// <summary>
		/// The single selection marker; SelectPlayer destroys the previous one before making a new
		/// one, so this script keeps at most one alive.
		/// </summary>
		private GameObject actualMark;

		private int playerNumber; // Numero del player dentro del array de characters en el gameResources.
		private int[] fishesAmount; //Cantidad de cada tipo de pescado.
		private int[] obtainedPlayers; //Variavle que guarda el estado de cada uno de los players (1, true ||0, false).

		/*
		======================================
				Text Conductors Variables
		======================================
		*/
		public Text fish1Text; // Texto que muestra la cantidad de pescados de tipo 1
		public Text fish2Text; 
		public Text fish3Text;
		public Text selectText;

		/*
		======================================
				Scripts Private Variables
		======================================
		*/
		private dataPersistance storedData; // Script que guarda la data del juego.
		private gameResources resources; //Script que guarda referencias a recursos del juego.

		/*
		======================================
				Locks Variables
		======================================
		*/
		public GameObject[] locks;
		/*
		======================================
				Cost Variables
		======================================
		*/
		public GameObject costObj;
		/// <summary>
		/// Cost labels inside costObj, filled by ChangeShowingPlayer from a hard-coded table;
		/// neededScore shows the best score required.
		/// </summary>
		public Text fish1CostText;
		public Text fish2CostText;
		public Text fish3CostText;
		public Text neededScore;
		
		
		// Use this for initialization
		public virtual void Start () {
			// Both tagged objects must exist in the scene: FindWithTag returns null otherwise and
			// the GetComponent call throws.
			storedData = GameObject.FindWithTag ("dataPersistance").GetComponent<dataPersistance> ();
			resources = GameObject.FindGameObjectWithTag ("GameResources").GetComponent<gameResources> ();
			
			// Loaded before any UI work, because every step below indexes these arrays with
			// playerNumber.
			playerNumber = storedData.selectedPlayer; // Datos del json.
			fishesAmount = storedData.fishesAmount;
			obtainedPlayers = storedData.obtainedPlayers;

			// Textos pescados.
			fish1Text.text = "x " + fishesAmount[0];
			fish2Text.text = "x " + fishesAmount[1];
			fish3Text.text = "x " + fishesAmount[2];
			
			// Character Show
			playerObj = Instantiate (resources.characters[playerNumber], playerPos.position, playerPos.rotation);
			// The preview only needs to be shown, so its playerController is disabled and none of
			// its Update logic runs in the store.
			playerController pController = playerObj.GetComponent<playerController> ();
			pController.enabled = false;

			// The cost panel stays hidden until an unowned character is previewed.
			costObj.active = false;
			// Funciones Start
			SelectPlayer ();
			checkLocks ();
			// SelectPlayer places the mark on the saved character and checkLocks clears owned
			// locks while backIn fades the cover panel away.
			StartCoroutine(backIn());
		}
		
		/// <summary>
		/// Replaces the preview model with character number and makes it the target for the next
		/// SelectPlayer call.
		/// </summary>
		public virtual void ChangeShowingPlayer(int number){
			Destroy (playerObj);
			playerObj = Instantiate (resources.characters[number], playerPos.position, playerPos.rotation);
			playerController pController = playerObj.GetComponent<playerController> ();
			pController.enabled = false;
			playerNumber = number;
			// Owned characters (flag 1) only offer Select; any other value shows the Buy! label
			// with a cost.
			if(obtainedPlayers[playerNumber] == 1){
				selectText.text = "Select";
				costObj.active = false;
			}else{
				selectText.text = "Buy!";
				costObj.active = true;
				// Index 0 has no row, and for it or any index above 6 the cost labels keep
				// whatever they last showed.
				if(playerNumber == 1){
					fish1CostText.text = "x 5";
					fish2CostText.text = "x 3";
					fish3CostText.text = "x 2";
					neededScore.text = " x 10.0";
				}else if(playerNumber == 2){
					fish1CostText.text = "x 10";
					fish2CostText.text = "x 6";
					fish3CostText.text = "x 4";
					neededScore.text = " x 20.0";
				}else if(playerNumber == 3){
					fish1CostText.text = "x 15";
					fish2CostText.text = "x 9";
					fish3CostText.text = "x 6";
					neededScore.text = " x 40.0";
				}else if(playerNumber == 4){
					fish1CostText.text = "x 25";
					fish2CostText.text = "x 17";
					fish3CostText.text = "x 13";
					neededScore.text = " x 70.0";
				}else if(playerNumber == 5){
					fish1CostText.text = "x 35";
					fish2CostText.text = "x 25";
					fish3CostText.text = "x 20";
					neededScore.text = " x 90.0";
				}else if(playerNumber == 6){
					fish1CostText.text = "x 50";
					fish2CostText.text = "x 38";
					fish3CostText.text = "x 32";
					neededScore.text = " x 120.0";
				}
			}
		}

		/// <summary>
		/// Each frame moves the panel colour 3.5% of the way to transparent black, so from alpha 1
		/// it reaches 0.5 after about 20 frames (0.965^20 ≈ 0.49).
		/// </summary>
		public virtual System.Collections.IEnumerator backIn (){
			Image startPanelImg = startPanel.GetComponent<Image> ();
			while (startPanelImg.color.a > 0.5f) {
				startPanelImg.color = Color32.Lerp(startPanelImg.color, new Color32(0, 0, 0, 0), 0.035f);
				yield return null;
			}
			// The fade stops at half alpha and the panel is then hidden at once instead of fading
			// out fully.
			startPanel.SetActive (false);
		}

		/// <summary>
		/// Shows the panel again and darkens it for 1.5 seconds before leaving the store.
		/// </summary>
		public virtual System.Collections.IEnumerator BlackOut (){
			Debug.Log ("Im in BlackOut");
			startPanel.SetActive (true);
			Image startPanelImg = startPanel.GetComponent<Image> ();
			// Seconds since the fade began, so it lasts 1.5 seconds.
			float startTime = Time.time;
			float blackoutTime = 0;
			while(blackoutTime < 1.5f){
				// A fixed 3.5% per frame makes the final darkness depend on frame rate: at 60 fps,
				// 90 frames leave about 4% of the gap to black (0.965^90 ≈ 0.04).
				startPanelImg.color = Color.Lerp(startPanelImg.color, Color.black, 0.035f);
				blackoutTime = Time.time - startTime;
				yield return null;
			}
			Debug.Log ("Im OUT of BlackOut");
			// Loads the scene with build index 0.
			Application.LoadLevel(0);
		}

		/// <summary>
		/// Works on playerNumber as set by Start or the last ChangeShowingPlayer call.
		/// </summary>
		public virtual void SelectPlayer (){
			if(obtainedPlayers[playerNumber] == 1){
				if (actualMark != null) {
					Destroy(actualMark);
				}
				// resources.Other[0] is the mark prefab; SetParent with false keeps its local
				// layout relative to the button instead of its world spot.
				actualMark = Instantiate (resources.Other[0], Vector3.zero, Quaternion.identity);
				RectTransform buttonRect = characterButtons [playerNumber].GetComponent<RectTransform> ();
				RectTransform markRect = actualMark.GetComponent<RectTransform> ();
				markRect.SetParent (buttonRect, false);
				costObj.active = false;
				// Saving the selection right away keeps it when the scene changes.
				storedData.selectedPlayer = playerNumber;
				storedData.Save();
			}else if(playerNumber == 1){
				// For example, with fish 7, 3, 2 and a best score of 12 the purchase goes through
				// and leaves 2, 0, 0; if any single check fails, nothing changes.
				if(fishesAmount[0] >= 5 && fishesAmount[1] >= 3 && fishesAmount[2] >= 2 && storedData.maxScore >= 10){
					fishesAmount[0] = fishesAmount[0] - 5;
					fishesAmount[1] = fishesAmount[1] - 3;
					fishesAmount[2] = fishesAmount[2] - 2;
					// The owned flag is set before Save, so the purchase persists.
					storedData.obtainedPlayers[playerNumber] = 1;
					selectText.text = "Select";
					storedData.Save();
					fish1Text.text = "x "+fishesAmount[0];
					fish2Text.text = "x "+fishesAmount[1];
					fish3Text.text = "x "+fishesAmount[2];
					costObj.active = false;
					Animator lockAnim = locks[playerNumber].GetComponent<Animator>();
					// A lock bought during this visit is animated open, while checkLocks destroys
					// locks that were already owned when the screen loaded.
					lockAnim.Play("opened");
				}
			}else if(playerNumber == 2){
				if(fishesAmount[0] >= 10 && fishesAmount[1] >= 6 && fishesAmount[2] >= 4 && storedData.maxScore >= 20){
					fishesAmount[0] = fishesAmount[0] - 10;
					fishesAmount[1] = fishesAmount[1] - 6;
					fishesAmount[2] = fishesAmount[2] - 4;
					selectText.text = "Select";
					storedData.obtainedPlayers[playerNumber] = 1;
					storedData.Save();
					fish1Text.text = "x "+fishesAmount[0];
					fish2Text.text = "x "+fishesAmount[1];
					fish3Text.text = "x "+fishesAmount[2];
					costObj.active = false;
					Animator lockAnim = locks[playerNumber].GetComponent<Animator>();
					lockAnim.Play("opened");
				}
			}else if(playerNumber == 3){
				if(fishesAmount[0] >= 15 && fishesAmount[1] >= 9 && fishesAmount[2] >= 6 && storedData.maxScore >= 40){
					fishesAmount[0] = fishesAmount[0] - 15;
					fishesAmount[1] = fishesAmount[1] - 9;
					fishesAmount[2] = fishesAmount[2] - 6;
					selectText.text = "Select";
					storedData.obtainedPlayers[playerNumber] = 1;
					storedData.Save();
					fish1Text.text = "x "+fishesAmount[0];
					fish2Text.text = "x "+fishesAmount[1];
					fish3Text.text = "x "+fishesAmount[2];
					costObj.active = false;
					Animator lockAnim = locks[playerNumber].GetComponent<Animator>();
					lockAnim.Play("opened");
				}
			}else if(playerNumber == 4){
				// Requires at least 25, 17 and 13 fish and a best score of 70.
				if(fishesAmount[0] >= 25 && fishesAmount[1] >= 17 && fishesAmount[2] >= 13 && storedData.maxScore >= 70){
					fishesAmount[0] = fishesAmount[0] - 20;
					fishesAmount[1] = fishesAmount[1] - 12;
					fishesAmount[2] = fishesAmount[2] - 8;
					selectText.text = "Select";
					storedData.obtainedPlayers[playerNumber] = 1;
					storedData.Save();
					fish1Text.text = "x "+fishesAmount[0];
					fish2Text.text = "x "+fishesAmount[1];
					fish3Text.text = "x "+fishesAmount[2];
					costObj.active = false;
					Animator lockAnim = locks[playerNumber].GetComponent<Animator>();
					lockAnim.Play("opened");
				}
			}else if(playerNumber == 5){
				if(fishesAmount[0] >= 35 && fishesAmount[1] >= 25 && fishesAmount[2] >= 20 && storedData.maxScore >= 90){
					fishesAmount[0] = fishesAmount[0] - 25;
					fishesAmount[1] = fishesAmount[1] - 15;
					fishesAmount[2] = fishesAmount[2] - 10;
					selectText.text = "Select";
					storedData.obtainedPlayers[playerNumber] = 1;
					storedData.Save();
					fish1Text.text = "x "+fishesAmount[0];
					fish2Text.text = "x "+fishesAmount[1];
					fish3Text.text = "x "+fishesAmount[2];
					costObj.active = false;
					Animator lockAnim = locks[playerNumber].GetComponent<Animator>();
					lockAnim.Play("opened");
				}
			}else if(playerNumber == 6){
				if(fishesAmount[0] >= 50 && fishesAmount[1] >= 38 && fishesAmount[2] >= 32 && storedData.maxScore >= 120){
					fishesAmount[0] = fishesAmount[0] - 30;
					fishesAmount[1] = fishesAmount[1] - 18;
					fishesAmount[2] = fishesAmount[2] - 12;
					selectText.text = "Select";
					storedData.obtainedPlayers[playerNumber] = 1;
					storedData.Save();
					fish1Text.text = "x "+fishesAmount[0];
					fish2Text.text = "x "+fishesAmount[1];
					fish3Text.text = "x "+fishesAmount[2];
					costObj.active = false;
					Animator lockAnim = locks[playerNumber].GetComponent<Animator>();
					lockAnim.Play("opened");
				}
			}
		}

		public virtual void BackToMenu(){
			StartCoroutine (BlackOut ());
		}

		/// <summary>
		/// The locks array is indexed like obtainedPlayers and must be at least as long as it, so
		/// every owned character's lock is destroyed.
		/// </summary>
		public virtual void checkLocks(){
			for(int i = 0; i < obtainedPlayers.Length; i++){
				if(obtainedPlayers[i] == 1){
					Destroy(locks[i]);
				}
			}
		}

		public virtual void reduceFishes(){
			
		}
	}
