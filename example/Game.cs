// The host's part: starts the game at level 0, reads typed commands and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Game
{
	/// <summary>
	/// Set once from the start option; Levels.Play reads it when it builds level 1 to decide
	/// whether to add the keyboard driver.
	/// </summary>
	public static bool keyboard;

	public static void Main(string[] args)
	{
		// Any argument equal to "keyboard" turns the option on. Commands are then read until input
		// ends or Command returns false on quit.
		Start(args.Contains("keyboard"));
		string line;
		while ((line = Console.ReadLine()) != null && Command(line)) { }
	}

	public static void Start(bool keyboardOption)
	{
		keyboard = keyboardOption;
		// The build hook must be set before LoadLevel, which calls it. The first Frame then runs
		// the level's Start methods, so the screen is set up before the first command.
		Engine.build = Levels.Build;
		Engine.Reset();
		Engine.LoadLevel(0);
		Engine.Frame();
	}

	// Runs one typed command; input commands are followed by one frame. False on quit.
	public static bool Command(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// With three or more words, except for mouse (whose third word is the y coordinate), the
		// third word is parsed as an integer pointer id: "press Play 2" gives id 2, and "press
		// Play" gives 0.
		int id = w.Length > 2 && w[0] != "mouse" ? int.Parse(w[2]) : 0;
		switch (w.FirstOrDefault())
		{
			// A blank line splits into no words, so it runs nothing and advances no frame.
			case null: return true;
			case "quit": return false;
			case "show": Show(); return true;
			case "wait": Engine.Run(Number(w[1])); return true;
			case "press": Pointer(w[1], id, true, true); break;
			case "down": Pointer(w[1], id, true, false); break;
			case "up": Pointer(w[1], id, false, true); break;
			case "enter": Pointer(w[1], id, false, false); break;
			// A fourth word "down" presses the button and any other fourth word releases it; with
			// no fourth word the pointer only moves.
			case "mouse": Input.Mouse(Number(w[1]), Number(w[2]), w.Length > 3 ? w[3] == "down" : (bool?)null); break;
			case "key": Input.Key(w[1]); break;
			case "axis": Input.Axis(w[1], Number(w[2])); break;
			default: Console.WriteLine("unknown command: " + line); return true;
		}
		Engine.Frame();
		return true;
	}

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>
	/// Only press, which sends down and then up, runs the level's click action, so separate down
	/// and up commands never click. Enter sends only pointer-enter.
	/// </summary>
	static void Pointer(string name, int id, bool down, bool up)
	{
		GameObject g = GameObject.Find(name);
		if (g == null)
		{
			Console.WriteLine("no live object " + name);
			return;
		}
		var data = new PointerEventData { pointerId = id };
		if (!down && !up)
			foreach (IPointerEnterHandler h in g.GetComponents<IPointerEnterHandler>())
				h.OnPointerEnter(data);
		if (down)
			foreach (IPointerDownHandler h in g.GetComponents<IPointerDownHandler>())
				h.OnPointerDown(data);
		if (up)
			foreach (IPointerUpHandler h in g.GetComponents<IPointerUpHandler>())
				h.OnPointerUp(data);
		if (down && up && Levels.clicks.TryGetValue(name, out Action click))
			click();
	}

	static void Show()
	{
		Console.WriteLine(FormattableString.Invariant($"level {Application.loadedLevel}, time {Time.timeSinceLevelLoad:f2}"));
		foreach (GameObject g in Engine.Live())
		{
			var s = new StringBuilder("  " + g.name + " " + g.transform.position);
			foreach (Component c in g.GetComponents<Component>())
				s.Append(c switch
				{
					Text t => $" text \"{t.text}\"",
					Slider sl => $" value {sl.value}/{sl.maxValue}",
					Image i => $" sprite {i.sprite?.name ?? "-"} alpha {i.color.a:f2}",
					Renderer r => $" alpha {r.material.color.a:f2}",
					Animator a when a.state != null => " animation " + a.state,
					AudioSource au when au.isPlaying && au.clip != null => " playing " + au.clip.name,
					_ => ""
				});
			Console.WriteLine(s);
		}
	}
}
