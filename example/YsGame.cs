/*
 * Registers three levels with the Engine and builds each scene in code through the Scene helpers:
 * a title, one stage, and an ending that reuses the title script. Teki, Item and Hero each make a
 * root object with a ud_chara and a script component. The component is filled in through a
 * Scene.Add callback and its fields point at child objects made just before. Levels load through
 * Engine.Build, which holds every Awake until the whole build method returns, so all fields set
 * here are in place before Awake.
 */
using UnityEngine;

/// <summary>
/// The 3D action game's levels, built in code: the title, stage01 (two grounds over water, items, a
/// spinning togebou, a rollblade, a dog, a deadly box, a lift and a grab, and the goal nancy) and the
/// ending with its credits.
/// </summary>
public static class YsGame
{
	public static void Register()
	{
		// Registration order is build order, so these get the indices 0, 1 and 2 that
		// Application.LoadLevel(int) and loadedLevel use; Engine.Reset clears the list, so
		// Register has to run after it.
		Engine.RegisterLevel("title", Title);
		Engine.RegisterLevel("stage01", Stage01);
		Engine.RegisterLevel("ending", Ending);
	}

	static void Music()
	{
		Scene.Sound("bgm", null, 2).GetComponent<ud_sound>().kyokuid = 5;
	}

	static void Title()
	{
		Scene.MainCamera(0, 2, -10);
		Scene.God();
		Music();
		GameObject title = Scene.Obj("title");
		title.AddComponent<ud_chara>();
		title.AddComponent<ys_title>();
		Scene.Text("title_text").text = "PRESS JUMP";
	}

	static void Stage01()
	{
		Camera cam = Scene.MainCamera(0, 2, -8);
		Scene.God();
		Music();
		foreach (string n in new[] { "snd_chakuti", "snd_water", "snd_death", "snd_goal", "snd_rev", "snd_gururu", "snd_wanwan", "snd_kyain", "snd_get" })
			Scene.Sound(n, null, 0);
		// Two grounds with water between them (z 15 to 17); below y -4 is the water.
		Scene.Ground("ground_a", 0, -0.5f, 12, 1, 5, 20);
		// Reading the arguments as centre z and depth, ground_a at 5 and 20 spans -5 to 15, and
		// ground_b at 28.5 and 23 spans 17 to 40, which leaves the gap named above.
		Scene.Ground("ground_b", 0, -0.5f, 12, 1, 28.5f, 23);
		// One splash prefab serves as the death effect of the hero, the dog and every ragdoll
		// part.
		GameObject splash = Scene.Prefab("splash");
		splash.AddComponent<SpriteRenderer>();

		Hero(cam, splash);

		GameObject item = Item("item", null, 0, 3, false);
		Item("item", null, 2, 6, false);
		// The third item is a prefab rather than a placed object, so its x and z are not used; it
		// is the only entry the spawner is given.
		GameObject itemprefab = Item("item", null, 0, 0, true);
		Scene.Add<ys_spwner>(Scene.Obj("spawner", null, -2, 1, 4), s => s.prefab_spwn = new[] { itemprefab });

		ys_teki toge = Teki("togebou", "togebou", 4, 1, 8);
		toge.tag = "enemy";
		// The togebou's own root carries its trigger box, while the other enemies get theirs as
		// tagged children through Blade.
		Scene.Box(toge.gameObject, 1, 2, 1, true);
		ys_teki roll = Teki("rollblade", "rollblade", -4, 1, 10);
		roll.GetComponent<ud_chara>().spd = 1;
		Blade(roll.transform, "blade", 3, 0.5f, 0.5f);

		ys_teki inu = Teki("inu", "inu", 0, 1, 12);
		Scene.Add<CharacterController>(inu.gameObject, c => c.size = new Vector3(1, 1, 1.5f));
		ud_chara ic = inu.GetComponent<ud_chara>();
		ic.fall_and_land = true; ic.grav_ity_on = true; ic.spd = 8;
		Blade(inu.transform, "blade", 0.8f, 0.8f, 0.8f, 0, 0, 1);
		GameObject jaws = Scene.Obj("jaws", inu.transform, 0, 0, 1);
		jaws.SetActive(false);
		// This replaces the body transform that Teki put in pos_tr, so the dog's pos_tr holds only
		// the hidden jaws.
		inu.pos_tr = new[] { jaws.transform };
		inu.eff_die = splash;

		// Behind the start: a deadly box, and a lift and a grab whose owner goes to its step 10.
		Blade(null, "hantei_enemy", 1, 2, 1, -4, 1, -3);
		// Teki gives each one a root and a body; Blade adds the child tagged "lifter" or "grabb".
		Blade(Teki("lift", "lift", 0, 1, -4).transform, "lifter", 1, 2, 1);
		Blade(Teki("grab", "grab", 4, 1, -3).transform, "grabb", 1, 2, 1);

		GameObject nancy = Scene.Obj("nancy", null, 0, 1, 35);
		nancy.tag = "nancy";
		Scene.Box(nancy, 2, 2, 2, true);
		Scene.Obj("truck_goal", null, 0, 1, 38).AddComponent<Animator>();
	}

	static ys_teki Teki(string name, string type, float x, float y, float z)
	{
		GameObject g = Scene.Obj(name, null, x, y, z);
		Scene.Add<ud_chara>(g, c => c.searchhero = true);
		GameObject body = Scene.Obj("body", g.transform);
		// pos_tr and anim both start as one-entry arrays on the child body; a caller can overwrite
		// them afterwards, as Stage01 does for the dog.
		return Scene.Add<ys_teki>(g, t => { t.enemytype = type; t.pos_tr = new[] { body.transform }; t.anim = new[] { body.AddComponent<Animator>() }; });
	}

