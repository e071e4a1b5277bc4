// Stand-in for Unity: objects, game objects, components and behaviours, their copies and their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original)
		{
			Transform t = (original as GameObject ?? ((Component)original).gameObject).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			source.Copy(position, rotation, out Dictionary<object, object> map);
			return (Object)map[original];
		}

		// Takes effect at the end of the frame
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
				Host.Doomed.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool kept;
		internal bool prefab;
		string tagName = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Host.All.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		/// <summary>
		/// Any string is accepted here, whereas Unity throws for a tag that is not defined.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }

		// Live: this object and all its parents are active, and it is in the level
		internal bool live
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentTransform)
					if (!t.gameObject.activeSelf)
						return false;
				return !prefab && !destroyed;
			}
		}

		public bool active
		{
			get { return activeSelf; }
			set
			{
				if (activeSelf == value)
					return;
				List<GameObject> tree = transform.Tree();
				List<GameObject> before = tree.FindAll(g => g.live);
				activeSelf = value;
				foreach (GameObject g in tree)
				{
					bool now = g.live;
					if (before.Contains(g) == now)
						continue;
					foreach (Component c in g.components.ToArray())
					{
						Behaviour b = c as Behaviour;
						if (b == null)
							continue;
						if (now)
							b.Wake();
						else if (b.enabled && b.awoken)
							b.Send("OnDisable");
					}
				}
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			if (live && !Host.Building)
				(c as Behaviour)?.Wake();
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					return (T)c;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null here, whereas Unity throws.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject g in Host.All)
				if (g.tagName == tag && g.live)
					return g;
			return null;
		}

		// A complete copy of this object and its children, then woken
		internal void Copy(Vector3 position, Quaternion rotation, out Dictionary<object, object> map)
		{
			map = new Dictionary<object, object>();
			List<GameObject> tree = transform.Tree();
			foreach (GameObject g in tree)
			{
				GameObject c = new GameObject(g.name + (g == this ? "(Clone)" : ""));
				c.activeSelf = g.activeSelf;
				c.tagName = g.tagName;
				map[g] = c;
				map[g.transform] = c.transform;
				for (int i = 1; i < g.components.Count; i++)
				{
					Component copy = (Component)Activator.CreateInstance(g.components[i].GetType());
					copy.gameObject = c;
					copy.name = c.name;
					c.components.Add(copy);
					map[g.components[i]] = copy;
				}
			}
			foreach (GameObject g in tree)
			{
				Transform t = g.transform, ct = ((GameObject)map[g]).transform;
				if (g != this)
					ct.SetParent((Transform)map[t.parentTransform]);
				ct.localPosition = t.localPosition;
				ct.localRotation = t.localRotation;
				ct.localScale = t.localScale;
				for (int i = 1; i < g.components.Count; i++)
					g.components[i].CopyTo((Component)map[g.components[i]], map);
			}
			GameObject root = (GameObject)map[this];
			root.transform.position = position;
			root.transform.rotation = rotation;
			if (!Host.Building)
				foreach (GameObject g in root.transform.Tree())
					if (g.live)
						foreach (Component c in g.components.ToArray())
							(c as Behaviour)?.Wake();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		// Copies this component's state into its copy; references inside the copied hierarchy are re-pointed
		internal virtual void CopyTo(Component copy, Dictionary<object, object> map)
		{
			for (Type type = GetType(); type != typeof(Component) && type != typeof(Behaviour); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly)
						f.SetValue(copy, Remap(f.GetValue(this), map));
		}

		internal static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null)
				return null;
			if (value is Object)
				return map.TryGetValue(value, out object mapped) ? mapped : value;
			if (value is Array)
			{
				Array source = (Array)value;
				Array array = Array.CreateInstance(source.GetType().GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
					array.SetValue(Remap(source.GetValue(i), map), i);
				return array;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
					list.Add(Remap(item, map));
				return list;
			}
			return value;
		}
	}

	public class Behaviour : Component
	{
		bool enabledSelf = true;
		internal bool awoken, started;

		public bool enabled
		{
			get { return enabledSelf; }
			set
			{
				if (enabledSelf == value)
					return;
				enabledSelf = value;
				if (awoken && gameObject.live)
					Send(value ? "OnEnable" : "OnDisable");
			}
		}

		// Awake once, then OnEnable when enabled
		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Send("Awake");
			}
			if (enabledSelf && !destroyed)
				Send("OnEnable");
		}

		internal override void CopyTo(Component copy, Dictionary<object, object> map)
		{
			base.CopyTo(copy, map);
			((Behaviour)copy).enabledSelf = enabledSelf;
		}

		internal virtual object Send(string message, params object[] args) { return null; }
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();

		// Only the public fields are copied, as Unity serialises them
		internal override void CopyTo(Component copy, Dictionary<object, object> map)
		{
			// Only public instance fields are copied here, so a private field marked
			// SerializeField keeps its default and a public NonSerialized field is still copied,
			// both unlike Unity. An object of a plain serialisable class is also shared with the
			// original, where Unity gives the copy its own instance.
			foreach (FieldInfo f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				f.SetValue(copy, Remap(f.GetValue(this), map));
			((Behaviour)copy).enabled = enabled;
		}

		// Calls a message by name, the most-derived declaration first, public or private
		internal override object Send(string message, params object[] args)
		{
			MethodInfo method;
			lock (Methods)
			{
				if (!Methods.TryGetValue((GetType(), message), out method))
				{
					for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
						foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (m.Name == message && m.GetParameters().Length == args.Length)
								method = m;
					Methods[(GetType(), message)] = method;
				}
			}
			if (method == null)
				return null;
			object result;
			try
			{
				result = method.Invoke(this, args.Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is IEnumerator)
				StartCoroutine((IEnumerator)result);
			return result;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { Owner = this, Routine = routine };
			// Runs to the first yield even on an inactive object or a destroyed behaviour, whereas
			// Unity logs an error and does not start a coroutine on an inactive object.
			Host.Step(c);
			return c;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour Owner;
		internal IEnumerator Routine;
		internal int ResumeFrame;
		internal double ResumeTime;
	}

	public class WaitForSeconds
	{
		internal float Seconds;

		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
