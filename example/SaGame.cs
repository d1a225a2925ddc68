/*
 * Builds the side-scrolling level in code and registers it. Register adds a Body layer, which
 * ignores every game layer, and a Cursor layer, so characters stand on the ground but are struck
 * only through their hitbox children. Stage01 makes the camera, sounds, ground, game master and a
 * shared explosion, then the hero, soldiers, fliers, the heli, the elevator and the boss. The
 * first soldier is made as a prefab rather than placed, and the elevator reuses it as the bullet
 * it lets out. The last block needs the hero already built, because it finds it by name.
 */
using UnityEngine;

/// <summary>
/// The side-scrolling action game's one level, built in code: ground, the hero with gun and slash,
/// soldiers that throw grenades, a flier, a heli, an elevator that lets soldiers out, and the boss in
/// its arena with its bubbles, its dialogue window and results.
/// </summary>
public static class SaGame
{
	/// <summary>
	/// Cursor and Body are added to the four side layers that Scene.Sides sets up.
	/// </summary>
	public const int Hero = 8, HeroShot = 9, Enemy = 10, EnemyShot = 11, Cursor = 12, Body = 13;

	public static void Register()
	{
		Scene.Sides(Hero, HeroShot, Enemy, EnemyShot);
		// Bodies stand on the ground and pass through each other; only their hit boxes are struck.
		foreach (int l in new[] { Hero, HeroShot, Enemy, EnemyShot, Cursor, Body }) Physics.IgnoreLayerCollision(Body, l, true);
		// The cursor plane ignores the default layer and both sides; the hero's cur_layer mask
		// selects only this layer.
		foreach (int l in new[] { 0, Hero, HeroShot, Enemy, EnemyShot }) Physics.IgnoreLayerCollision(Cursor, l, true);
		Engine.RegisterLevel("sa_stage01", Stage01);
	}

	static void Stage01()
	{
		// Follows "hero" with an offset of 2 up; limits run from -100 to 100 in x and 2 to 20 in
		// y.
		ud_camera camm = Scene.CameraControl("hero", 0, 2, -10, new Vector3(0, 2, 0), new Vector3(-100, 2, 0), new Vector3(100, 20, 0));
		Scene.God();
		foreach (string n in new[] { "snd_blade_start", "snd_die", "snd_bonus", "snd_readygo" }) Scene.Sound(n, null, 0);
		GameObject manager = Scene.Obj("soundmanager");
		// Hit sound with a random pitch from 0.8 to 1.2, listed in the sound manager.
		ud_sound hit = Scene.Sound("snd_hit", manager.transform, 0).GetComponent<ud_sound>();
		hit.randompitch = true;
		hit.randomhaba = new[] { 0.8f, 1.2f };
		Scene.Add<ud_soundmanager>(manager, m => m.sndlist.Add(hit));

		// Centred at x 35, 110 wide and 1 high: it spans x -20 to 90 with its top at y 0; the step
		// spans x 6 to 10 with its top at 2.75.
		Scene.Ground("ground", 35, -0.5f, 110, 1);
		Scene.Ground("step", 8, 2.5f, 4, 0.5f);
		// A 1000 by 1000 plane at z 1, behind the play plane at z 0.
		GameObject plane = Scene.Obj("cursor_plane", null, 0, 0, 1);
		plane.layer = Cursor;
		Scene.Box(plane, 1000, 1000, 0.1f);

		GameObject master = Scene.Obj("gamemaster");
		// The activity range runs from x -15 to 85.
		Scene.Add<ud_chara>(master, c => { c.katudou_hanni1 = new Vector3(-15, -100, -100); c.katudou_hanni2 = new Vector3(85, 100, 100); });
		Scene.Add<sa_gamemaster>(master, m =>
		{
			m.stagenum = 1;
			m.debugstrings = new[] { Scene.Text("master_sct", master.transform), Scene.Text("master_grd", master.transform), Scene.Text("master_zako", master.transform), Scene.Text("master_boss", master.transform) };
		});
		Scene.Number("numbers_score");

		GameObject exp = Explosion();
		HeroObj(exp);
		// x 0 makes a prefab, so this first soldier is not in the level; the three at x 8, 12 and
		// 16 are.
		GameObject hei = Soldier("hei", null, 0, exp);
		Soldier("hei", null, 8, exp);
		Soldier("hei", null, 12, exp);
		Soldier("hei", null, 16, exp);

		// Flier at (20, 5), speed 1, with a 0.6 body attack box.
		sa_teki fla = Teki("flafla", "flafla", null, 20, 5, 20, 150, exp, 0.8f);
		fla.chr.spd = 1;
		Attack(fla.transform, 0.6f);
		sa_teki heli = Teki("heli", "heli", null, 28, 6, 60, 500, exp, 1.5f);
		// Slots 0 and 1 are the heli itself, followed by the main rotor and the tail rotor.
		heli.pos_tr = new[] { heli.transform, heli.transform, Scene.Obj("rotor", heli.transform, 0, 0.8f).transform, Scene.Obj("tail_rotor", heli.transform, -1.5f, 0.3f).transform };
		// The elevator opens and lets five soldiers drop out of it.
		sa_teki elv = Teki("machi_elv", "machi_elv", null, 36, 1.5f, 200, 500, exp, 2);
		elv.anim = Scene.Obj("anim", elv.transform).AddComponent<Animator>();
		elv.pos_tr = new Transform[5];
		// Five door points at x -1, -0.5, 0, 0.5 and 1, one above the elevator's centre.
		for (int i = 0; i < 5; i++) elv.pos_tr[i] = Scene.Obj("door" + i, elv.transform, -1 + i * 0.5f, 1).transform;
		// The prefab soldier's sct is set to -2 after Soldier built it, so copies made from it
		// start with that value.
		hei.GetComponent<ud_chara>().sct = -2;
		elv.pref_bullet = new[] { hei };

		Boss(exp, camm);

		GameObject stages = Scene.Obj("stages");
		stages.AddComponent<sa_stages>();

		// Shared parts: a follower with stretched depth, a y/z swapped shadow, a viewport camera, a line.
		Transform heroT = GameObject.Find("hero").transform;
		GameObject parts = Scene.Obj("hero_parts");
		parts.AddComponent<SpriteRenderer>();
		Scene.Add<ud_parts>(parts, p => { p.positions = heroT; p.colorOK = true; p.color_kijun = 1; p.xkaitenrev = true; });
		Scene.Add<okusucroll>(Scene.Obj("shadow"), o => o.tgt = heroT);
		GameObject tl = Scene.Obj("view_tl", null, -2, 6), br = Scene.Obj("view_br", null, 2, 3);
		Scene.Add<UIViewport>(Scene.Obj("viewport"), v => { v.topLeft = tl.transform; v.bottomRight = br.transform; });
		// The spawner on the top-left point is given the bottom-right point as its other end.
		Scene.Add<ud_spawner_another>(tl, s => s.another = br.transform);
	}

