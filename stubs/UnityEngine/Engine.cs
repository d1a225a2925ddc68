// A stand-in for the Unity engine (not Unity's code): the host's part that runs the scripts, with
// the frame loop, messages, deferred destroys, levels, Instantiate and the serialized defaults,
// plus Time, Input, Application, Screen and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host's part: levels, the frame step, and what the scripts' calls need.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		static readonly HashSet<long> touching = new HashSet<long>();
		static readonly Dictionary<Collider, int> colliderIds = new Dictionary<Collider, int>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int building, pendingLevel = -1, nextColliderId;
		internal static int loadedLevel;

		/// <summary>The number of frames run since the last Reset.</summary>
		public static int frame { get; private set; }
		/// <summary>The different exceptions the scripts threw (each also written once to standard error).</summary>
		public static readonly List<string> errors = new List<string>();

		/// <summary>Forgets every object, level, input and time: a fresh engine.</summary>
		public static void Reset(int seed = 1)
		{
			foreach (GameObject g in objects.ToArray()) MarkDestroyed(g);
			objects.Clear(); components.Clear(); pendingDestroy.Clear(); levels.Clear(); touching.Clear();
			colliderIds.Clear(); errors.Clear();
			building = 0; pendingLevel = -1; loadedLevel = 0; frame = 0;
			Time.Reset(); Input.Reset(); Physics.Reset(); AudioSource.started.Clear();
			Random.Seed(seed);
		}

		/// <summary>Registers a level in build order with the code that builds it.</summary>
		public static void RegisterLevel(string name, Action build) { levels.Add(new KeyValuePair<string, Action>(name, build)); }
		internal static int LevelIndex(string name) { return levels.FindIndex(l => l.Key == name); }
		internal static string LevelName(int i) { return i >= 0 && i < levels.Count ? levels[i].Key : ""; }
		/// <summary>
		/// An index outside the registered levels, including -1 for an unknown name, is dropped
		/// without a message; Unity logs an error that the level could not be loaded.
		/// </summary>
		internal static void RequestLevel(int index) { if (index >= 0 && index < levels.Count) pendingLevel = index; }

		/// <summary>Loads a level at once (the host's first load).</summary>
		public static void LoadLevelNow(string name) { LoadLevelNow(LevelIndex(name)); }
		static void LoadLevelNow(int index)
		{
			pendingLevel = -1;
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null && !g.keep && !g.destroyed) DestroyNow(g);
			loadedLevel = index;
			Build(levels[index].Value);
		}

		/// <summary>Runs build as a scene load does: Awake comes after everything is made.</summary>
		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building == 0) AwakeAll(null);
		}

		internal static void Added(Component c)
		{
			components.Add(c);
			Behaviour b = c as Behaviour;
			if (b != null && building == 0 && c.gameObject.inScene && c.gameObject.activeInHierarchy) Awake(b);
		}

		internal static void AwakeHierarchy(GameObject g)
		{
			if (building == 0) AwakeAll(g);
		}
		static void AwakeAll(GameObject under)
		{
			foreach (Component c in components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null || b.awoken || !b.alive || !b.gameObject.inScene || !b.gameObject.activeInHierarchy) continue;
				if (under != null && !IsUnder(b.transform, under.transform)) continue;
				Awake(b);
			}
		}
		static bool IsUnder(Transform t, Transform top)
		{
			for (; t != null; t = t.parent) if (t == top) return true;
			return false;
		}
		/// <summary>A MonoBehaviour gets Awake; an AudioSource with playOnAwake starts playing.</summary>
		static void Awake(Behaviour b)
		{
			b.awoken = true;
			AudioSource a = b as AudioSource;
			if (b is MonoBehaviour) Call((MonoBehaviour)b, "Awake");
			else if (a != null && a.playOnAwake && a.enabled) a.Play();
		}

		/// <summary>One frame of step seconds.</summary>
		public static void Step(float step)
		{
			frame++;
			Time.Advance(step);
			Input.BeginFrame();
			Physics.Step(components);
			Triggers();
			Component[] now = components.ToArray();
			foreach (Component c in now)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.started && b.awoken && Runs(b)) { b.started = true; Call(b, "Start"); }
			}
			foreach (Component c in now)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.started && Runs(b)) Call(b, "Update");
			}
			foreach (Component c in now)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.started && Runs(b)) Call(b, "LateUpdate");
			}
			foreach (Component c in now)
			{
				if (!c.alive || !c.gameObject.inScene || !c.gameObject.activeInHierarchy) continue;
				Animator a = c as Animator;
				if (a != null) a.Advance(Time.deltaTime);
				AudioSource s = c as AudioSource;
				if (s != null && s.isPlaying) s.time += Time.deltaTime;
			}
			RunDestroys();
			if (pendingLevel >= 0) { LoadLevelNow(pendingLevel); RunDestroys(); }
			if (frame % 60 == 0) components.RemoveAll(c => !c.alive);
		}
		static bool Runs(MonoBehaviour b) { return b.alive && b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy; }

		static MethodInfo Method(Type t, string name)
		{
			string key = t.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type k = t; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
				foreach (MethodInfo mi in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
			methods[key] = m;
			return m;
		}
		static void Call(MonoBehaviour b, string name, object arg = null)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return;
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				m.Invoke(b, ps.Length == 0 ? null : new object[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
			}
			catch (TargetInvocationException e)
			{
				Exception x = e.InnerException ?? e;
				string msg = b.GetType().Name + "." + name + " on " + b.name + ": " + x.GetType().Name + ": " + x.Message;
				// A message already in errors is dropped, so a script that throws every frame is
				// reported once; Unity logs every exception each time it is thrown.
				if (errors.Contains(msg)) return;
				Console.Error.WriteLine(msg + "\n" + x.StackTrace);
				errors.Add(msg);
			}
		}
		internal static void SendMessage(GameObject g, string method, object arg)
		{
			// Behaviours with no method of that name are passed over silently, unlike Unity's
			// SendMessage, which by default logs an error when nothing receives it.
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.alive) Call(b, method, arg);
			}
		}

		/// <summary>
		/// Only OnTriggerEnter is sent, when bounding boxes start to overlap, and only to the two
		/// colliders' own GameObjects; Unity also sends OnTriggerStay and OnTriggerExit, and sends
		/// to the GameObject of an attached Rigidbody too.
		/// </summary>
		static void Triggers()
		{
			List<Collider> cs = new List<Collider>();
			foreach (Component c in components)
			{
				Collider k = c as Collider;
				if (k != null && k.enabled && k.alive && k.gameObject.inScene && k.gameObject.activeInHierarchy) cs.Add(k);
			}
			HashSet<long> seen = new HashSet<long>();
			List<Collider[]> began = new List<Collider[]>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					Collider a = cs[i], b = cs[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					if (a.gameObject == b.gameObject || Physics.Ignored(a.gameObject.layer, b.gameObject.layer)) continue;
					if (!a.HasBody() && !b.HasBody()) continue;
					if (!a.bounds.Overlaps(b.bounds)) continue;
					int ia = Id(a), ib = Id(b);
					long key = ia < ib ? ((long)ia << 32) | (uint)ib : ((long)ib << 32) | (uint)ia;
					seen.Add(key);
					if (!touching.Contains(key)) began.Add(new[] { a, b });
				}
			touching.Clear();
			touching.UnionWith(seen);
			foreach (Collider[] p in began)
			{
				if (p[0].alive && p[1].alive) SendMessage(p[0].gameObject, "OnTriggerEnter", p[1]);
				if (p[0].alive && p[1].alive) SendMessage(p[1].gameObject, "OnTriggerEnter", p[0]);
			}
		}
		static int Id(Collider c)
		{
			int id;
			if (!colliderIds.TryGetValue(c, out id)) colliderIds[c] = id = ++nextColliderId;
			return id;
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (!ReferenceEquals(obj, null)) pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		static void RunDestroys()
		{
			for (int i = 0; i < pendingDestroy.Count; i++)
			{
				if (pendingDestroy[i].Value > Time.time) continue;
				Object o = pendingDestroy[i].Key;
				pendingDestroy.RemoveAt(i--);
				// A Transform handed to Destroy is skipped without a message; Unity logs an error
				// for it.
				GameObject g = o as GameObject;
				if (g != null) DestroyNow(g);
				else if (o is Component && !(o is Transform)) { o.destroyed = true; ((Component)o).gameObject.components.Remove((Component)o); }
			}
		}
		static void DestroyNow(GameObject g)
		{
			if (g.destroyed) return;
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			MarkDestroyed(g);
			objects.RemoveAll(o => o.destroyed);
		}
		/// <summary>
		/// No OnDestroy is sent to the destroyed behaviours, though Unity sends it.
		/// </summary>
		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components) { c.destroyed = true; Collider k = c as Collider; if (k != null) colliderIds.Remove(k); }
			foreach (Transform t in g.transform.children) MarkDestroyed(t.gameObject);
		}

		internal static Object[] FindObjectsOfType(Type type)
		{
			List<Object> l = new List<Object>();
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && c.alive && c.gameObject.inScene && c.gameObject.activeInHierarchy) l.Add(c);
			Array a = Array.CreateInstance(type, l.Count);
			for (int i = 0; i < l.Count; i++) a.SetValue(l[i], i);
			return (Object[])a;
		}

		/// <summary>Copies the whole hierarchy; the copy is an active root object in the scene.</summary>
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			building++;
			GameObject copy;
			try
			{
				copy = CloneTree(src, null, map);
				foreach (KeyValuePair<object, object> p in new List<KeyValuePair<object, object>>(map))
					if (p.Key is Component && !(p.Key is Transform)) Serializer.Copy((Component)p.Key, (Component)p.Value, map);
				copy.name = src.name + "(Clone)";
				copy.transform.position = position;
				copy.transform.rotation = rotation;
			}
			finally { building--; }
			if (building == 0) AwakeAll(copy);
			return original is GameObject ? copy : (Object)map[original];
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name);
			g.tag = src.tag; g.layer = src.layer; g.activeSelfValue = src.activeSelfValue;
			map[src] = g; map[src.transform] = g.transform;
			if (parent != null) { g.transform.parentRaw = parent; }
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				g.Attach(n);
				Added(n);
				map[c] = n;
			}
			foreach (Transform t in src.transform.children.ToArray())
				if (!t.destroyed) CloneTree(t.gameObject, g.transform, map);
			return g;
		}
	}

	/// <summary>Unity's serialization rules, as far as the scripts rely on them.</summary>
	static class Serializer
	{
		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
			Type t = f.FieldType;
			return !typeof(Delegate).IsAssignableFrom(t) && !t.IsInterface && t != typeof(object) && !typeof(IDictionary).IsAssignableFrom(t);
		}
		static IEnumerable<FieldInfo> Fields(Type t, Type stop)
		{
			for (Type k = t; k != null && k != stop && k != typeof(object); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}
		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && t != typeof(string) && !t.IsArray && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
		}

		/// <summary>What the inspector gives null fields: "", empty arrays and lists, new [Serializable] values.</summary>
		internal static void FillDefaults(object o, int depth = 0)
		{
			if (!(o is MonoBehaviour) && !IsSerializableClass(o.GetType())) return;
			foreach (FieldInfo f in Fields(o.GetType(), typeof(MonoBehaviour)))
			{
				if (!Serialized(f)) continue;
				object v = f.GetValue(o);
				Type t = f.FieldType;
				if (v == null)
				{
					if (t == typeof(string)) v = "";
					else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
					else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
					else if (IsSerializableClass(t) && depth < 7) v = Activator.CreateInstance(t);
					f.SetValue(o, v);
				}
				if (v is IList)
				{
					IList l = (IList)v;
					Type e = t.IsArray ? t.GetElementType() : (t.IsGenericType ? t.GetGenericArguments()[0] : null);
					for (int i = 0; e != null && i < l.Count; i++)
					{
						if (l[i] == null && e == typeof(string)) l[i] = "";
						else if (l[i] == null && IsSerializableClass(e) && depth < 7) l[i] = Activator.CreateInstance(e);
						if (l[i] != null && IsSerializableClass(e)) FillDefaults(l[i], depth + 1);
					}
				}
				else if (v != null && IsSerializableClass(t)) FillDefaults(v, depth + 1);
			}
		}

		internal static void Copy(Component from, Component to, Dictionary<object, object> map)
		{
			bool user = from is MonoBehaviour;
			foreach (FieldInfo f in Fields(from.GetType(), user ? typeof(MonoBehaviour) : typeof(Component)))
				if (user ? Serialized(f) : !f.IsNotSerialized) f.SetValue(to, Remap(f.GetValue(from), map));
			Behaviour b = from as Behaviour;
			if (b != null) ((Behaviour)to).enabled = b.enabled;
		}
		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object m;
			if (v is Object)
			{
				if (map.TryGetValue(v, out m)) return m;
				if (v is Material) return ((Material)v).Clone();
				return v;
			}
			Type t = v.GetType();
			if (t.IsArray)
			{
				Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList && t.IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(Remap(e, map));
				return n;
			}
			if (v is IDictionary) return Activator.CreateInstance(t, v);
			if (IsSerializableClass(t))
			{
				object n = Activator.CreateInstance(t);
				foreach (FieldInfo f in Fields(t, null)) if (Serialized(f)) f.SetValue(n, Remap(f.GetValue(v), map));
				return n;
			}
			return v;
		}
	}

	public static class Time
	{
		static float scale = 1;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeScale { get { return scale; } set { scale = value; } }
		/// <summary>
		/// The host's step is taken as it is; Unity caps deltaTime at Time.maximumDeltaTime.
		/// </summary>
		internal static void Advance(float step) { unscaledDeltaTime = step; deltaTime = step * scale; time += deltaTime; }
		internal static void Reset() { scale = 1; deltaTime = unscaledDeltaTime = time = 0; }
	}

	/// <summary>The host sets keys and buttons by name, axes and the mouse; the scripts read them.</summary>
	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), last = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition { get; set; }

		/// <summary>For the host: holds or releases a key or button by name ("z", "f7", "Fire1" ...).</summary>
		public static void SetKey(string name, bool on) { if (on) held.Add(name); else held.Remove(name); }
		/// <summary>For the host: sets an axis ("Horizontal", "Mouse X" ...).</summary>
		public static void SetAxis(string name, float value) { axes[name] = value; }
		/// <summary>For the host: releases every key, button and axis.</summary>
		public static void ReleaseAll() { held.Clear(); axes.Clear(); }
		internal static void Reset() { ReleaseAll(); last.Clear(); down.Clear(); up.Clear(); mousePosition = Vector3.zero; }
		internal static void BeginFrame()
		{
			down.Clear(); up.Clear();
			foreach (string k in held) if (!last.Contains(k)) down.Add(k);
			foreach (string k in last) if (!held.Contains(k)) up.Add(k);
			last.Clear(); last.UnionWith(held);
		}
		static string Name(KeyCode k) { return k.ToString().ToLowerInvariant(); }

		/// <summary>
		/// An axis the host never set reads 0 and an unset button reads false; Unity throws for an
		/// axis or button not defined in its input settings.
		/// </summary>
		public static float GetAxisRaw(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetKey(string name) { return name != null && held.Contains(name); }
		public static bool GetKey(KeyCode key) { return held.Contains(Name(key)); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(Name(key)); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(Name(key)); }
	}

	public static class Application
	{
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.LevelName(Engine.loadedLevel); } }
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(int index) { Engine.RequestLevel(index); }
		public static void LoadLevel(string name) { Engine.RequestLevel(Engine.LevelIndex(name)); }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1280 by 720 here; Unity reports the actual size of the game window.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class Debug
	{
		/// <summary>
		/// This draws nothing; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
