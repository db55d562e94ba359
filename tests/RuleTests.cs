/*
 * Checks the rules the game keeps outside normal play. A truncated or foreign save falls back to
 * first-run values and leaves the file closed. A boat is sold only when every store threshold is
 * met. A button follows only the first pointer until that pointer lifts, the BlastZone kills only
 * at the far left, and fish kinds spawn in rough shares.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules, branches and error paths that the game rests on.
public class RuleTests
{
	/// <summary>
	/// Serializable but of a type foreign to the save, so reading the file gives an object of the
	/// wrong type.
	/// </summary>
	[Serializable]
	class Intruder { }

	[Fact]
	public void A_damaged_or_foreign_save_is_closed_and_gives_the_first_run_values()
	{
		var s = new Session();
		Session.Data.fishesAmount[0] = 4;
		Session.Data.Save();
		string path = Path.Combine(s.folder, "playerInfo.dat");
		// Keeps only the first 60 bytes, so reading the save fails partway.
		File.WriteAllBytes(path, File.ReadAllBytes(path)[..60]);
		new Session(s.folder);
		Assert.Equal(new int[3], Session.Data.fishesAmount);
		Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0 }, Session.Data.obtainedPlayers);
		// File.Open with only a mode shares nothing, so this throws if the game left the save
		// open.
		File.Open(path, FileMode.Open).Close();

		using (FileStream file = File.Create(path))
			new BinaryFormatter().Serialize(file, new Intruder());
		new Session(s.folder);
		Assert.Equal(new int[3], Session.Data.fishesAmount);
		File.Open(path, FileMode.Open).Close();
	}

	/// <summary>
	/// Columns: the character, its three fish costs, the needed score, then the fish actually
	/// taken. From character 4 on, less is taken than shown: 25 shown, 20 taken.
	/// </summary>
	[Theory]
	[InlineData(1, 5, 3, 2, 10, 5, 3, 2)]
	[InlineData(2, 10, 6, 4, 20, 10, 6, 4)]
	[InlineData(3, 15, 9, 6, 40, 15, 9, 6)]
	[InlineData(4, 25, 17, 13, 70, 20, 12, 8)]
	[InlineData(5, 35, 25, 20, 90, 25, 15, 10)]
	[InlineData(6, 50, 38, 32, 120, 30, 18, 12)]
	public void The_store_sells_a_boat_only_when_every_threshold_is_met(int character, int f1, int f2, int f3, float score, int d1, int d2, int d3)
	{
		var s = new Session();
		s.Do("press Shop", "wait 1", "press Character" + character);
		Assert.Equal(new[] { "x " + f1, "x " + f2, "x " + f3, $" x {score:f1}" },
			new[] { "Fish1Cost", "Fish2Cost", "Fish3Cost", "NeededScore" }.Select(n => Session.Get<Text>(n).text));
		int[] need = { f1, f2, f3 };
		// Four refused attempts: one fish short of each kind in turn, then the score 0.01 below
		// the need; nothing is spent or owned.
		for (int short_of = 0; short_of < 4; short_of++)
		{
			int[] fish = (int[])need.Clone();
			if (short_of < 3)
				fish[short_of]--;
			fish.CopyTo(Session.Data.fishesAmount, 0);
			Session.Data.maxScore = short_of == 3 ? score - 0.01f : score;
			s.Do("press Select");
			Assert.Equal(fish, Session.Data.fishesAmount);
			Assert.Equal(0, Session.Data.obtainedPlayers[character]);
			Assert.Equal("Buy!", Session.Get<Text>("Select").text);
		}
		need.CopyTo(Session.Data.fishesAmount, 0);
		Session.Data.maxScore = score;
		s.Do("press Select");
		Assert.Equal(new[] { f1 - d1, f2 - d2, f3 - d3 }, Session.Data.fishesAmount);
		Assert.Equal(1, Session.Data.obtainedPlayers[character]);
		Assert.Equal("opened", Session.Get<Animator>("Lock" + character).state);
	}

	[Fact]
	public void A_second_finger_is_ignored_until_the_first_lifts()
	{
		var s = new Session();
		// Pointer 1 pressed and pointer 2 released make no click, so the menu stays.
		s.Do("down Play 1", "up Play 2", "wait 1");
		Assert.Equal(0, Application.loadedLevel);
		s.Do("press Play 1", "wait 1.5");
		Assert.Equal(1, Application.loadedLevel);
		var right = Session.Get<movementBtn>("RightBtn");
		// A second finger goes down and up while the first holds, and the button stays active
		// until pointer 0 lifts.
		s.Do("down RightBtn 0", "down RightBtn 1", "up RightBtn 1");
		Assert.True(right.active);
		s.Do("up RightBtn 0");
		Assert.False(right.active);
		s.Do("down RightBtn 1");
		Assert.True(right.active);
	}

	[Fact]
	public void The_BlastZone_kills_only_at_the_left_edge()
	{
		var s = new Session();
		s.Play();
		Transform boat = Session.Find("Boat0(Clone)").transform;
		var pc = boat.GetComponent<playerController>();
		s.Do("down LeftBtn");
		s.Until(() => boat.position.x < -15);
		Assert.True(pc.enabled);
		Assert.Equal(100, Session.Controller.playerHealthReal);
		s.Until(() => !pc.enabled);
		// Death comes between x -15.65 and -15.6, with 9999 taken from the 100 health.
		Assert.InRange(boat.position.x, -15.65f, -15.6f);
		Assert.Equal(100 - 9999, Session.Controller.playerHealthReal);
	}

	[Fact]
	public void Fish_kinds_spawn_about_fifty_thirty_twenty()
	{
		var s = new Session();
		s.Play();
		// A fish every 0.1 s, so 150 distinct fish gather well within the 30 s allowed.
		Session.Controller.fishTimeMin = Session.Controller.fishTimeMax = 0.1f;
		var seen = new HashSet<GameObject>();
		s.Until(() => { seen.UnionWith(Engine.Live().Where(g => g.name.StartsWith("fish"))); return seen.Count >= 150; }, 30);
		double Share(string name) => seen.Count(g => g.name == name) / (double)seen.Count;
		// The ranges sit around 50, 30 and 20 percent.
		Assert.InRange(Share("fish1(Clone)"), 0.35, 0.65);
		Assert.InRange(Share("fish2(Clone)"), 0.16, 0.44);
		Assert.InRange(Share("fish3(Clone)"), 0.08, 0.32);
	}
}