	/// <summary>
	/// Like the shooter's factory, but the body goes on the Body layer, the hitbox is always made,
	/// ud_chara is kept in chr, pos_tr starts with two self slots and no bullet is set.
	/// </summary>
	static sa_teki Teki(string name, string type, Transform parent, float x, float y, float life, int score, GameObject exp, float box, bool prefab = false)
	{
		GameObject g = prefab ? Scene.Prefab(name) : Scene.Obj(name, parent, x, y);
		g.layer = Body;
		ud_chara chr = Scene.Add<ud_chara>(g, c => { c.life = life; c.searchhero = true; });
		sa_teki t = g.AddComponent<sa_teki>();
		t.enemytype = type;
		t.score = score;
		t.chr = chr;
		t.pos_tr = new[] { g.transform, g.transform };
		t.pref_eff_death = new[] { exp, exp, exp, exp, exp };
		t.hanteis_damage = new[] { Scene.Hitbox("hitbox", g.transform, Enemy, box, box) };
		return t;
	}

	static GameObject Attack(Transform parent, float size)
	{
		GameObject a = Scene.Obj("attack", parent);
		// Enemy body attack box: EnemyShot layer, no movement, power 10, deathtime 0.
		Scene.Shot(a, EnemyShot, 0, 10, "enemy_attack", 0, size);
		return a;
	}

	/// <summary>A character that walks on the ground through its CharacterController.</summary>
	static void Walker(GameObject g, float w, float h)
	{
		// The controller is w by h by 1; falling, gravity and overlap pushing are turned on.
		CharacterController cc = g.AddComponent<CharacterController>();
		cc.size = new Vector3(w, h, 1);
		ud_chara c = g.GetComponent<ud_chara>();
		c.fall_and_land = true;
		c.grav_ity_on = true;
		c.kasanari_pushed = true;
	}

