/*
 * Runs one round. Start reads the selected character from the persistent data, raises its health
 * bar, spawns it and starts the fade-in plus the enemy and fish spawn loops. Update turns elapsed
 * level time into the score, tightens the spawn interval and obstacle speeds in time tiers, and on
 * zero health stops scoring and switches the music. Damage goes through DamagePlayer and
 * LerpDamage, and caught fish through GotFish. Losing saves the best score and fish totals and
 * reveals the result panel step by step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class gameController : MonoBehaviour 
{
	int playerNumber;
	public Image playerLB;

	private AudioSource aud;
	public AudioClip[] audClips;

	public GameObject restartBtn;
	public GameObject menuBtn;
	public Text result1;
	public Text result2;
	public Text result3;
	public GameObject finalScoreObj;
	Text finalScoreText;
	public float scoredPoints;
	bool keepScoring;

	public GameObject resultPanel;
	public Text scoreText;

	public GameObject panel;
	Image panelImage;

	public Slider playerHealth;
	public int playerHealthReal;
	public Text HealthText;
	public Transform startPos;
	GameObject playerObj;


	playerController playerCtrl;
	public gameResources resources;

	public Image pauseBtn;
	private bool paused;
	public GameObject pausePanel;

	public Transform[] enemiesSpawn;
	public Transform[] fishSpawn;
	public int enemyNumber;
	public int usableEnemies;

	public Image fillArea;
	Color32 hitColor;
	Color32 normalColor;

	public float fish1Count;
	public float fish2Count;
	public float fish3Count;

	public float fishTimeMin;
	public float fishTimeMax;
	dataPersistance storedData;

	int checkSong;

	advertiser advertiser;

	/// <summary>
	/// buoy reads these once in its Start, so a new tier only affects obstacles spawned after it.
	/// </summary>
	public float motorboatIncSpeed;
	public float buoyIncSpeed;
	public float seagullIncSpeed;

	/// <summary>
	/// Seconds SpawnEnemies waits between enemies; Update lowers it from 2.5 to 0.8 as time passes.
	/// </summary>
	public float spawnTime;

	void Start () 
	{
		spawnTime = 2.5f;
		motorboatIncSpeed = -3;
		buoyIncSpeed = -1;
		seagullIncSpeed = -3;


		storedData = GameObject.FindWithTag("dataPersistance").GetComponent<dataPersistance>();
		resources = GameObject.FindGameObjectWithTag("GameResources").GetComponent<gameResources>();
		this.advertiser = GameObject.FindWithTag("AddsManager").GetComponent<advertiser>();

		aud = GetComponent<AudioSource>();
		aud.Play();
		checkSong = 0;

		pausePanel.SetActive(false);
		playerNumber = storedData.selectedPlayer;
		// Characters 1 to 6 get 15, 30, 45, 60, 75 or 100 extra health; character 0 or any other
		// number keeps the inspector value.
		switch(playerNumber)
		{
		case 1:
			playerHealth.maxValue = playerHealth.value = playerHealth.value + 15;
			break;
		case 2:
			playerHealth.maxValue = playerHealth.value = playerHealth.value + 30;
			break;
		case 3:
			playerHealth.maxValue = playerHealth.value = playerHealth.value + 45;
			break;
		case 4:
			playerHealth.maxValue = playerHealth.value = playerHealth.value + 60;
			break;
		case 5:
			playerHealth.maxValue = playerHealth.value = playerHealth.value + 75;
			break;
		case 6:
			playerHealth.maxValue = playerHealth.value = playerHealth.value + 100;
			break;
		}


		panelImage = panel.GetComponent<Image>();
		playerObj = Instantiate(resources.characters[playerNumber], startPos.position, resources.characters[playerNumber].GetComponent<Transform>().rotation);
		playerLB.sprite = resources.characterSprites[playerNumber];
		playerCtrl = playerObj.GetComponent<playerController>();
		// The chained assignment sets value before maxValue, and the slider clamps value to its
		// old maximum, so this refills it: with value and maximum both 100, character 2 ends at
		// 130 of 130.
		playerHealth.value = playerHealth.maxValue;
		playerHealthReal = (int)playerHealth.value;
		HealthText.text = playerHealth.value.ToString();
		scoreText.text = "Score: " + 0;
		finalScoreText = finalScoreObj.GetComponent<Text>();

		paused = false;

		hitColor = new Color32(203, 91, 58, 255);
		normalColor = new Color32(58, 203, 71, 255);

		fish1Count = 0;
		fish2Count = 0;
		fish3Count = 0;

		scoredPoints = 0;
		keepScoring = true;

		StartCoroutine(backIn());
		StartCoroutine(SpawnEnemies());
		StartCoroutine(SpawnFish());
	}
	
	void Update () 
	{
		if (playerHealth.value <= 0)
		{
			keepScoring = false;
			StartCoroutine(LoseGame());
			// Update keeps seeing zero health every frame, so checkSong makes the lose clip start
			// only once.
			if (checkSong == 0)
			{
				aud.clip = audClips[1];
				aud.Play();
				checkSong = 1;
			}
		}

		// The score is seconds since the level loaded, frozen once health hits zero.
		if (keepScoring)
			scoredPoints = Time.timeSinceLevelLoad;

		scoreText.text = "Score: " + scoredPoints.ToString("f2");

		// Tiers are checked in rising order and each later one overwrites the earlier, so the
		// highest passed wins: at 65 seconds the 20, 40 and 60 blocks run and spawnTime ends at
		// 1.4.
		if (Time.timeSinceLevelLoad > 20)
		{
			spawnTime = 2.2f;
			motorboatIncSpeed = -3.5f;
			buoyIncSpeed = -1.5f;
			seagullIncSpeed = -3.5f;
		}

		if (Time.timeSinceLevelLoad > 40)
		{
			spawnTime = 1.7f;
			motorboatIncSpeed = -4;
			buoyIncSpeed = -2;
			seagullIncSpeed = -4;
		}

		if (Time.timeSinceLevelLoad > 60)
		{
			spawnTime = 1.4f;
			motorboatIncSpeed = -4.5f;
			buoyIncSpeed = -2.5f;
			seagullIncSpeed = -4.5f;
		}

		if (Time.timeSinceLevelLoad > 80)
		{
			spawnTime = 1f;
			motorboatIncSpeed = -5.5f;
			buoyIncSpeed = -3f;
			seagullIncSpeed = -5.5f;
		}

		if (Time.timeSinceLevelLoad > 100)
		{
			spawnTime = 0.8f;
			motorboatIncSpeed = -6.5f;
			buoyIncSpeed = -3.2f;
			seagullIncSpeed = -6.5f;
		}
	}

	public IEnumerator backIn()
	{
		while (panelImage.color.a > 0.5f) 
		{	
			panelImage.color = Color32.Lerp(panelImage.color, new Color32(0, 0, 0, 0), 0.035f);
			yield return null;
		}
		panel.SetActive(false);

	}

	public IEnumerator BlackOut()
	{
		Debug.Log ("Im in BlackOut");
		panel.SetActive(true);

		Image startPanelImg = panel.GetComponent<Image>();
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
		Application.LoadLevel(0);
	}

	public IEnumerator DamagePlayer(int damage)
	{
		// The target drops at once; the bar then steps down one point per frame, so overlapping
		// hits each lerp to their own target, and stops at the slider's minimum.
		playerHealthReal = playerHealthReal - damage;
		yield return StartCoroutine(LerpDamage(playerHealthReal));
	}

	public IEnumerator LerpDamage(int newHealth)
	{
		// Health 50 hit for 20 takes 20 frames, ending at 30, with the bar tinted and the hurt
		// sprite shown throughout.
		while (playerHealth.value > Mathf.Max(newHealth, playerHealth.minValue)) 
		{	
			playerHealth.value--;

			fillArea.color = hitColor;
			playerLB.sprite = resources.characterSpritesHurt[playerNumber];
			HealthText.text = playerHealth.value.ToString();
			yield return null;
		}
		fillArea.color = normalColor;
		playerLB.sprite = resources.characterSprites[playerNumber];
	}

	public IEnumerator LoseGame()
	{

		playerCtrl.enabled = false;
		resultPanel.SetActive(true);

		// Only a higher score replaces the best; Save then also writes the fish totals that
		// GotFish added to during the round.
		if (scoredPoints > storedData.maxScore)
			storedData.maxScore = scoredPoints;

		storedData.Save();
		yield return StartCoroutine(ObtainedStuff(Time.time));
	}



	public IEnumerator ObtainedStuff(float lossTime)
	{
		// After a 1.35-second pause, each fish count is written during its own 0.1-second window;
		// then the final score shows, and the buttons appear 0.5 seconds later.
		float result1End = lossTime + 1.45f;
		float result2End = lossTime + 1.55f;
		float result3End = lossTime + 1.65f;

		while (Time.time < lossTime + 1.35f)
		{
			yield return null;
		}

		while (Time.time < result1End)
		{
			result1.text = "x " + fish1Count.ToString();
			yield return null;
		}

		while (Time.time < result2End) 
		{	
			result2.text = "x " + fish2Count.ToString();
			yield return null;
		}

		while (Time.time < result3End)
		{	
			result3.text = "x " + fish3Count.ToString();
			yield return null;
		}

		finalScoreText.text = scoredPoints.ToString("f2");
		finalScoreObj.SetActive(true);

		float buttonsTime = Time.time + .5f;
		while (Time.time < buttonsTime) 
		{
			yield return null;
		}
		restartBtn.SetActive(true);
		menuBtn.SetActive(true);
	}

	public void TogglePause()
	{
		if (paused)
		{
			pausePanel.SetActive(false);
			pauseBtn.sprite = resources.sprites[1];
			paused = false;
			Time.timeScale = 1;
		}
		else
		{
			pausePanel.SetActive(true);
			pauseBtn.sprite = resources.sprites[0];
			paused = true;
			// A timeScale of 0 freezes scaled time, which halts the WaitForSeconds spawn loops and
			// the score taken from timeSinceLevelLoad.
			Time.timeScale = 0;
		}
	}


	public IEnumerator SpawnEnemies()
	{
		while (true) 
		{
			// usableEnemies bounds the pick, and the same index selects the prefab and its spawn
			// point, so enemiesSpawn needs an entry per usable enemy.
			enemyNumber = UnityEngine.Random.Range(0, usableEnemies);
			Instantiate(resources.enemies[enemyNumber], enemiesSpawn[enemyNumber].position, enemiesSpawn[enemyNumber].rotation);

			yield return new WaitForSeconds(spawnTime);
		}
	}

	public IEnumerator SpawnFish()
	{
		while (true) 
		{
			// Range(1, 11) gives 1 to 10, so fishes[0], [1] and [2] come 50%, 30% and 20% of the
			// time, all from the first spawn point.
			int randomNum = UnityEngine.Random.Range(1, 11);
			if (randomNum >= 1 && randomNum <= 5)
			{
				Instantiate(resources.fishes[0], fishSpawn[0].position, fishSpawn[0].rotation);
			}
			else if (randomNum >= 6 && randomNum <= 8)
			{
				Instantiate(resources.fishes[1], fishSpawn[0].position, fishSpawn[0].rotation);
			}
			else if (randomNum >= 9 && randomNum <= 10)
			{
				Instantiate(resources.fishes[2], fishSpawn[0].position, fishSpawn[0].rotation);
			}

			float waitTime = UnityEngine.Random.Range(fishTimeMin, fishTimeMax);
			yield return new WaitForSeconds(waitTime);
		}
	}

	/// <summary>
	/// Counts a catch for the result panel and in the persistent totals, which reach disk only when
	/// LoseGame calls Save; any type other than 1 to 3 is ignored.
	/// </summary>
	public void GotFish(int fishType)
	{
		Debug.Log("GOT A FISH!");
		if (fishType == 1)
		{
			fish1Count++;
			storedData.fishesAmount[0]++;
		}
		else if (fishType == 2)
		{
			fish2Count++;
			storedData.fishesAmount[1]++;
		}
		else if (fishType == 3)
		{
			fish3Count++;
			storedData.fishesAmount[2]++;
		}
	}

	public void BackToMenu()
	{
		StartCoroutine(BlackOut());
	}

	public void Restart()
	{
		Application.LoadLevel(1);
		this.advertiser.playedTimes++;
		this.advertiser.timeForAdd = true;
	}
}
