using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One play of the game as the start runs it: level 0, then typed commands
public class Game
{
	public Game()
	{
		// Reset comes first, then the seed, so every play draws the same chances from a fresh
		// host.
		Host.Reset();
		Host.Seed(1);
		Program.Start();
	}

	public void Run(params string[] lines)
	{
		foreach (string line in lines)
			Program.Run(line);
	}

	// Past the splash, then Play
	public void StartGame()
	{
		Run("wait 2", "click Play", "wait 1");
	}

	// A live object by name, "(Clone)" or not
	public GameObject Live(string name)
	{
		return Host.Objects().FirstOrDefault(g => IsLive(g) && g.name.Replace("(Clone)", "") == name);
	}

	public T Find<T>() where T : Component
	{
		return Host.Objects().Where(IsLive).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	// A live object by name with its renderer on
	public GameObject Shown(string name)
	{
		return Host.Objects().FirstOrDefault(g => IsLive(g) && g.renderer != null && g.renderer.enabled && g.name.Replace("(Clone)", "") == name);
	}

	// The text of a live object's TextMesh
	public string Text(string name)
	{
		return Live(name).GetComponent<TextMesh>().text;
	}

	// Plays frame by frame until the condition holds, at most that many seconds; a jumping Jack jumps on every whole second
	public bool Until(System.Func<bool> done, float seconds, bool jumping = false)
	{
		for (int frame = 0; !done(); frame++)
		{
			// At fifty frames a second, 3 seconds allow 150 frames. done is checked before each
			// frame, so a condition already true returns true without playing.
			if (frame >= seconds * 50)
				return false;
			// The rounded frame count is a multiple of 50 only once a second.
			if (jumping && Mathf.RoundToInt(Time.timeSinceLevelLoad * 50f) % 50 == 0)
				Host.PressKey(KeyCode.Space);
			Host.Frame();
		}
		return true;
	}

	// Jack's health as the HUD shows it: two for a heart, one for a small heart
	public int Health
	{
		get { return new[] { "1", "2", "3" }.Sum(i => (Shown("Heart" + i) != null ? 2 : 0) + (Shown("SmallHeart" + i) != null ? 1 : 0)); }
	}

	public int Points
	{
		get { return int.Parse(Text("Points")); }
	}

	// Plays until the condition holds and gives the points scored in that frame
	public int PointsWhen(System.Func<bool> done, float seconds)
	{
		int before = Points;
		Assert.True(Until(() =>
		{
			if (done())
				return true;
			// before is taken on every frame the condition fails, so the result holds only the
			// points of the frame where it held.
			before = Points;
			return false;
		}, seconds));
		return Points - before;
	}

	// Plays until the nearest one of that name ahead of Jack is that far from him, then jumps; gives it
	public GameObject JumpAt(string name, float distance, float seconds)
	{
		Transform jack = Live("Jack").transform;
		GameObject next = null;
		Assert.True(Until(() =>
		{
			// Only clones count, and only those whose collider is still enabled.
			next = Host.Objects().Where(g => g.name == name + "(Clone)" && IsLive(g) && g.collider.enabled && g.transform.position.x > jack.position.x)
				.OrderBy(g => g.transform.position.x).FirstOrDefault();
			return next != null && next.transform.position.x - jack.position.x <= distance;
		}, seconds));
		Run("key Space");
		return next;
	}

	public bool Logged(string text)
	{
		return Host.Log.Any(l => l.Contains(text));
	}

	static bool IsLive(GameObject g)
	{
		// active is the object's own flag, so the parents are walked; a child of an inactive
		// parent counts as gone.
		for (Transform t = g.transform; t != null; t = t.parent)
			if (!t.gameObject.active)
				return false;
		return true;
	}
}