	/// <summary>A soldier: walks, turns, jumps, and throws a grenade on its nage event. x 0 makes a prefab.</summary>
	static GameObject Soldier(string name, Transform parent, float x, GameObject exp)
	{
		// y 1, life 20, score 100 and a 1 by 1 hitbox; prefab exactly when x is 0.
		sa_teki t = Teki(name, "hei", parent, x, 1, 20, 100, exp, 1, x == 0);
		Walker(t.gameObject, 0.8f, 2);
		t.chr.spd = 2;
		GameObject body = Scene.Obj("nakami", t.transform);
		t.anim = body.AddComponent<Animator>();
		t.animst = body.AddComponent<ud_animstate>();
		// At 0.3 into gre_throw the state becomes "nage".
		Scene.StateEvent(t.anim, "gre_throw", 0.3f, "nage");
		t.hanteis_attack = new[] { Attack(t.transform, 0.8f) };
		// The throw point is 0.5 ahead of and 1 above the soldier's origin.
		t.pos_tr = new[] { t.transform, Scene.Obj("throw", t.transform, 0.5f, 1).transform };

		// Every soldier builds its own grenade prefab: life 5, no score, a 0.3 hitbox.
		sa_teki gre = Teki("gre", "gre", null, 0, 0, 5, 0, exp, 0.3f, true);
		Walker(gre.gameObject, 0.3f, 0.3f);
		gre.chr.kasanari_pushed = false;
		// The grenade drives 5 along x, starts with grav_now 8 and is not pushed by others.
		gre.chr.selfmoving = new Vector3(5, 0, 0);
		gre.chr.grav_now = 8;
		Attack(gre.transform, 0.5f);
		t.pref_bullet = new[] { gre.gameObject };
		return t.gameObject;
	}

	static GameObject Explosion()
	{
		// Explosion prefab with no sound of its own, destroyed at 0.4 by its sound event.
		GameObject exp = Scene.Prefab("explosion");
		exp.AddComponent<SpriteRenderer>();
		Scene.SoundEvent(exp, "explosion", null, 0.4f);
		return exp;
	}

	static void HeroObj(GameObject exp)
	{
		// The hero body at (0, 1) is on Body, so shots reach it only through the Hero-layer hitbox
		// 0.6 wide and 1.6 high.
		GameObject hero = Scene.Obj("hero", null, 0, 1);
		hero.tag = "hero";
		hero.layer = Body;
		// Life 100, speed 6, jump strength 15.
		Scene.Add<ud_chara>(hero, c => { c.life = 100; c.spd = 6; c.grav_jump = 15; });
		Walker(hero, 0.8f, 2);
		Scene.Hitbox("hitbox", hero.transform, Hero, 0.6f, 1.6f);
		GameObject nakami = Scene.Obj("nakami", hero.transform);
		Animator anim = nakami.AddComponent<Animator>();
		ud_animstate st = nakami.AddComponent<ud_animstate>();
		// At 0.05 into "blade" the state becomes "kiri".
		Scene.StateEvent(anim, "blade", 0.05f, "kiri");
		GameObject arm = Scene.Obj("arm", nakami.transform, 0, 0.5f);
		GameObject muzzle = Scene.Obj("muzzle", arm.transform, 0.8f, 0);
		// The stomp box under the feet, on while falling: one stomp kills a soldier.
		GameObject fumi = Scene.Obj("fumihantei", hero.transform, 0, -1);
		// No movement, power 30, a 0.8 box; it starts inactive.
		Scene.Shot(fumi, HeroShot, 0, 30, "hero_fumi", 0, 0.8f);
		fumi.SetActive(false);

		GameObject cursor = Scene.Obj("cursor");
		TrailRenderer trail = cursor.AddComponent<TrailRenderer>();
		GameObject hud = Scene.Obj("cursor_hud");
		GameObject wiper = Scene.Obj("wiper");

		GameObject shot = Scene.Prefab("hero_bullet");
		// Gun shot: speed 25, power 10, deathtime 1, 0.3 box; the slash does not move, has power
		// 30 and a 2.5 box.
		Scene.Shot(shot, HeroShot, 25, 10, "hero_bullet", 1, 0.3f);
		GameObject slash = Scene.Prefab("hero_slash");
		Scene.Shot(slash, HeroShot, 0, 30, "hero_slash", 0, 2.5f);

		Scene.Add<sa_hero>(hero, h =>
		{
			h.fumihantei = fumi;
			h.anim = anim;
			h.animst = st;
			// A bit mask holding only the Cursor layer.
			h.cur_layer = 1 << Cursor;
			h.curobj = cursor.transform;
			h.curobj_hud = hud.transform;
			h.curobj_anim = hud.AddComponent<Animator>();
			h.tra = trail;
			h.attack_dangan1 = shot;
			h.attack_dangan2 = slash;
			h.debugstrings = new[] { Scene.Text("hero_maru", hero.transform) };
			h.wiper = wiper.AddComponent<Animator>();
			// Arm, muzzle 0.8 along the arm, and a blade point at (0.8, 0.5) from the hero.
			h.gun_houdai = new[] { arm.transform, muzzle.transform, Scene.Obj("blade", hero.transform, 0.8f, 0.5f).transform };
		});
	}

