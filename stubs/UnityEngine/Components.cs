// A stand-in for the Unity engine (not Unity's code): camera, renderers, material, text, particles,
// sound and animator. Nothing is drawn or heard; each keeps what is set on it for the host to read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A plain orthographic view around the camera's position.</summary>
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;
		public float pixelWidth { get { return Screen.width * rect.width; } }
		public float pixelHeight { get { return Screen.height * rect.height; } }

		/// <summary>The first active Camera whose GameObject is tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		float ViewWidth { get { return orthographicSize * 2 * (pixelHeight > 0 ? pixelWidth / pixelHeight : 1); } }
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(rect.x * Screen.width + (l.x / ViewWidth + 0.5f) * pixelWidth,
				rect.y * Screen.height + (l.y / (orthographicSize * 2) + 0.5f) * pixelHeight, l.z);
		}
		public Ray ScreenPointToRay(Vector3 s)
		{
			float fx = (s.x - rect.x * Screen.width) / pixelWidth - 0.5f, fy = (s.y - rect.y * Screen.height) / pixelHeight - 0.5f;
			Vector3 o = transform.position + transform.right * (fx * ViewWidth) + transform.up * (fy * orthographicSize * 2);
			return new Ray(o, transform.forward);
		}
	}

	public class Material : Object
	{
		public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
		public void SetColor(string name, Color c) { colors[name] = c; }
		public void SetTextureOffset(string name, Vector2 v) { offsets[name] = v; }
		public void SetTextureScale(string name, Vector2 v) { scales[name] = v; }
		internal Material Clone()
		{
			Material m = new Material();
			foreach (var p in colors) m.colors[p.Key] = p.Value;
			foreach (var p in offsets) m.offsets[p.Key] = p.Value;
			foreach (var p in scales) m.scales[p.Key] = p.Value;
			return m;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material own;
		/// <summary>Each renderer has its own Material.</summary>
		public Material material { get { return own ?? (own = new Material()); } set { own = value; } }
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class TrailRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public class AudioSource : Behaviour
	{
		/// <summary>For the host: the names of the objects whose sound started, in order.</summary>
		public static readonly List<string> started = new List<string>();
		public float volume = 1;
		public float pitch = 1;
		public float time;
		/// <summary>Played when its object wakes, as the inspector's default.</summary>
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }
		public void Play() { time = 0; isPlaying = true; started.Add(name); }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		class Event { public string state, method, arg; public float time; }
		readonly List<Event> events = new List<Event>();
		readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public float speed = 1;
		/// <summary>For the host: the state last played and its time in seconds.</summary>
		public string state = "";
		public float stateTime;

		/// <summary>Plays the state from its start, unless it is already playing.</summary>
		public void Play(string name) { if (name != state) Play(name, 0, 0); }
		/// <summary>normalizedTime is taken as a fraction of one second.</summary>
		public void Play(string name, int layer, float normalizedTime) { state = name; stateTime = normalizedTime; }
		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }

		/// <summary>For the host: when the state's time passes time, method(arg) is sent to this GameObject.</summary>
		public void AddEvent(string stateName, float time, string method, string arg = null)
		{
			events.Add(new Event { state = stateName, time = time, method = method, arg = arg });
		}
		internal void Advance(float dt)
		{
			if (!enabled) return;
			float before = stateTime;
			string now = state;
			stateTime += dt * speed;
			foreach (Event e in events.ToArray())
				if (state == now && e.state == now && e.time >= before && e.time < stateTime) gameObject.SendMessage(e.method, e.arg);
		}
	}
}
