using System;
using UnityEngine;

/// <summary>
/// Helpers the host uses to build scenes in code: plain objects, boxes, sounds, and the shared
/// parts every game places (camera, god).
/// </summary>
public static class Scene
{
	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		// Under a prefab the object is part of that prefab, out of the scene.
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	public static GameObject Prefab(string name) { return GameObject.CreatePrefab(name); }

	public static T Add<T>(GameObject g, Action<T> set = null) where T : Component
	{
		T c = g.AddComponent<T>();
		if (set != null) set(c);
		return c;
	}

	/// <summary>A box collider of the given size on g.</summary>
	public static Collider Box(GameObject g, float w, float h, float d = 1, bool trigger = false)
	{
		Collider c = g.AddComponent<Collider>();
		c.size = new Vector3(w, h, d);
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>A solid box as ground or wall.</summary>
	public static GameObject Ground(string name, float x, float y, float w, float h, float z = 0, float d = 4)
	{
		GameObject g = Obj(name, null, x, y, z);
		Box(g, w, h, d);
		return g;
	}

	/// <summary>A sound found by name: an AudioSource, with ud_sound where a kind is given. Only music
	/// (korebgm 2) plays on awake; the others wait for a script to play them.</summary>
	public static AudioSource Sound(string name, Transform parent = null, int korebgm = -1)
	{
		GameObject g = Obj(name, parent);
		AudioSource a = g.AddComponent<AudioSource>();
		a.playOnAwake = korebgm == 2;
		if (korebgm >= 0) Add<ud_sound>(g, s => s.korebgm = korebgm);
		return a;
	}

	public static TextMesh Text(string name, Transform parent = null, float x = 0, float y = 0)
	{
		return Obj(name, parent, x, y).AddComponent<TextMesh>();
	}

	public static numberss Number(string name, Transform parent = null, float x = 0, float y = 0)
	{
		GameObject g = Obj(name, parent, x, y);
		g.AddComponent<TextMesh>();
		return g.AddComponent<numberss>();
	}

	/// <summary>The main camera, tagged MainCamera.</summary>
	public static Camera MainCamera(float x = 0, float y = 0, float z = -10, float size = 5)
	{
		GameObject g = Obj("Main Camera", null, x, y, z);
		g.tag = "MainCamera";
		Camera c = g.AddComponent<Camera>();
		c.orthographicSize = size;
		return c;
	}

	/// <summary>camera_control with ud_camera following targetname, its shake child holding the main camera.</summary>
	public static ud_camera CameraControl(string targetname, float x, float y, float z, Vector3 offset, Vector3 low, Vector3 high, float size = 5)
	{
		GameObject g = Obj("camera_control", null, x, y, z);
		GameObject ko = Obj("shake", g.transform);
		Camera cam = MainCamera(x, y, z, size);
		cam.transform.parent = ko.transform;
		cam.transform.localPosition = Vector3.zero;
		return Add<ud_camera>(g, c =>
		{
			c.targetname = targetname;
			c.offset = offset;
			c.ko = ko.transform;
			c.limitation = new[] { low, high };
			c.flashes = new[] { Obj("flash", g.transform) };
			c.flashes[0].SetActive(false);
		});
	}

	/// <summary>The god: input into key counters, score and lives; it survives level loads.</summary>
	public static ud_god God()
	{
		GameObject g = Obj("god");
		g.tag = "god";
		return Add<ud_god>(g, god =>
		{
			god.keyznum = new[] { 1, 2, 3, 4, 5 };
			god.keyzstr = new[] { "z", "x", "c", "v", "b" };
			god.keyzstr_sec = new[] { "space", "left shift", "left ctrl", "a", "s" };
		});
	}

	/// <summary>Physics layers: each side's shots touch only the other side's boxes.</summary>
	public static void Sides(int hero, int heroShot, int enemy, int enemyShot)
	{
		int[] ls = { hero, heroShot, enemy, enemyShot };
		foreach (int a in ls) foreach (int b in ls) Physics.IgnoreLayerCollision(a, b, true);
		Physics.IgnoreLayerCollision(heroShot, enemy, false);
		Physics.IgnoreLayerCollision(enemyShot, hero, false);
	}

	/// <summary>A shot or attack box: ud_bullet with a trigger box and a kinematic Rigidbody.</summary>
	public static ud_bullet Shot(GameObject g, int layer, float spd, float power, string damagename, float deathtime, float size = 0.3f)
	{
		g.layer = layer;
		Box(g, size, size, 1, true);
		g.AddComponent<Rigidbody>().isKinematic = true;
		return Add<ud_bullet>(g, b => { b.spd = spd; b.power = power; b.damagename = damagename; b.deathtime = deathtime; });
	}

	/// <summary>A trigger box on its own child, on the given layer.</summary>
	public static GameObject Hitbox(string name, Transform parent, int layer, float w, float h)
	{
		GameObject g = Obj(name, parent);
		g.layer = layer;
		Box(g, w, h, 1, true);
		return g;
	}

	/// <summary>Missing art: a blank placeholder sprite.</summary>
	public static Sprite Blank(string name = "blank") { return new Sprite { name = name }; }

	/// <summary>An animation in state, that plays the named sound at its start and destroys its object at dest (ud_soundevent).</summary>
	public static void SoundEvent(GameObject g, string state, string sound, float dest)
	{
		Animator a = g.AddComponent<Animator>();
		a.state = state;
		if (sound != null) a.AddEvent(state, 0, "playsnd", sound);
		a.AddEvent(state, dest, "dest");
		g.AddComponent<ud_soundevent>();
	}

	/// <summary>An animation event that sets ud_animstate.nowstate when state reaches time.</summary>
	public static void StateEvent(Animator anim, string state, float time, string nowstate)
	{
		anim.AddEvent(state, time, "statechange", nowstate);
	}
}