	static void Boss(GameObject exp, ud_camera camm)
	{
		// Bubble prefab: life 5, score 10, 0.6 hitbox, 0.5 body attack box.
		GameObject awa = Teki("boss01_awa", "boss01_awa", null, 0, 0, 5, 10, exp, 0.6f, true).gameObject;
		Attack(awa.transform, 0.5f);

		// At x 60 the boss starts between the arena points at 50 and 70.
		GameObject boss = Scene.Obj("boss", null, 60, 1.5f);
		boss.layer = Body;
		Scene.Add<ud_chara>(boss, c => { c.life = 300; c.spd = 2; c.searchhero = true; c.sct = -1; c.grav_jump = 12; });
		Walker(boss, 2, 3);
		// Set after Walker, which turns overlap pushing on, so the boss is not pushed.
		boss.GetComponent<ud_chara>().kasanari_pushed = false;
		Scene.Hitbox("hitbox", boss.transform, Enemy, 2, 3);
		GameObject nakami = Scene.Obj("nakami", boss.transform);
		// A 2.2 attack box on the body child hurts on contact.
		Attack(nakami.transform, 2.2f);
		GameObject gauge = Scene.Obj("boss_gauge", boss.transform, 0, 3);
		gauge.SetActive(false);
		GameObject readygo = Scene.Prefab("readygo");
		readygo.AddComponent<TextMesh>().text = "READY GO";
		Scene.SoundEvent(readygo, "readygo", "snd_readygo", 2);
		GameObject result = Scene.Prefab("result");
		result.AddComponent<TextMesh>().text = "RESULT";

		Scene.Add<sa_boss>(boss, b =>
		{
			b.enemytype = "boss01_kanibig";
			b._anim = new[] { nakami.AddComponent<Animator>() };
			// Of 11 slots, only 0, 1, 2 and 10 are filled.
			b.pos_tr = new Transform[11];
			b.pos_tr[0] = boss.transform;
			b.pos_tr[1] = Scene.Obj("blast", boss.transform).transform;
			b.pos_tr[2] = Scene.Obj("mouth", boss.transform, -1, 0.5f).transform;
			b.pos_tr[10] = gauge.transform;
			b.kaiwawindow = new[] { Kaiwa() };
			b.katudouarea = new[] { Scene.Obj("arena_left", null, 50, 0).transform, Scene.Obj("arena_right", null, 70, 0).transform };
			b.pref_eff_death = new[] { exp, exp, exp, exp, exp };
			b.pref_bullet = new[] { awa };
			b.readygo = readygo;
			b.resulter = result;
		});
	}

	/// <summary>The dialogue window: three lines, with the hero's and the enemy's faces.</summary>
	static GameObject Kaiwa()
	{
		// The window object gets a ud_chara, then its faces and its "kurai" animator as children.
		GameObject w = Scene.Obj("kaiwa");
		w.AddComponent<ud_chara>();
		SpriteRenderer hf = Scene.Obj("heroface", w.transform).AddComponent<SpriteRenderer>();
		SpriteRenderer ef = Scene.Obj("enemyface", w.transform).AddComponent<SpriteRenderer>();
		Scene.Add<sa_kaiwa>(w, k =>
		{
			k.heroface = hf;
			k.enemyface = ef;
			k.kurai = Scene.Obj("kurai", w.transform).AddComponent<Animator>();
			Sprite hero = Scene.Blank("face_hero"), enemy = Scene.Blank("face_boss");
			string[] lines = { "You there!", "Bubbles for you.", "Bring it on." };
			// Faces alternate: i 0 and 2 give facenum 0 with the hero sprite, i 1 gives 1 with the
			// boss sprite.
			for (int i = 0; i < 3; i++)
			{
				k.kaiwa_naiyou[i].facenum = i % 2;
				k.kaiwa_naiyou[i].spr_kao = i % 2 == 0 ? hero : enemy;
				k.kaiwa_naiyou[i].bunshou = lines[i];
			}
		});
		// The window starts inactive.
		w.SetActive(false);
		return w;
	}
}
