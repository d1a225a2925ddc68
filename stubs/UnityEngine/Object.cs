// A stand-in for the Unity engine (not Unity's code): objects, game objects, components and the
// transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public Type type; public RequireComponent(Type t) { type = t; } }
	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

	public enum KeyCode { C, R, F7, F8, F9 }
	public enum Space { World, Self }
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, CollidedBelow = 4 }

	public class Object
	{
		internal bool destroyed;
		string ownname = "";
		public virtual string name { get { return ownname; } set { ownname = value; } }
		internal virtual bool alive { get { return !destroyed; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || !a.alive, bn = ReferenceEquals(b, null) || !b.alive;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { Engine.ScheduleDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
			// Called on a child, this keeps that child's whole root hierarchy; Unity only honours
			// the call for root objects and logs a warning otherwise.
			if (g != null) g.transform.root.gameObject.keep = true;
		}
		public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjectsOfType(type); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, position, rotation);
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true, keep, prefab;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool isPrefab)
		{
			this.name = name;
			prefab = isPrefab;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}
		/// <summary>For the host: a GameObject outside the scene, to be copied with Instantiate.</summary>
		public static GameObject CreatePrefab(string name) { return new GameObject(name, true); }

		internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get { return activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		/// <summary>In the scene (not a prefab, nor a child of one) and not destroyed.</summary>
		public bool inScene { get { return !destroyed && !transform.root.gameObject.prefab; } }
		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			if (value) Engine.AwakeHierarchy(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(t);
			Serializer.FillDefaults(c);
			Attach(c);
			Engine.Added(c);
			return c;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type t)
		{
			foreach (Component c in components) if (t.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SendMessage(string method, object arg) { Engine.SendMessage(this, method, arg); }

		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.objects) if (g.name == name && g.inScene && g.activeInHierarchy) return g;
			return null;
		}
		/// <summary>
		/// Any tag string is accepted and an unknown one just gives an empty array; Unity throws
		/// for a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject g in Engine.objects) if (g.tag == tag && g.inScene && g.activeInHierarchy) l.Add(g);
			return l.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal override bool alive { get { return !destroyed && gameObject != null && !gameObject.destroyed; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		/// <summary>The engine copies this state when the component is instantiated.</summary>
		internal virtual void CopyFrom(Component original, Func<object, object> remap) { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		[NonSerialized] internal bool awoken;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	public class Transform : Component
	{
		Vector3 lpos = Vector3.zero, lscale = Vector3.one;
		Quaternion lrot = Quaternion.identity;
		Transform par;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Quaternion localRotation { get { return lrot; } set { lrot = value; } }
		public Vector3 localScale { get { return lscale; } set { lscale = value; } }
		public Transform root { get { return par == null ? this : par.root; } }
		internal Transform parentRaw { set { par = value; par.children.Add(this); } }

		public Vector3 lossyScale
		{
			get { return par == null ? lscale : Scale(par.lossyScale, lscale); }
		}
		public Vector3 position
		{
			get { return par == null ? lpos : par.TransformPoint(lpos); }
			set { lpos = par == null ? value : par.InverseTransformPoint(value); }
		}
		/// <summary>Through each parent's position, rotation and scale in turn, as a matrix would.</summary>
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = lpos + lrot * Scale(lscale, p);
			return par == null ? q : par.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = par == null ? p : par.InverseTransformPoint(p);
			return Unscale(Quaternion.Inverse(lrot) * (q - lpos), lscale);
		}
		public Quaternion rotation
		{
			get { return par == null ? lrot : par.rotation * lrot; }
			set { lrot = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		}
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		/// <summary>Setting the parent keeps the world pose.</summary>
		public Transform parent
		{
			get { return par; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (par != null) par.children.Remove(this);
				par = value;
				if (par != null) par.children.Add(this);
				position = p;
				rotation = r;
				lscale = par == null ? s : Unscale(s, par.lossyScale);
			}
		}

		public void Translate(Vector3 v) { Translate(v, Space.Self); }
		public void Translate(Vector3 v, Space space) { position = position + (space == Space.Self ? rotation * v : v); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space space)
		{
			if (space == Space.Self) lrot = lrot * Quaternion.Euler(eulers);
			else rotation = Quaternion.Euler(eulers) * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		/// <summary>A direct child by name.</summary>
		public Transform FindChild(string name)
		{
			// A name containing '/' is matched as a plain name here; Unity's Transform.Find and
			// FindChild walk it as a path down the hierarchy.
			foreach (Transform c in children) if (c.gameObject.name == name && !c.destroyed) return c;
			return null;
		}

		static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Unscale(Vector3 a, Vector3 s)
		{
			return new Vector3(s.x == 0 ? 0 : a.x / s.x, s.y == 0 ? 0 : a.y / s.y, s.z == 0 ? 0 : a.z / s.z);
		}
	}
}