	/// <summary>A trigger box with a deadly tag, a direct child of its enemy (or on its own).</summary>
	public static GameObject Blade(Transform parent, string tag, float w, float h, float d, float x = 0, float y = 0, float z = 0)
	{
		// The object's name and tag are the same string, so several objects share a name such as
		// blade.
		GameObject b = Scene.Obj(tag, parent, x, y, z);
		b.tag = tag;
		Scene.Box(b, w, h, d, true);
		return b;
	}

	static GameObject Item(string name, Transform parent, float x, float z, bool prefab)
	{
		// With prefab set, parent, x and z go unused; otherwise the item sits at y 1.
		GameObject g = prefab ? Scene.Prefab(name) : Scene.Obj(name, parent, x, 1, z);
		Scene.Add<ud_chara>(g, c => c.spd = 6);
		GameObject nakami = Scene.Obj("nakami", g.transform);
		GameObject[] looks = new GameObject[6];
		// Six looks start hidden under nakami and are handed to ys_item as itemgraph.
		for (int i = 0; i < 6; i++) { looks[i] = Scene.Obj("look" + i, nakami.transform); looks[i].SetActive(false); }
		Scene.Add<ys_item>(g, it => { it.itemgraph = looks; it.nakami = nakami; });
		return g;
	}

	static void Hero(Camera cam, GameObject splash)
	{
		GameObject hero = Scene.Obj("hero", null, 0, 1, 0);
		hero.tag = "hero";
		Scene.Add<CharacterController>(hero, c => c.size = new Vector3(0.8f, 2, 0.8f));
		Scene.Add<ud_chara>(hero, c => { c.fall_and_land = true; c.grav_ity_on = true; c.spd = 5; c.grav_jump = 12; });
		hero.AddComponent<Rigidbody>().isKinematic = true;
		GameObject nakami = Scene.Obj("nakami", hero.transform);
		GameObject act = Scene.Obj("hero_act", nakami.transform);
		GameObject shadow = Scene.Obj("hero_shadow", hero.transform, 0, -1);
		GameObject[] rags = new GameObject[4];
		for (int i = 0; i < 4; i++) rags[i] = Ragdoll("rag" + i, hero.transform, splash);
		GameObject telop = Scene.Obj("telop");
		Sprite[] moji = new Sprite[8];
		for (int i = 0; i < 8; i++) moji[i] = Scene.Blank("telop" + i);
		GameObject clear = Scene.Obj("clear");
		clear.AddComponent<TextMesh>().text = "CLEAR";
		clear.SetActive(false);
		Scene.Add<ys_hero>(hero, h =>
		{
			h.hero_rag = rags;
			h.laterol = Scene.Obj("laterol", hero.transform).transform;
			// The order fixes the index: 0 is the hero_act Animator, 1 the telop's.
			h.anim = new[] { act.AddComponent<Animator>(), telop.AddComponent<Animator>() };
			h.hero_act = act;
			h.hero_shadow = shadow;
			h.eff_die = splash;
			h.clearmoji = clear;
			h.telop_moji = moji;
			h.telop = telop.AddComponent<SpriteRenderer>();
			h.scorenum = Scene.Number("scorenum");
			h.timenum = Scene.Number("timenum");
			h.camm = cam.transform;
			h.target = Scene.Obj("camera_target", hero.transform, 0, 2, -8).transform;
			// This is a name Register gives to a level; Application.LoadLevel(string) drops a name
			// that is not registered.
			h.nextstage = "ending";
		});
	}

	/// <summary>A ragdoll, hidden until a death shows it: parts that fly off and land, the body splashing in the water.</summary>
	static GameObject Ragdoll(string name, Transform parent, GameObject splash)
	{
		GameObject rag = Scene.Obj(name, parent);
		foreach (string part in new[] { "body", "head", "arm", "leg" })
		{
			GameObject p = Scene.Obj(name + "_" + part, rag.transform, 0, part == "head" ? 0.8f : 0);
			p.AddComponent<Rigidbody>();
			Scene.Box(p, 0.3f, 0.3f, 0.3f);
			Scene.Add<ys_rag>(p, r => r.vecto = new Vector3(3, 6, 3));
			Scene.Add<ys_ragparts>(p, r => { r.centerbody = part == "body"; r.eff_die = splash; });
		}
		// The ragdoll is hidden only after its parts are added; Engine awakes no behaviour on an
		// inactive object, so the parts' scripts get no Awake while it stays hidden.
		rag.SetActive(false);
		return rag;
	}

	static void Ending()
	{
		Scene.MainCamera(0, 2, -10);
		Scene.God();
		Music();
		GameObject staff = Scene.Obj("staff");
		Scene.Text("staff_text", staff.transform).text = "STAFF";
		GameObject ending = Scene.Obj("ending");
		ending.AddComponent<ud_chara>();
		Scene.Add<ys_title>(ending, t =>
		{
			t.ending = true;
			t.staff = staff.transform;
			t.anim = new[] { Scene.Obj("ending_title").AddComponent<Animator>(), Scene.Obj("ending_numbers").AddComponent<Animator>() };
			// The order score, time, deaths fixes each Number's index in numbers_score.
			t.numbers_score = new[] { Scene.Number("ending_score"), Scene.Number("ending_time"), Scene.Number("ending_deaths") };
		});
	}
}
