// Stand-in for Unity: the built-in components the game's scripts use, with 2-D box physics and an orthographic camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		internal Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		Vector3 lossyScale
		{
			get
			{
				Vector3 s = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
				return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}

		public Vector3 position
		{
			get
			{
				if (parentTransform == null)
					return localPosition;
				Vector3 s = parentTransform.lossyScale;
				Vector3 scaled = new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z * s.z);
				return parentTransform.position + parentTransform.rotation * scaled;
			}
			set
			{
				if (parentTransform == null)
				{
					localPosition = value;
					return;
				}
				Vector3 s = parentTransform.lossyScale;
				Vector3 v = parentTransform.rotation.Inverse * (value - parentTransform.position);
				localPosition = new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : parentTransform.rotation.Inverse * value; }
		}

		// Keeps the world position and rotation
		internal void SetParent(Transform newParent)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			position = p;
			rotation = r;
		}

		// Moves along the object's own axes
		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.gameObject.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		// This object and all below it, parents first
		internal List<GameObject> Tree()
		{
			List<GameObject> list = new List<GameObject> { gameObject };
			foreach (Transform c in children.ToArray())
				list.AddRange(c.Tree());
			return list;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Vector2 mainTextureOffset;

		internal Material Copy() { return (Material)MemberwiseClone(); }

		public void SetColor(string propertyName, Color value)
		{
			// Only "_Color" is stored in this stub; any other property name is ignored, whereas
			// Unity sets whatever named property the shader has.
			if (propertyName == "_Color")
				color = value;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material own;

		// Each renderer has its own copy
		public Material material { get { return own ?? (own = new Material()); } }

		internal override void CopyTo(Component copy, Dictionary<object, object> map)
		{
			Renderer r = (Renderer)copy;
			r.enabled = enabled;
			r.own = material.Copy();
		}
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The nearest Rigidbody on this object or a parent
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.gameObject.rigidbody;
					if (body != null)
						return body;
				}
				return null;
			}
		}

		internal virtual Vector3 Size { get { return Vector3.zero; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override Vector3 Size { get { return size; } }
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionY = 4
	}

	public enum ForceMode
	{
		VelocityChange = 2
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool detectCollisions = true;
		public RigidbodyConstraints constraints;

		/// <summary>
		/// This stub never sleeps, so IsSleeping is always false and WakeUp does nothing; Unity
		/// puts resting bodies to sleep.
		/// </summary>
		public bool IsSleeping() { return false; }
		public void WakeUp() { }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += force;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		// Hits the collider whose box holds the ray's x and y, nearest along +z
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (Box box in Boxes())
			{
				Vector3 p = box.centre;
				// The ray's direction is ignored, and only box colliders have a size, so other
				// colliders act as points; Unity casts along the direction against real shapes.
				if (Math.Abs(ray.origin.x - p.x) > box.half.x || Math.Abs(ray.origin.y - p.y) > box.half.y || p.z < ray.origin.z || p.z >= nearest)
					continue;
				nearest = p.z;
				hitInfo.collider = box.collider;
			}
			return hitInfo.collider != null;
		}

		// A collider's box as it stands this step: centre, half size and body
		struct Box
		{
			public Collider collider;
			public Rigidbody body;
			public Vector3 centre, half;

			public bool Overlaps(Box o)
			{
				// Overlap here tests only x and y, with a 0.01 margin, and ignores z; Unity tests
				// real 3-D shapes with no such margin.
				return Math.Abs(centre.x - o.centre.x) <= half.x + o.half.x + 0.01f && Math.Abs(centre.y - o.centre.y) <= half.y + o.half.y + 0.01f;
			}
		}

		static readonly HashSet<(Collider, Collider)> Touching = new HashSet<(Collider, Collider)>();

		internal static void Reset()
		{
			gravity = new Vector3(0, -9.81f, 0);
			Touching.Clear();
		}

		static List<Box> Boxes()
		{
			List<Box> boxes = new List<Box>();
			foreach (Collider c in Host.Colliders())
				boxes.Add(new Box { collider = c, body = c.attachedRigidbody, centre = c.transform.position, half = c.Size * 0.5f });
			return boxes;
		}

		// Moves the dynamic bodies, rests them on solid ground, then sends the new contacts
		internal static void Step(float dt)
		{
			List<Box> boxes = Boxes();
			foreach (GameObject g in Host.All.ToArray())
			{
				Rigidbody body = g.live ? g.GetComponent<Rigidbody>() : null;
				if (body == null || body.isKinematic)
					continue;
				body.velocity += gravity * dt;
				if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0)
					body.velocity.y = 0;
				body.transform.position += body.velocity * dt;
				if (body.velocity.y > 0)
					continue;
				foreach (Box mine in boxes)
				{
					if (mine.collider.isTrigger || mine.body != body)
						continue;
					Box moved = mine;
					moved.centre = mine.collider.transform.position;
					foreach (Box ground in boxes)
					{
						if (ground.collider.isTrigger || ground.body != null || !moved.Overlaps(ground))
							continue;
						float top = ground.centre.y + ground.half.y;
						float bottom = moved.centre.y - moved.half.y;
						if (bottom < top && bottom - body.velocity.y * dt >= top - 0.01f)
						{
							body.transform.position += new Vector3(0, top - bottom, 0);
							body.velocity.y = 0;
						}
					}
				}
			}

			boxes = Boxes();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < boxes.Count; i++)
			{
				Rigidbody a = boxes[i].body;
				for (int j = i + 1; j < boxes.Count; j++)
				{
					Rigidbody b = boxes[j].body;
					if (a == b || (a != null && !a.detectCollisions) || (b != null && !b.detectCollisions))
						continue;
					if (!boxes[i].Overlaps(boxes[j]))
						continue;
					(Collider, Collider) pair = (boxes[i].collider, boxes[j].collider);
					now.Add(pair);
					if (!Touching.Contains(pair))
						entered.Add(pair);
				}
			}
			Touching.Clear();
			Touching.UnionWith(now);

			foreach ((Collider a, Collider b) in entered)
			{
				if (a.isTrigger || b.isTrigger)
				{
					Host.SendAll(a.gameObject, "OnTriggerEnter", b);
					Host.SendAll(b.gameObject, "OnTriggerEnter", a);
				}
				else
				{
					Host.SendAll(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
					Host.SendAll(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
				}
			}
		}
	}

	// Orthographic, looking along +z; orthographicSize is half the height in world units
	public class Camera : Behaviour
	{
		/// <summary>
		/// The default here is 384; Unity's default orthographicSize is 5.
		/// </summary>
		public float orthographicSize = 384f;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in Host.All)
				{
					Camera c = g.live && g.tag == "MainCamera" ? g.GetComponent<Camera>() : null;
					if (c != null && c.enabled)
						return c;
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		float unitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * unitsPerPixel, c.y + (position.y - Screen.height / 2f) * unitsPerPixel, c.z + position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 p = ScreenToWorldPoint(position);
			p.z = transform.position.z;
			return new Ray(p, new Vector3(0, 0, 1));
		}

		internal Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / unitsPerPixel + Screen.width / 2f, (position.y - c.y) / unitsPerPixel + Screen.height / 2f, position.z - c.z);
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Play and Stop do nothing in this stub; Unity plays and stops the clip.
		/// </summary>
		public void Play() { }
		public void Stop() { }
	}

	public static class AudioListener
	{
		public static bool pause;
		public static float volume = 1f;
	}

	public class ParticleSystem : Component
	{
		/// <summary>
		/// These do nothing in this stub, so no particles are emitted or cleared as in Unity.
		/// </summary>
		public void Play() { }
		public void Stop() { }
		public void Clear() { }
	}
}
