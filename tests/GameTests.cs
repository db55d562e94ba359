/*
 * Drives the game through Session's typed commands, one test per feature: menus and level loads,
 * saving, boat controls, enemies, fish, difficulty, losing, pause, restart with ads, store,
 * storage, credits, scrolling backgrounds and the keyboard option. Each test starts with a new
 * Session, which clears the kept singletons and sends saves to a new folder. Tests that open a
 * second Session on the same folder read back what the first one wrote. Waits are in seconds of
 * game time, so lengthening a fade or delay in the game means raising the waits here.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each thing the game does, through the example's levels and the stand-in's frame loop.
public class GameTests
{
	/// <summary>
	/// Tags of the objects that must survive level loads as single instances; the first test looks
	/// each one up before and after a round trip to the Shop.
	/// </summary>
	static readonly string[] keptTags = { "dataPersistance", "GameResources", "AddsManager" };

	[Fact]
	public void Start_makes_the_kept_objects_once()
	{
		var s = new Session();
		Assert.Equal(0, Application.loadedLevel);
		GameObject[] kept = keptTags.Select(GameObject.FindWithTag).ToArray();
		// Shop and then Back load another level and then level 0 again, so the kept objects go
		// through two loads; the waits let each load finish.
		s.Do("press Shop", "wait 1", "press Back", "wait 1.6");
		Assert.Equal(0, Application.loadedLevel);
		// Each tag must still find the same instance, with no duplicate made when the menu starts
		// again.
		Assert.Equal(kept, keptTags.Select(GameObject.FindWithTag));
		Assert.All(keptTags, tag => Assert.Single(Engine.Live(), g => g.CompareTag(tag)));
	}

	[Fact]
	public void Progress_is_saved_and_read_back()
	{
		var s = new Session();
		// First-run values: only boat 0 owned, no fish and no best score.
		Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0 }, Session.Data.obtainedPlayers);
		Assert.Equal(new int[3], Session.Data.fishesAmount);
		Assert.Equal(0, Session.Data.maxScore);
		Session.Data.fishesAmount[1] = 4;
		Session.Data.maxScore = 12.5f;
		Session.Data.Save();
		Assert.True(File.Exists(Path.Combine(s.folder, "playerInfo.dat")));

		// The new Session clears the kept instance, so Data here is what was read back from
		// playerInfo.dat.
		new Session(s.folder);
		Assert.Equal(new[] { 0, 4, 0 }, Session.Data.fishesAmount);
		Assert.Equal(12.5f, Session.Data.maxScore);
	}

	[Fact]
	public void Menu_shows_the_best_score_and_boat_and_its_buttons_load_the_levels()
	{
		var s = new Session();
		Session.Data.maxScore = 12.5f;
		Session.Data.selectedPlayer = 2;
		Session.Data.Save();
		foreach ((string button, int level) in new[] { ("Play", 1), ("Shop", 2), ("Storage", 3), ("Credits", 4) })
		{
			// A fresh start for each button, so every load begins from the menu with the saved
			// score and boat.
			s = new Session(s.folder);
			// 12.5 is shown with two decimals as 12.50.
			Assert.Equal("12.50", Session.Get<Text>("BestScore").text);
			Assert.NotNull(Session.Find("Boat2(Clone)"));
			s.Do("enter " + button);
			Assert.Equal("hover", Session.Get<AudioSource>(button).clip.name);
			s.Do("press " + button);
			Assert.Equal("click", Session.Get<AudioSource>(button).clip.name);
			// A press starts the blackOut fade, and 0.52 s later the button's level is loaded:
			// Play 1, Shop 2, Storage 3, Credits 4.
			Assert.Equal("blackOut", Session.Get<Animator>("StartPanel").state);
			s.Do("wait 0.52");
			Assert.Equal(level, Application.loadedLevel);
		}
	}

	/// <summary>
	/// Character 0 starts with 100 health, character 1 with 115 and character 6 with 200; the
	/// slider and its text both show that value.
	/// </summary>
	[Theory]
	[InlineData(0, 100)]
	[InlineData(1, 115)]
	[InlineData(6, 200)]
	public void Game_starts_with_health_by_character(int character, float health)
	{
		var s = new Session();
		Session.Data.selectedPlayer = character;
		s.Do("press Play", "wait 0.52");
		Assert.Equal(health, Session.Get<Slider>("Health").value);
		Assert.Equal(health.ToString(), Session.Get<Text>("HealthText").text);
		Assert.Equal(Session.Find("StartPos").transform.position.x, Session.Find("Boat" + character + "(Clone)").transform.position.x);
		Assert.Equal("portrait" + character, Session.Get<Image>("Portrait").sprite.name);
		// Right after the load the fade panel is still at least half opaque, and one second later
		// it has been destroyed.
		Assert.InRange(Session.Get<Image>("Panel").color.a, 0.5f, 1f);
		s.Do("wait 1");
		Assert.Null(Session.Find("Panel"));
		// The score counts the seconds since the level loaded, with two decimals: at 1.5 s it
		// reads "Score: 1.50".
		Assert.Equal("Score: " + Time.timeSinceLevelLoad.ToString("f2"), Session.Get<Text>("Score").text);
	}

	[Fact]
	public void Buttons_move_jump_and_fall_within_the_bounds()
	{
		var s = new Session();
		s.Play();
		Transform boat = Session.Find("Boat0(Clone)").transform;
		float x = boat.position.x;
		s.Do("down RightBtn", "wait 0.5");
		Assert.True(boat.position.x > x);
		s.Do("up RightBtn", "down UpBtn");
		Assert.Equal("jump", Session.Get<AudioSource>("Boat0(Clone)").clip.name);
		// Release Up, rise for 0.3 s, then press Up again while still airborne.
		s.Do("up UpBtn", "wait 0.3", "down UpBtn", "wait 0.1");
		// In the air the press waits: no second jump.
		Assert.True(Session.Get<movementBtn>("UpBtn").active);
		s.Do("up UpBtn");
		// A jump with nothing held is timed against one with Down held in the air; holding Down
		// must land in fewer frames.
		int plain = FramesToLand(s, "wait 0");
		int fast = FramesToLand(s, "down DownBtn");
		Assert.True(fast < plain);
		Assert.Equal("splash", Session.Get<AudioSource>("Boat0(Clone)").clip.name);
		// Landing plays splash and leaves the boat at the water line, z about -12.08.
		Assert.Equal(-12.08f, boat.position.z, 0.05f);
	}

	/// <summary>
	/// Jumps, runs the given command while the boat is airborne, counts frames until
	/// playerController.onGround is set, then releases Down; the count starts after the command.
	/// </summary>
	static int FramesToLand(Session s, string whileInTheAir)
	{
		var pc = Session.Get<playerController>("Boat0(Clone)");
		s.Do("down UpBtn", "up UpBtn", whileInTheAir);
		int frames = 0;
		for (; !pc.onGround; frames++)
			Engine.Frame();
		s.Do("up DownBtn");
		return frames;
	}

	[Fact]
	public void Enemies_spawn_at_their_point_drift_left_and_are_destroyed()
	{
		var s = new Session();
		s.Play();
		gameController gc = Session.Controller;
		// The first enemy is the prefab picked by gc.enemyNumber from the resource list.
		GameObject first = Session.Find(Session.Resources.enemies[gc.enemyNumber].name + "(Clone)");
		float speed = first.GetComponent<buoy>().speed;
		// TinyLightBuoy2 drifts at -1 and the other enemies at -3.
		Assert.Equal(first.name == "TinyLightBuoy2(Clone)" ? -1 : -3, speed);
		Assert.Equal(gc.enemiesSpawn[gc.enemyNumber].position.z, first.transform.position.z, 0.1f);
		// Spawned at x 14, it moves at its speed from the load on: with speed -3 at 1.5 s, x is 14
		// - 4.5 = 9.5.
		Assert.Equal(14 + speed * Time.timeSinceLevelLoad, first.transform.position.x, 0.1f);

		// Sampled every 0.1 s for five seconds, Something2 stays within x 1.6 to 5.59 and does
		// move.
		Transform wanderer = Session.Find("Something2").transform;
		var lane = Enumerable.Range(0, 50).Select(_ => { s.Do("wait 0.1"); return wanderer.position.x; }).ToArray();
		Assert.All(lane, x => Assert.InRange(x, 1.6f, 5.59f));
		Assert.True(lane.Distinct().Count() > 1);

		// An enemy placed past the left edge at x -19.5 is destroyed within half a second, while
		// Ground is still there.
		GameObject late = Object.Instantiate(Session.Resources.enemies[1], new Vector3(-19.5f, 9, -9), Quaternion.identity);
		s.Do("wait 0.5");
		Assert.DoesNotContain(late, Engine.Live());
		Assert.NotNull(Session.Find("Ground"));
	}

	[Fact]
	public void A_hit_knocks_back_damages_and_flashes_the_bar()
	{
		var s = new Session();
		s.Play();
		Transform boat = Session.Find("Boat0(Clone)").transform;
		float x = boat.position.x;
		// Enemy 0 is placed 2.5 ahead of the boat; enemies drift left, so it comes to the boat.
		Session.Spawn(Session.Resources.enemies[0], 2.5f);
		// The bar is watched, but by the time it moves the real health is already 80, so enemy 0
		// deals 20.
		s.Until(() => Session.Get<Slider>("Health").value < 100);
		Assert.Equal(80, Session.Controller.playerHealthReal);
		Assert.Equal("hitWood", Session.Get<AudioSource>("Boat0(Clone)").clip.name);
		Assert.Equal("hurt0", Session.Get<Image>("Portrait").sprite.name);
		// The fill turns red on the hit and is green again a second later, with the slider settled
		// at 80.
		Assert.Equal(new Color32(203, 91, 58, 255), (Color32)Session.Get<Image>("Fill").color);
		s.Do("wait 1");
		// The hit also knocks the boat back by more than one unit.
		Assert.True(boat.position.x < x - 1);
		Assert.Equal(80, Session.Get<Slider>("Health").value);
		Assert.Equal("portrait0", Session.Get<Image>("Portrait").sprite.name);
		Assert.Equal(new Color32(58, 203, 71, 255), (Color32)Session.Get<Image>("Fill").color);

		// Enemy 2 takes 10 more.
		Session.Spawn(Session.Resources.enemies[2], 2);
		s.Until(() => Session.Controller.playerHealthReal < 80);
		Assert.Equal(70, Session.Controller.playerHealthReal);
	}

	[Fact]
	public void A_caught_fish_counts_shows_and_fades()
	{
		var s = new Session();
		s.Play();
		// Two fish of kind 3: one far ahead and one 1.5 ahead that the boat meets first.
		GameObject swimmer = Session.Spawn(Session.Resources.fishes[2], 10);
		Session.Spawn(Session.Resources.fishes[2], 1.5f);
		s.Until(() => Session.Find("gotFish3(Clone)") != null);
		Assert.Equal(1, Session.Controller.fish3Count);
		Assert.Equal(new[] { 0, 0, 1 }, Session.Data.fishesAmount);
		// The uncaught fish's animator is in the jumping state.
		Assert.Equal("jumping", swimmer.GetComponent<Animator>().state);
		s.Do("wait 0.1");
		// The gotFish3 clone fades through its own material while the prefab's gotFish stays at
		// alpha 1, so the fade leaves the prefab untouched.
		Assert.InRange(Session.Get<Renderer>("gotFish3(Clone)").material.color.a, 0.01f, 0.9f);
		Assert.Equal(1, Session.Resources.fishes[2].GetComponent<fish3>().gotFish.GetComponent<Renderer>().material.color.a);
		s.Do("wait 1");
		// About 1.1 s after the catch the clone is gone.
		Assert.Null(Session.Find("gotFish3(Clone)"));
	}

	[Fact]
	public void Difficulty_steps_every_twenty_seconds()
	{
		var s = new Session();
		s.Play();
		// One tier every 20 s from 0 to 100: spawn interval, motorboat increment and buoy
		// increment; seagulls use the motorboat's value.
		var tiers = new[] { (0, 2.5f, -3f, -1f), (20, 2.2f, -3.5f, -1.5f), (40, 1.7f, -4f, -2f), (60, 1.4f, -4.5f, -2.5f), (80, 1f, -5.5f, -3f), (100, 0.8f, -6.5f, -3.2f) };
		foreach ((int from, float spawn, float boat, float buoy) in tiers)
		{
			// Each tier is checked half a second after it begins, with up to 25 s allowed to reach
			// it.
			s.Until(() => Time.timeSinceLevelLoad > from + 0.5f, 25);
			gameController gc = Session.Controller;
			Assert.Equal((spawn, boat, buoy, boat), (gc.spawnTime, gc.motorboatIncSpeed, gc.buoyIncSpeed, gc.seagullIncSpeed));
		}
	}

	[Fact]
	public void Losing_shows_the_results_and_saves()
	{
		var s = new Session();
		s.Play();
		// A fish placed 1 ahead is caught before the loss, so the results show "x 1".
		Session.Spawn(Session.Resources.fishes[0], 1);
		s.Lose();
		string score = Session.Get<Text>("Score").text;
		Assert.False(Session.Get<playerController>("Boat0(Clone)").enabled);
		Assert.Equal("loseMusic", Session.Get<AudioSource>("gameController").clip.name);
		Assert.NotNull(Session.Find("ResultPanel"));
		// Results appear in steps: Result1 is empty at once and filled after 1.5 s, and Restart
		// with FinalScore comes only 0.8 s later.
		Assert.Equal("", Session.Get<Text>("Result1").text);
		s.Do("wait 1.5");
		Assert.Equal("x 1", Session.Get<Text>("Result1").text);
		Assert.Null(Session.Find("Restart"));
		s.Do("wait 0.8");
		// FinalScore holds only the number, which equals the score frozen at the loss.
		Assert.Equal(score, "Score: " + Session.Get<Text>("FinalScore").text);
		Assert.NotNull(Session.Find("Restart"));
		Assert.NotNull(Session.Find("Menu"));

		// Reloading shows that the loss saved the score as the best, along with the caught fish.
		new Session(s.folder);
		Assert.Equal(score, "Score: " + Session.Data.maxScore.ToString("f2"));
		Assert.Equal(new[] { 1, 0, 0 }, Session.Data.fishesAmount);
	}

	[Fact]
	public void Pause_stops_time_until_pressed_again()
	{
		var s = new Session();
		s.Play();
		s.Do("press Pause");
		Assert.NotNull(Session.Find("PausePanel"));
		Assert.Equal("resumeIcon", Session.Get<Image>("Pause").sprite.name);
		// The name and position of every live object, to show that nothing moves during 5 s of
		// paused waiting.
		string[] before = Engine.Live().Select(g => g.name + g.transform.position).ToArray();
		string score = Session.Get<Text>("Score").text;
		s.Do("wait 5");
		Assert.Equal(before, Engine.Live().Select(g => g.name + g.transform.position));
		Assert.Equal(score, Session.Get<Text>("Score").text);
		s.Do("press Pause", "wait 0.5");
		Assert.Null(Session.Find("PausePanel"));
		Assert.Equal("pauseIcon", Session.Get<Image>("Pause").sprite.name);
		// After resuming, time runs again and the score changes.
		Assert.NotEqual(score, Session.Get<Text>("Score").text);
	}

	[Fact]
	public void Restart_counts_plays_with_an_ad_every_third_and_Menu_returns()
	{
		var s = new Session();
		s.Play();
		// Each restart counts one play on the kept advertiser. The output builds up from the start
		// of the Session, and the ad line first shows in it at the third restart.
		for (int play = 1; play <= 3; play++)
		{
			s.Lose();
			s.Until(() => Session.Find("Restart") != null);
			s.Do("press Restart", "wait 0.1");
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal(play, advertiser.keepOneForever.playedTimes);
			Assert.Equal(play == 3, s.output.ToString().Contains("An ad was shown"));
		}
		s.Lose();
		s.Until(() => Session.Find("Menu") != null);
		// After the fourth loss, Menu returns to level 0.
		s.Do("press Menu", "wait 1.6");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void Store_buys_and_selects_a_boat()
	{
		var s = new Session();
		// Enough for boat 1 (5, 3 and 2 fish, score 10) and no more, so buying it leaves 1, 0, 0.
		Session.Data.fishesAmount = new[] { 6, 3, 2 };
		Session.Data.maxScore = 10;
		s.Do("press Shop", "wait 1");
		Assert.Equal("x 6", Session.Get<Text>("Fish1").text);
		// The Mark clone sits under the selected character, 0 at first, and boat 0, already owned,
		// has no lock.
		Assert.Equal(Session.Find("Character0").transform, Session.Find("Mark(Clone)").transform.parent);
		Assert.Null(Session.Find("Lock0"));
		s.Do("press Character1");
		Assert.NotNull(Session.Find("Boat1(Clone)"));
		Assert.Null(Session.Find("Boat0(Clone)"));
		// For a boat not yet owned, the button reads Buy! and the costs are shown.
		Assert.Equal("Buy!", Session.Get<Text>("Select").text);
		Assert.Equal("x 5", Session.Get<Text>("Fish1Cost").text);
		// The first Select buys the boat and opens Lock1; the second, on a boat now owned, selects
		// it and moves the Mark.
		s.Do("press Select");
		Assert.Equal(new[] { 1, 0, 0 }, Session.Data.fishesAmount);
		Assert.Equal("x 1", Session.Get<Text>("Fish1").text);
		Assert.Equal("opened", Session.Get<Animator>("Lock1").state);
		Assert.Null(Session.Find("Cost"));
		s.Do("press Select");
		Assert.Equal(Session.Find("Character1").transform, Session.Find("Mark(Clone)").transform.parent);
		s.Do("press Back", "wait 1.6");
		Assert.Equal(0, Application.loadedLevel);

		new Session(s.folder);
		Assert.Equal(1, Session.Data.selectedPlayer);
		Assert.Equal(1, Session.Data.obtainedPlayers[1]);
	}

	[Fact]
	public void Storage_lays_out_owned_boats_and_drags_one()
	{
		var s = new Session();
		// All seven boats owned.
		Session.Data.obtainedPlayers = Enumerable.Repeat(1, 7).ToArray();
		s.Do("press Storage", "wait 1");
		GameObject[] boats = Engine.Live().Where(g => g.CompareTag("Player")).ToArray();
		// Laid out four to a row at x -5.8, -1.5, 2.8 and 7.1, then three more; the first row lies
		// lower in z than the second.
		Assert.Equal(new[] { -5.8f, -1.5f, 2.8f, 7.1f, -5.8f, -1.5f, 2.8f }, boats.Select(b => (float)System.Math.Round(b.transform.position.x, 2)));
		Assert.All(boats.Take(4), b => Assert.True(b.transform.position.z < boats[4].transform.position.z));
		// Storage boats carry storagePlayer instead of playerController, and are turned 90 degrees
		// about x and scaled by 1.2.
		Assert.All(boats, b => Assert.Null(b.GetComponent<playerController>()));
		Assert.All(boats, b => Assert.NotNull(b.GetComponent<storagePlayer>()));
		Assert.Equal(new Vector3(90, 0, 0), boats[0].transform.eulerAngles);
		Assert.Equal(1.2f, boats[0].transform.localScale.x);
		// The fourth boat stands alone at x 7.1, screen (704, 124).
		s.Do("wait 3", "mouse 704 124 down", "mouse 300 300");
		// While the pointer is down at screen (300, 300), the boat is held at x -3.67, z -9.
		Assert.Equal(-3.67f, boats[3].transform.position.x, 0.01f);
		Assert.Equal(-9f, boats[3].transform.position.z, 0.01f);
		s.Do("mouse 300 300 up");
		// Once released, it falls and plays splash.
		s.Until(() => boats[3].GetComponent<AudioSource>().isPlaying);
		Assert.Equal("splash", boats[3].GetComponent<AudioSource>().clip.name);
	}

	[Fact]
	public void Credits_parade_the_owned_boats()
	{
		var s = new Session();
		// Boat 3 owned besides the default boat 0.
		Session.Data.obtainedPlayers[3] = 1;
		s.Do("press Credits", "wait 1.5");
		// At 1.5 s one boat is on screen, left of ObtainedPos, with a trigger collider and no
		// playerController.
		GameObject boat = Engine.Live().Single(g => g.CompareTag("Player"));
		Assert.True(boat.transform.position.x < Session.Find("ObtainedPos").transform.position.x);
		Assert.True(boat.GetComponent<Collider>().isTrigger);
		Assert.Null(boat.GetComponent<playerController>());
		s.Do("wait 6.5");
		// By 8 s both owned boats have appeared, and no other boat.
		Assert.All(Engine.Live().Where(g => g.CompareTag("Player")), b => Assert.Contains(b.name, new[] { "Boat0(Clone)", "Boat3(Clone)" }));
		Assert.Equal(2, Engine.Live().Count(g => g.CompareTag("Player")));
	}

	[Fact]
	public void Backgrounds_scroll_and_sound_buttons_play()
	{
		var s = new Session();
		Transform bg = Session.Find("Background").transform;
		s.Do("wait 5");
		// The background moves left one unit per second: at 5 s it is at -5.
		Assert.Equal(-Time.time, bg.position.x, 0.01f);
		s.Do("wait 16");
		// It also jumps back by 20 units: at 21 s it is at 20 - 21 = -1.
		Assert.Equal(20 - Time.time, bg.position.x, 0.01f);
		s.Do("press Shop", "wait 1", "enter Back");
		Assert.Equal("hover", Session.Get<AudioSource>("Back").clip.name);
		// Down and up on Back count as a click.
		s.Do("down Back", "up Back");
		Assert.Equal("click", Session.Get<AudioSource>("Back").clip.name);
	}

	[Fact]
	public void The_keyboard_option_drives_the_boat_by_axes_and_space()
	{
		// With keyboard set, the boat carries playerTemp.
		var s = new Session(keyboard: true);
		s.Play();
		Transform boat = GameObject.FindWithTag("Player").transform;
		Assert.NotNull(boat.GetComponent<playerTemp>());
		float x = boat.position.x;
		s.Do("axis Horizontal 1", "wait 0.5", "axis Horizontal 0");
		// Horizontal 1 held for 0.5 s moves the boat more than 3 units, and space lifts it above z
		// -11.5.
		Assert.True(boat.position.x > x + 3);
		s.Do("key space", "wait 0.2");
		Assert.True(boat.position.z > -11.5f);
	}
}
