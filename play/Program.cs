/*
 * Registers the scenes and the store product, loads level 0, then reads standard input one line at
 * a time and turns each line into calls on Host that set the mouse, keys, touches, platform or
 * pause state and run frames. Each line is handled inside its own try, so one bad command prints a
 * message and reading goes on. Show and Find both walk Host.Objects() and use Live to skip any
 * object with an inactive ancestor.
 */
using System;
using System.Globalization;
using UnityEngine;

// Starts Jack vs Ninjas and plays it from commands read on standard input, one a line
public static class Program
{
	public static void Main()
	{
		Host.OnLog = Console.WriteLine;
		Start();
		for (string line; (line = Console.ReadLine()) != null; )
		{
			// Commands are echoed only when input comes from a file or pipe, so a transcript shows
			// each command above its output, and blank lines are not echoed.
			if (Console.IsInputRedirected && line.Trim().Length > 0)
				Console.WriteLine("> " + line);
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				// Number throws FormatException and Enum.Parse throws ArgumentException on a bad
				// word, so those give a one-line "?" message, while any other exception prints in
				// full.
				Console.WriteLine(e is FormatException || e is ArgumentException ? "? " + e.Message : e.ToString());
			}
		}
	}

	// The levels, the store's listing, then the splash
	public static void Start()
	{
		Scenes.Register();
		AndroidPurchases.AddProduct("com.example.jackvsninjas.removeadds");
		Host.LoadLevel(0);
	}

	// Runs one command line; # starts a comment
	public static void Run(string line)
	{
		string[] w = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		// The key joins the command word with its argument count, so "click 600 400" becomes
		// "click 2" and "click Play" becomes "click 1". The command word is matched
		// case-sensitively, and a wrong argument count falls through to the usage line.
		switch (w[0] + " " + (w.Length - 1))
		{
			case "wait 1":
				Host.Wait(Number(w[1]));
				return;
			case "show 0":
				Show();
				return;
			case "mouse 2":
				Host.MousePosition = new Vector3(Number(w[1]), Number(w[2]), 0f);
				return;
			case "click 2":
				Click(new Vector3(Number(w[1]), Number(w[2]), 0f));
				return;
			case "click 1":
				GameObject g = Find(w[1]);
				if (g == null)
					Console.WriteLine("? nothing called " + w[1] + " to click");
				else
					Click(Host.ScreenPosition(g.transform.position));
				return;
			case "hold 0":
			case "release 0":
				Host.SetMouseButton(w[0] == "hold");
				return;
			case "key 1":
				// The key name is matched ignoring case, so "key space" finds KeyCode.Space.
				Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
				Host.Frame();
				Host.Frame();
				return;
			case "touch 2":
				Vector2 at = new Vector2(Number(w[1]), Number(w[2]));
				// A touch follows the same pattern as Click: Began, one frame, Ended, then two
				// frames.
				Host.Touch(at, TouchPhase.Began);
				Host.Frame();
				Host.Touch(at, TouchPhase.Ended);
				Host.Frame();
				Host.Frame();
				return;
			case "platform 1":
				Host.Platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), w[1], true);
				return;
			case "background 0":
			case "foreground 0":
				Host.ApplicationPause(w[0] == "background");
				return;
		}
		Console.WriteLine("? " + line.Trim() + "  (wait S, show, mouse X Y, click X Y, click NAME, hold, release, key NAME, touch X Y, platform NAME, background, foreground)");
	}

	// Press and release the left button there, then a frame for what the click does
	static void Click(Vector3 at)
	{
		Host.MousePosition = at;
		Host.SetMouseButton(true);
		Host.Frame();
		Host.SetMouseButton(false);
		Host.Frame();
		Host.Frame();
	}

	static float Number(string word)
	{
		return float.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	// Every active text and every visible renderer (enabled, not fully clear), with its screen position
	static void Show()
	{
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "level {0}, {1:F2} s", Application.loadedLevel, Time.timeSinceLevelLoad));
		foreach (GameObject g in Host.Objects())
		{
			TextMesh text = g.GetComponent<TextMesh>();
			Renderer r = g.renderer;
			// Because && binds tighter than ||, an object is skipped if it is not live, or if it
			// has no TextMesh and its renderer is missing, disabled or fully transparent. An
			// object with a TextMesh is always listed.
			if (!Live(g) || text == null && (r == null || !r.enabled || r.material.color.a <= 0f))
				continue;
			// Without a main camera, the world position is printed instead of a screen position.
			Vector3 p = Camera.main != null ? Host.ScreenPosition(g.transform.position) : g.transform.position;
			string words = text != null ? " \"" + text.text.Replace("\n", " / ") + "\"" : "";
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0}{1} ({2:F0}, {3:F0})", g.name, words, p.x, p.y));
		}
	}

	// An active object with an enabled collider, by name, "(Clone)" or not
	static GameObject Find(string name)
	{
		// The first match in Host.Objects() order wins. Objects without an enabled collider are
		// ignored, because a click only reaches what it can hit.
		foreach (GameObject g in Host.Objects())
			if (Live(g) && g.collider != null && g.collider.enabled && string.Equals(g.name.Replace("(Clone)", ""), name, StringComparison.OrdinalIgnoreCase))
				return g;
		return null;
	}

	static bool Live(GameObject g)
	{
		// The walk goes up through every parent, so one inactive ancestor hides the object.
		for (Transform t = g.transform; t != null; t = t.parent)
			if (!t.gameObject.active)
				return false;
		return true;
	}
}
