// Stand-in for Unity: the host's side of the engine. It runs the levels and their frames, feeds the input,
// and lets the start and the tests see what is there.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> All = new List<GameObject>();
		internal static readonly List<Object> Doomed = new List<Object>();
		internal static bool Building;
		internal static int PendingLevel = -1;
		static readonly Dictionary<int, Action> Levels = new Dictionary<int, Action>();
		static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		static int FrameCount;
		static double ScaledTime;

		/// <summary>
		/// Every frame lasts a fixed 0.02 s of unscaled time, whereas Unity's deltaTime follows the
		/// real frame rate.
		/// </summary>
		const float FrameTime = 0.02f;
		public static RuntimePlatform Platform = RuntimePlatform.WindowsPlayer;
		public static readonly List<string> Log = new List<string>();
		public static Action<string> OnLog;

		// Clears every static state
		public static void Reset()
		{
			All.Clear();
			Doomed.Clear();
			Coroutines.Clear();
			Levels.Clear();
			Building = false;
			PendingLevel = -1;
			FrameCount = 0;
			ScaledTime = 0;
			Time.timeScale = 1f;
			Time.deltaTime = 0f;
			Time.timeSinceLevelLoad = 0f;
			Application.loadedLevel = 0;
			Platform = RuntimePlatform.WindowsPlayer;
			Input.MousePosition = Vector3.zero;
			Input.MouseHeld = Input.MouseReleased = false;
			Input.Keys.Clear();
			Input.Touches.Clear();
			Input.Axes.Clear();
			PlayerPrefs.Ints.Clear();
			AudioListener.pause = false;
			AudioListener.volume = 1f;
			Physics.Reset();
			Social.Achievements.Clear();
			Social.Scores.Clear();
			AndroidPurchases.Reset();
			Random.Source = new System.Random();
			Log.Clear();
			OnLog = null;
		}

		public static void RegisterLevel(int index, Action build) { Levels[index] = build; }

		// Destroys every root not kept, builds the level, then wakes its objects
		public static void LoadLevel(int index)
		{
			foreach (GameObject g in All.ToArray())
				if (g.transform.parent == null && !g.kept)
					DestroyNow(g);
			Time.timeSinceLevelLoad = 0f;
			Application.loadedLevel = index;
			int first = All.Count;
			Building = true;
			try { Levels[index](); }
			finally { Building = false; }
			foreach (GameObject g in All.GetRange(first, All.Count - first))
				if (g.live)
					foreach (Component c in g.components.ToArray())
						(c as Behaviour)?.Wake();
		}

		// Takes a root and its children out of the level
		public static GameObject Prefab(GameObject root)
		{
			foreach (GameObject g in root.transform.Tree())
			{
				g.prefab = true;
				All.Remove(g);
			}
			return root;
		}

		// One frame of 1/50 s
		public static void Frame()
		{
			FrameCount++;
			Time.deltaTime = FrameTime * Time.timeScale;
			ScaledTime += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			if (Time.timeScale > 0f)
			{
				// FixedUpdate runs exactly once per frame with that frame's scaled delta, whereas
				// Unity runs it zero or more times at its own fixed step.
				Broadcast("FixedUpdate");
				Physics.Step(Time.deltaTime);
			}
			Broadcast("Update");
			foreach (Coroutine c in Coroutines.ToArray())
			{
				if (c.Owner.destroyed || !c.Owner.gameObject.live)
					Coroutines.Remove(c);
				else if (FrameCount >= c.ResumeFrame && ScaledTime >= c.ResumeTime - 1e-6)
					Step(c);
			}
			while (Doomed.Count > 0)
			{
				Object[] doomed = Doomed.ToArray();
				Doomed.Clear();
				foreach (Object o in doomed)
					DestroyNow(o);
			}
			if (PendingLevel >= 0)
			{
				int level = PendingLevel;
				PendingLevel = -1;
				LoadLevel(level);
			}
			Input.Keys.Clear();
			Input.Touches.Clear();
			Input.MouseReleased = false;
		}

		// Frames for that many seconds of play
		public static void Wait(float seconds)
		{
			for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0; i--)
				Frame();
		}

		public static Vector3 MousePosition
		{
			get { return Input.MousePosition; }
			set { Input.MousePosition = value; }
		}

		// The left button; a release is seen in the next frame
		public static void SetMouseButton(bool held)
		{
			Input.MouseReleased |= Input.MouseHeld && !held;
			Input.MouseHeld = held;
		}

		public static void PressKey(KeyCode key) { Input.Keys.Add(key); }

		public static void Touch(Vector2 position, TouchPhase phase) { Input.Touches.Add(new Touch { position = position, phase = phase }); }

		public static void SetAxis(string name, float value) { Input.Axes[name] = value; }

		public static void ApplicationPause(bool paused)
		{
			foreach (GameObject g in All.ToArray())
				if (g.live)
					SendAll(g, "OnApplicationPause", paused);
		}

		// Every object of the level and the kept ones, active or not
		public static IEnumerable<GameObject> Objects() { return All.ToArray(); }

		public static Vector3 ScreenPosition(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

		public static void Seed(int seed) { Random.Source = new System.Random(seed); }

		internal static void Print(string line)
		{
			Log.Add(line);
			OnLog?.Invoke(line);
		}

		// Enabled colliders of live objects
		internal static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject g in All)
				if (g.live)
					foreach (Component c in g.components)
						if (c is Collider && ((Collider)c).enabled && !c.destroyed)
							list.Add((Collider)c);
			return list;
		}

		// A message to every MonoBehaviour on the object
		internal static void SendAll(GameObject g, string message, object arg)
		{
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					((MonoBehaviour)c).Send(message, arg);
		}

		// Start once before the first update, then the message, for live, enabled behaviours
		static void Broadcast(string message)
		{
			foreach (GameObject g in All.ToArray())
				foreach (Component c in g.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b == null || !b.awoken || !b.enabled || b.destroyed || !g.live)
						continue;
					if (!b.started)
					{
						b.started = true;
						b.Send("Start");
						if (!b.enabled || b.destroyed || !g.live)
							continue;
					}
					b.Send(message);
				}
		}

		// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds waits scaled time
		internal static void Step(Coroutine c)
		{
			if (!c.Routine.MoveNext())
			{
				Coroutines.Remove(c);
				return;
			}
			// Only WaitForSeconds is told apart here, so any other yielded value, a nested
			// Coroutine included, waits a single frame, whereas Unity waits for a yielded
			// coroutine to finish.
			WaitForSeconds wait = c.Routine.Current as WaitForSeconds;
			c.ResumeFrame = FrameCount + 1;
			c.ResumeTime = ScaledTime + (wait == null ? 0f : wait.Seconds);
			if (!Coroutines.Contains(c))
				Coroutines.Add(c);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed)
				return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = (Component)o;
				Behaviour b = c as Behaviour;
				if (b != null && b.awoken)
				{
					if (b.enabled && c.gameObject.live)
						b.Send("OnDisable");
					b.Send("OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			List<GameObject> tree = go.transform.Tree();
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (c is Behaviour && ((Behaviour)c).awoken && ((Behaviour)c).enabled && g.live)
						((Behaviour)c).Send("OnDisable");
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (c is Behaviour && ((Behaviour)c).awoken)
						((Behaviour)c).Send("OnDestroy");
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.components)
					c.destroyed = true;
				g.destroyed = true;
				All.Remove(g);
			}
			if (go.transform.parentTransform != null)
				go.transform.parentTransform.children.Remove(go.transform);
		}
	}
}
