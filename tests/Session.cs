using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One start of the example's game, in a save folder of its own, driven by its typed commands.
public class Session
{
	public readonly string folder;
	public readonly StringWriter output = new StringWriter();

	public Session(string folder = null, bool keyboard = false)
	{
		this.folder = folder ?? Directory.CreateTempSubdirectory().FullName;
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", this.folder);
		// A new process: nothing is kept from an earlier start.
		dataPersistance.keepOneForever = null;
		gameResources.keepOneForever = null;
		advertiser.keepOneForever = null;
		Console.SetOut(output);
		Game.Start(keyboard);
	}

	public static dataPersistance Data => dataPersistance.keepOneForever;
	public static gameResources Resources => gameResources.keepOneForever;
	public static gameController Controller => GameObject.FindWithTag("GameController").GetComponent<gameController>();
	public static GameObject Find(string name) => GameObject.Find(name);
	public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

	public void Do(params string[] commands)
	{
		foreach (string command in commands)
			Game.Command(command);
	}

	// Into the game level, after its fade-in.
	public void Play() { Do("press Play", "wait 1.5"); }

	public void Until(Func<bool> done, float seconds = 20)
	{
		for (int frames = (int)(seconds * 50); !done(); frames--)
		{
			Assert.True(frames > 0, "timed out");
			Engine.Frame();
		}
	}

	public static GameObject Spawn(GameObject prefab, float dx, float dz = 0)
	{
		Vector3 boat = GameObject.FindWithTag("Player").transform.position;
		return UnityEngine.Object.Instantiate(prefab, boat + new Vector3(dx, 0, dz), Quaternion.identity);
	}

	// Holds Left until the boat reaches the BlastZone and its health runs out.
	public void Lose()
	{
		Do("down LeftBtn");
		Until(() => Controller.playerHealth.value <= 0);
		Do("up LeftBtn");
	}
}
