using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One play of the game as the start runs it: level 0, then typed commands
public class Game
{
	public Game()
	{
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

	public bool Logged(string text)
	{
		return Host.Log.Any(l => l.Contains(text));
	}

	static bool IsLive(GameObject g)
	{
		for (Transform t = g.transform; t != null; t = t.parent)
			if (!t.gameObject.active)
				return false;
		return true;
	}
}
