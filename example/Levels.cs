// The host's part: the content of the game's five levels, built in code (names, tags, components,
// inspector values), with blank placeholder sprites and clips and the clicks each level wires.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Levels
{
	/// <summary>
	/// Maps an object name to the action Game.Pointer runs on "press".
	/// </summary>
	public static readonly Dictionary<string, Action> clicks = new Dictionary<string, Action>();
	const float water = -12.08f;

	public static void Build(int level)
	{
		// Cleared first so that a click wired by an earlier level cannot reach a controller
		// LoadLevel has already removed.
		clicks.Clear();
		// A level number outside 0 to 4 builds nothing.
		switch (level)
		{
			case 0: Menu(); break;
			case 1: Play(); break;
			case 2: Store(); break;
			case 3: Storage(); break;
			case 4: Credits(); break;
		}
	}

	static void Menu()
	{
		// The menu is the only level that builds the data, resource and advertiser objects.
		Obj("dataPersistance", tag: "dataPersistance").AddComponent<dataPersistance>();
		GameResources();
		Obj("advertiser", tag: "AddsManager").AddComponent<advertiser>();
		var menu = Obj("menuController", tag: "MenuController").AddComponent<menuController>();
		menu.panel = Picture("Panel", Color.white).gameObject;
		menu.score = Label("BestScore");
		menu.startPanel = Obj("StartPanel");
		menu.startPanel.AddComponent<Animator>();
		menu.playerPos = Obj("PlayerPos", new Vector3(0, 9, water)).transform;
		// None of these four names is put in clicks, so pressing one runs only its pointer
		// handlers. The hover and click clips are passed in that order.
		foreach (string name in new[] { "Play", "Shop", "Storage", "Credits" })
		{
			GameObject button = Obj(name);
			button.AddComponent<AudioSource>();
			button.AddComponent<menuBtn>().audClips = Clips("hover", "click");
		}
		Ground(-12.55f);
		var bg = Obj("Background", new Vector3(0, 20, -9)).AddComponent<scrollableBG>();
		bg.scrollSpeed = 1;
		bg.backgroundSize = 20;
	}

	static void GameResources()
	{
		var res = Obj("gameResources", tag: "GameResources").AddComponent<gameResources>();
		// Prefabs sit under an inactive holder, so they are not live.
		GameObject prefabs = Obj("Prefabs", parent: res.gameObject, active: false);
		// The boats, portraits and hurt portraits line up by index: Boat3, portrait3 and hurt3 all
		// sit at index 3 of their arrays.
		res.characters = Enumerable.Range(0, 7).Select(i => Boat(i, prefabs)).ToArray();
		res.characterSprites = Enumerable.Range(0, 7).Select(i => new Sprite { name = "portrait" + i }).ToArray();
		res.characterSpritesHurt = Enumerable.Range(0, 7).Select(i => new Sprite { name = "hurt" + i }).ToArray();
		res.sprites = new[] { new Sprite { name = "resumeIcon" }, new Sprite { name = "pauseIcon" } };

		GameObject motorBoat = Enemy("motorBoat", prefabs, "Untagged", new Vector3(2, 1, 0.3f));
		// The root's trigger lets the destroyer remove the whole boat; the hit box is the child.
		motorBoat.GetComponent<BoxCollider>().isTrigger = true;
		// The hit box child carries the Enemy tag and has the same size as the root's trigger box.
		Box(Obj("motorBoatHitBox", tag: "Enemy", parent: motorBoat), new Vector3(2, 1, 0.3f));
		// Only motorBoat's root stays Untagged; Seagull and the buoy carry the Enemy tag on the
		// root itself.
		res.enemies = new[] { motorBoat, Enemy("Seagull", prefabs, "Enemy", new Vector3(1, 1, 0.3f)),
			Enemy("TinyLightBuoy2", prefabs, "Enemy", new Vector3(0.8f, 1, 0.3f)) };

		// All three fish move at speed -2.5, and each gets its own got-fish object under the
		// inactive holder. Only fish3 also gets an Animator.
		GameObject one = Fish("fish1", prefabs), two = Fish("fish2", prefabs), three = Fish("fish3", prefabs);
		var f1 = one.AddComponent<fish1>();
		f1.speed = -2.5f;
		f1.gotFish = GotFish("gotFish1", prefabs);
		var f2 = two.AddComponent<fish2>();
		f2.speed = -2.5f;
		f2.gotFish = GotFish("gotFish2", prefabs);
		var f3 = three.AddComponent<fish3>();
		f3.speed = -2.5f;
		f3.gotFish = GotFish("gotFish3", prefabs);
		f3.anim = three.AddComponent<Animator>();
		res.fishes = new[] { one, two, three };
		// Mark gets a RectTransform and sits under the inactive holder, so it is not live either.
		res.Other = new[] { Rect("Mark", Vector3.zero, prefabs) };
	}

	static GameObject Boat(int i, GameObject prefabs)
	{
		// Speed grows with the index, from 8 for Boat0 to 14 for Boat6. Every other value is the
		// same for each boat.
		GameObject boat = Obj("Boat" + i, tag: "Player", parent: prefabs);
		boat.transform.rotation = Quaternion.Euler(90, 0, 0);
		var pc = boat.AddComponent<playerController>();
		pc.Speed = 8 + i;
		pc.acceleration = pc.sliding = pc.fastfall = 0.1f;
		pc.jump = 8;
		pc.motorBoatHit = pc.Seagull3Hit = pc.Something2Hit = 2;
		// The clip order is jump, splash, hitWood.
		pc.audClips = Clips("jump", "splash", "hitWood");
		boat.AddComponent<Rigidbody>().drag = 1;
		boat.AddComponent<AudioSource>();
		Box(boat, new Vector3(1.6f, 1, 1));
		return boat;
	}

	static GameObject Enemy(string name, GameObject prefabs, string tag, Vector3 size)
	{
		// Enemies have gravity off, a buoy script and a solid box of the given size.
		GameObject enemy = Obj(name, tag: tag, parent: prefabs);
		enemy.AddComponent<Rigidbody>().useGravity = false;
		enemy.AddComponent<buoy>();
		Box(enemy, size);
		return enemy;
	}

	static GameObject Fish(string name, GameObject prefabs)
	{
		GameObject fish = Obj(name, parent: prefabs);
		fish.AddComponent<Rigidbody>().useGravity = false;
		// Fish get a trigger box, unlike the solid boxes of the enemies and boats.
		Box(fish, new Vector3(0.6f, 1, 0.3f), true);
		return fish;
	}

	static GameObject GotFish(string name, GameObject prefabs)
	{
		GameObject got = Obj(name, parent: prefabs);
		// The disappear script is handed the Renderer on its own object.
		got.AddComponent<disappear>().render = got.AddComponent<Renderer>();
		return got;
	}

	static void Play()
	{
		var gc = Obj("gameController", tag: "GameController").AddComponent<gameController>();
		gc.audClips = Clips("gameMusic", "loseMusic");
		// The controller's AudioSource starts loaded with audClips[0], which is gameMusic.
		gc.gameObject.AddComponent<AudioSource>().clip = gc.audClips[0];
		gc.playerLB = Picture("Portrait", Color.white);
		gc.panel = Picture("Panel", Color.black).gameObject;
		gc.scoreText = Label("Score");
		gc.playerHealth = Obj("Health").AddComponent<Slider>();
		// Health starts full, at 100 of 100.
		gc.playerHealth.maxValue = 100;
		gc.playerHealth.value = 100;
		gc.HealthText = Label("HealthText");
		gc.fillArea = Picture("Fill", new Color32(58, 203, 71, 255));
		gc.pauseBtn = Picture("Pause", Color.white);
		// Pause, Restart and Menu clicks call the controller directly. Restart and Menu start
		// inactive, and Find sees only live objects, so pressing them prints "no live object"
		// until they are shown.
		clicks["Pause"] = gc.TogglePause;
		gc.pausePanel = Obj("PausePanel");
		// The result panel and everything under it start hidden. Restart, Menu and FinalScore are
		// also inactive themselves, so showing the panel alone leaves them hidden.
		gc.resultPanel = Obj("ResultPanel", active: false);
		gc.result1 = Label("Result1", gc.resultPanel);
		gc.result2 = Label("Result2", gc.resultPanel);
		gc.result3 = Label("Result3", gc.resultPanel);
		gc.finalScoreObj = Label("FinalScore", gc.resultPanel).gameObject;
		gc.finalScoreObj.SetActive(false);
		gc.restartBtn = Obj("Restart", parent: gc.resultPanel, active: false);
		clicks["Restart"] = gc.Restart;
		gc.menuBtn = Obj("Menu", parent: gc.resultPanel, active: false);
		clicks["Menu"] = gc.BackToMenu;
		gc.startPos = Obj("StartPos", new Vector3(-2, 9, water)).transform;
		// There are three enemy spawns at 14 along x: two at water depth, and the middle one at
		// -10.6, which is 1.48 above it.
		gc.enemiesSpawn = new[] { water, -10.6f, water }.Select(z => Obj("EnemySpawn", new Vector3(14, 9, z)).transform).ToArray();
		gc.fishSpawn = new[] { Obj("FishSpawn", new Vector3(14, 9, water)).transform };
		gc.usableEnemies = 3;
		gc.fishTimeMin = 3;
		gc.fishTimeMax = 6;
		// Each movement button is named and tagged the same, for example RightBtn.
		foreach (string tag in new[] { "RightBtn", "LeftBtn", "UpBtn", "DownBtn" })
			Obj(tag, tag: tag).AddComponent<movementBtn>();
		Ground(-12.55f);
		// Two trigger volumes sit left of the play area: BlastZone spans x -18.4 to -16.4, and the
		// larger Destroyer spans x -24 to -20.
		Box(Obj("BlastZone", new Vector3(-17.4f, 9, -9)), new Vector3(2, 10, 12), true);
		GameObject end = Obj("Destroyer", new Vector3(-22, 9, -9));
		end.AddComponent<destroyer>();
		Box(end, new Vector3(4, 10, 12), true);
		// Something2 is built directly in the level rather than from a prefab; it is tagged Enemy
		// and has randomMove and a solid box.
		GameObject wanderer = Obj("Something2", new Vector3(3.5f, 9, water), "Enemy");
		wanderer.AddComponent<Rigidbody>().useGravity = false;
		wanderer.AddComponent<randomMove>();
		Box(wanderer, new Vector3(1, 1, 0.3f));
		if (Game.keyboard)
			Obj("Keyboard").AddComponent<keyboardDriver>();
	}

	static void Store()
	{
		var store = Obj("storeController").AddComponent<storeController>();
		store.startPanel = Picture("StartPanel", Color.black).gameObject;
		store.playerPos = Obj("PlayerPos", new Vector3(0, 9, water)).transform;
		// The seven character buttons form a row 100 apart on x, from Character0 at 0 to
		// Character6 at 600, and have no parent.
		store.characterButtons = Enumerable.Range(0, 7).Select(i => Rect("Character" + i, new Vector3(100 * i, 0, 0), null)).ToArray();
		store.locks = new GameObject[7];
		for (int i = 0; i < 7; i++)
		{
			// A C# for loop shares i across iterations, so each lambda needs its own copy; without
			// it every click would see 7.
			int number = i;
			clicks["Character" + i] = () => store.ChangeShowingPlayer(number);
			// Each lock is a child of its character button and holds an Animator.
			store.locks[i] = Obj("Lock" + i, parent: store.characterButtons[i]);
			store.locks[i].AddComponent<Animator>();
		}
		store.fish1Text = Label("Fish1");
		store.fish2Text = Label("Fish2");
		store.fish3Text = Label("Fish3");
		store.selectText = Label("Select");
		clicks["Select"] = store.SelectPlayer;
		store.costObj = Obj("Cost");
		// The cost labels sit under Cost, so hiding Cost hides them all.
		store.fish1CostText = Label("Fish1Cost", store.costObj);
		store.fish2CostText = Label("Fish2Cost", store.costObj);
		store.fish3CostText = Label("Fish3Cost", store.costObj);
		store.neededScore = Label("NeededScore", store.costObj);
		GameObject back = Obj("Back");
		clicks["Back"] = store.BackToMenu;
		back.AddComponent<AudioSource>();
		back.AddComponent<soundBtn>().audClips = Clips("hover", "click");
		Ground(-12.55f);
	}

	static void Storage()
	{
		var garden = Obj("gardenController").AddComponent<gardenController>();
		garden.startPanel = Picture("StartPanel", Color.black).gameObject;
		// Screen (220, 124) is over the first boat; the view is 21 by 16 units.
		Obj("Camera", new Vector3(-1, 0, -9), "MainCamera").AddComponent<Camera>().orthographicSize = 8;
		// The storage ground lies lower than in the menu and game, with its top at -14.2.
		Ground(-14.2f);
		// A solid backdrop box, 60 wide and 30 deep in z, centred at y 20.
		Box(Obj("Backdrop", new Vector3(0, 20, -9)), new Vector3(60, 1, 30));
		// The storage and credits Back objects carry no components; only their clicks entry makes
		// pressing them do anything.
		Obj("Back");
		clicks["Back"] = garden.BackToMenu;
	}

	static void Credits()
	{
		var credits = Obj("creditsController").AddComponent<creditsController>();
		credits.startPanel = Picture("StartPanel", Color.black).gameObject;
		credits.obtainedPos = Obj("ObtainedPos", new Vector3(10, 9, -9)).transform;
		Obj("Back");
		clicks["Back"] = credits.BackToMenu;
	}

	/// <summary>
	/// Parents without keeping world position and then sets localPosition, so at is relative to the
	/// parent, or in world space when there is none. For example, at (1,0,0) under a parent at
	/// (5,0,0) lands at world (6,0,0). SetActive comes last.
	/// </summary>
	static GameObject Obj(string name, Vector3 at = default, string tag = "Untagged", GameObject parent = null, bool active = true)
	{
		var g = new GameObject(name) { tag = tag };
		g.transform.SetParent(parent?.transform, false);
		g.transform.localPosition = at;
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// Unlike Obj, this keeps the default tag and never calls SetActive, so the object stays
	/// active.
	/// </summary>
	static GameObject Rect(string name, Vector3 at, GameObject parent)
	{
		var g = new GameObject(name, typeof(RectTransform));
		g.transform.SetParent(parent?.transform, false);
		g.transform.localPosition = at;
		return g;
	}

	static void Box(GameObject g, Vector3 size, bool trigger = false)
	{
		var box = g.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
	}

	/// <summary>
	/// The box is centred one unit below top and is two deep in z, so its top face is at top:
	/// -12.55 gives a centre of -13.55 and a span from -14.55 to -12.55.
	/// </summary>
	static void Ground(float top)
	{
		Box(Obj("Ground", new Vector3(0, 9, top - 1), "Ground"), new Vector3(60, 10, 2));
	}

	static Text Label(string name, GameObject parent = null) => Obj(name, parent: parent).AddComponent<Text>();

	static Image Picture(string name, Color color)
	{
		var image = Obj(name).AddComponent<Image>();
		image.color = color;
		return image;
	}

	/// <summary>
	/// Makes blank clips named in the given order. Play relies on index 0 being gameMusic, so the
	/// order is part of the wiring.
	/// </summary>
	static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip { name = n }).ToArray();
}

// The start option keyboard: on the game level, playerTemp drives the boat in place of playerController.
class keyboardDriver : MonoBehaviour
{
	/// <summary>
	/// Needs a live object tagged Player by its first Update; the prefab boats under the inactive
	/// holder are not found. It disables playerController and adds playerTemp, copying Speed and
	/// jump and using motorBoatHit for all three hit values. Clearing enabled at the end stops
	/// further Updates, so the swap happens once.
	/// </summary>
	void Update()
	{
		var pc = GameObject.FindWithTag("Player").GetComponent<playerController>();
		pc.enabled = false;
		var temp = pc.gameObject.AddComponent<playerTemp>();
		temp.Speed = pc.Speed;
		temp.jump = pc.jump;
		temp.motorBoatHit = temp.buoyHit = temp.sharkHit = pc.motorBoatHit;
		enabled = false;
	}
}
