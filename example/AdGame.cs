/*
 * Builds the vertical shooter's title and stage in code and registers them with the engine under
 * their level names. Register sets the four collision layers first and then maps each name to a
 * builder method. The stage builder makes the camera, god, sounds and scroll layers, then the
 * shared prefabs (two explosions and one enemy bullet), and passes them to the ship, each enemy
 * and the boss, so they all refer to the same objects. Teki is the common enemy factory, and the
 * code after each call overwrites the fields that differ for that enemy kind.
 */
using UnityEngine;

/// <summary>
/// The vertical shooter's levels, built in code: the title, and one stage with the ship, several
/// enemy types (a turret that turns to a wreck, a diving shooter that drops a score item, a tower that
/// removes its parts when its core dies, a capsule, spawned fliers, the bosswaker) and the boss.
/// </summary>
public static class AdGame
{
	/// <summary>
	/// Layer numbers handed to Scene.Sides: among these four, only HeroShot against Enemy and
	/// EnemyShot against Hero still collide.
	/// </summary>
	public const int Hero = 8, HeroShot = 9, Enemy = 10, EnemyShot = 11;

	public static void Register()
	{
		// Layer rules are global physics settings, so they are set once here and hold for both
		// levels.
		Scene.Sides(Hero, HeroShot, Enemy, EnemyShot);
		// These names are the keys levels are loaded by; the ship's nextlevel below uses the
		// title's name.
		Engine.RegisterLevel("ad_stage00_title", Title);
		Engine.RegisterLevel("ad_stage01", Stage01);
	}

	static void Title()
	{
		Scene.MainCamera();
		Scene.God();
		// Scene.Sound with korebgm 2 plays on awake, so the title music starts with the level;
		// kyokuid 0 here and 1 for the stage tell the two tracks apart.
		Scene.Sound("bgm_title", null, 2).GetComponent<ud_sound>().kyokuid = 0;
		GameObject title = Scene.Obj("title");
		title.AddComponent<ud_chara>();
		title.AddComponent<ad_title>();
		Scene.Text("title_text").text = "PRESS FIRE";
	}

	static void Stage01()
	{
		// Empty target name, camera at the origin, limits from -100 to 100 in x and y; the real
		// Camera sits under the "shake" child built by CameraControl.
		ud_camera camm = Scene.CameraControl("", 0, 0, -10, Vector3.zero, new Vector3(-100, -100, 0), new Vector3(100, 100, 0));
		Scene.God();
		ud_sound bgm = Scene.Sound("bgm_stage01", null, 2).GetComponent<ud_sound>();
		bgm.kyokuid = 1;
		bgm.looping = true;
		// korebgm 0 gives each effect sound a ud_sound that does not play on awake; it waits for a
		// script to play it.
		foreach (string n in new[] { "snd_shot", "snd_dead", "snd_item", "snd_bonus", "snd_bossdefeat", "snd_warning" }) Scene.Sound(n, null, 0);

		// At z 10 the background lies behind everything else, which is built at z 0.
		GameObject back = Scene.Obj("background", null, 0, 0, 10);
		back.AddComponent<SpriteRenderer>();
		// Scroll speed is set only in y, matching the vertical play.
		Scene.Add<ad_uvscroller>(back, u => { u.spd = new Vector2(0, 0.3f); u.wave = true; });
		Scene.Add<ud_camera_back>(back, b => b.maincam = Camera.main.transform);

		GameObject yoko = Scene.Obj("yokoscroll");
		// tatescroll is a child of yokoscroll, and ground enemies are parented to tatescroll, so
		// moving either scroll transform carries them along.
		GameObject tate = Scene.Obj("tatescroll", yoko.transform);
		Scene.Add<ad_scroller>(Scene.Obj("scroller"), s => { s.yokosc = yoko.transform; s.tatesc = tate.transform; });

		GameObject flash = Scene.Obj("bossflash");
		flash.AddComponent<Animator>();

		// Two explosion prefabs: exp sprays only effects, while drop also sprays a score item from
		// Item.
		GameObject exp = Explosion("explosion", null);
		GameObject drop = Explosion("explosion_drop", Item());
		GameObject shot = Scene.Prefab("enemy_bullet");
		shot.AddComponent<SpriteRenderer>();
		// Enemy bullet: EnemyShot layer, speed 5, power 10, deathtime 4, a 0.2 box.
		Scene.Shot(shot, EnemyShot, 5, 10, "enemy_bullet", 4, 0.2f);

		Ship(exp);

		// A turret on the ground: aims and fires once it is on screen, a wreck under 30% life.
		ad_teki houdai = Teki("houdai", "houdai_small", tate.transform, 2.5f, 8, 200, 300, exp, shot);
		// The muzzle sits 0.5 along the barrel's local x, so it follows the barrel's turning.
		GameObject barrel = Scene.Obj("barrel", houdai.transform);
		GameObject muzzle = Scene.Obj("muzzle", barrel.transform, 0.5f, 0);
		GameObject smoke = Scene.Obj("smoke", houdai.transform);
		// The smoke starts with emission off.
		smoke.AddComponent<ParticleSystem>().enableEmission = false;
		// Slot 0 is the barrel here, replacing Teki's default of the turret itself.
		houdai.pos_tr = new[] { barrel.transform, smoke.transform, muzzle.transform };

		// A diver heading down that aims at the ship; its death drops a score item.
		ad_teki dual = Teki("dual", "dual", tate.transform, -2.5f, 9, 60, 200, drop, shot);
		// A -90 degree turn points local x down the screen, so the muzzle at local x 0.5 is in
		// front of the diver.
		dual.transform.rotation = Quaternion.Euler(0, 0, -90);
		dual.GetComponent<ud_chara>().spd = 1;
		// As with the turret, the muzzle is taken from a child offset 0.5 in local x.
		dual.pos_tr = new[] { dual.transform, Scene.Obj("muzzle", dual.transform, 0.5f, 0).transform };

		// A tower: when its core dies it removes its parts without score, then flies off and pays.
		ad_teki tower = Teki("tower", "tower", tate.transform, 0, 14, 100, 2000, exp, shot, 0);
		// The tower was made with box 0 and has no damage box, so hits land on the core and the
		// two parts, each with its own hitbox; the core keeps the tower in slot 1.
		ad_teki core = Teki("tower_core", "tower_core", tower.transform, 0, 0, 150, 500, exp, shot);
		core.pos_tr = new[] { core.transform, tower.transform };
		// Slots 2 to 29 stay null; 30 to 36 all point at the tower.
		Transform[] towerpos = new Transform[37];
		towerpos[0] = Teki("tower_part", "koware", tower.transform, -1.2f, 0, 100, 300, exp, shot).transform;
		towerpos[1] = Teki("tower_part", "koware", tower.transform, 1.2f, 0, 100, 300, exp, shot).transform;
		for (int i = 30; i < 37; i++) towerpos[i] = tower.transform;
		tower.pos_tr = towerpos;

		// A capsule that homes in on the ship once it is close.
		ad_teki capsule = Teki("capsule", "items", tate.transform, 0, 18, 100, 0, exp, shot, 0);
		// The capsule was made with box 0 and score 0, so it has no damage box and pays nothing.
		capsule.anim = Scene.Obj("anim", capsule.transform).AddComponent<Animator>();

		// Fliers and the bosswaker wait for their spot to come near the screen.
		ud_spawner sp = Scene.Add<ud_spawner>(Scene.Obj("spawner_flafla", tate.transform, -3, 11), s => s.spawnerobj = Flafla(exp));
		// The bosswaker prefab gets only ud_chara and its type, so it has no hitbox, life or
		// score.
		GameObject waker = Scene.Prefab("bosswaker");
		waker.AddComponent<ud_chara>();
		Scene.Add<ad_teki>(waker, t => t.enemytype = "bosswaker");
		// At y 40 this spawner is higher up the scroll than the flier's at y 11.
		Scene.Add<ud_spawner>(Scene.Obj("spawner_bosswaker", tate.transform, 0, 40), s => s.spawnerobj = waker);

		// The boss comes last and reuses the plain explosion and the enemy bullet.
		Boss(exp, shot);
	}

	/// <summary>
	/// Makes a scene object under parent at (x, y), or a prefab when prefab is true, in which case
	/// parent, x and y are not used. It sets life and searchhero, the type and score, puts the
	/// object's own transform in pos_tr slot 0, fills five death-effect slots with eff and one
	/// bullet slot, and adds a square hitbox of side box on the Enemy layer unless box is 0 or
	/// less.
	/// </summary>
	static ad_teki Teki(string name, string type, Transform parent, float x, float y, float life, int score, GameObject eff, GameObject bullet, float box = 1, bool prefab = false)
	{
		GameObject g = prefab ? Scene.Prefab(name) : Scene.Obj(name, parent, x, y);
		Scene.Add<ud_chara>(g, c => { c.life = life; c.searchhero = true; });
		ad_teki t = g.AddComponent<ad_teki>();
		t.enemytype = type;
		t.score = score;
		t.pos_tr = new[] { g.transform };
		t.pref_eff_death = new[] { eff, eff, eff, eff, eff };
		t.pref_bullet = new[] { bullet };
		if (box > 0) t.hanteis_damage = new[] { Scene.Hitbox("hitbox", g.transform, Enemy, box, box) };
		return t;
	}

	/// <summary>Touching the ship hurts it: an attack box of the enemy side.</summary>
	static GameObject Attack(Transform parent, float size)
	{
		GameObject a = Scene.Obj("attack", parent);
		// A body box: speed 0, power 10, deathtime 0, on the EnemyShot layer, so only the Hero
		// layer touches it.
		Scene.Shot(a, EnemyShot, 0, 10, "enemy_body", 0, size);
		return a;
	}

	static GameObject Flafla(GameObject exp)
	{
		// Prefab, life 30, score 150, no bullet; its body hurts the ship through the 0.6 attack
		// box.
		ad_teki f = Teki("flafla", "flafla", null, 0, 0, 30, 150, exp, null, 1, true);
		f.GetComponent<ud_chara>().spd = 2.5f;
		f.hanteis_attack = new[] { Attack(f.transform, 0.6f) };
		return f.gameObject;
	}

	static GameObject Item()
	{
		GameObject item = Scene.Prefab("score_item");
		Scene.Obj("nakami", item.transform).AddComponent<SpriteRenderer>();
		// FindChild looks up the "nakami" child made on the line above; suten is 1000.
		Scene.Add<ad_items>(item, i => { i.nakami = item.transform.FindChild("nakami"); i.suten = 1000; });
		return item;
	}

	/// <summary>A death effect: sparks and shards (with smoke) sprayed for a moment, and maybe a drop.</summary>
	static GameObject Explosion(string name, GameObject drop)
	{
		// Spark: a 0.3 lifetime at speed 8, with its sprite child kept apart and given a random
		// turn of 45.
		GameObject spark = Scene.Prefab("spark");
		GameObject sprite = Scene.Obj("sprite", spark.transform);
		sprite.AddComponent<SpriteRenderer>();
		Scene.Add<ad_effects>(spark, e => { e.effpos = spark.transform; e.autodeath = 0.3f; e.spd = 8; e.ko_sprit = sprite.transform; e.ko_lockrol = true; });
		Scene.Add<ud_effects>(spark, e => { e.randrol = 45; e.kotei = sprite.transform; });

		// Shards carry a smoke child with a particle system and last 0.8, with a rotation range of
		// 60.
		GameObject hahen = Scene.Prefab("hahen");
		SpriteRenderer sr = hahen.AddComponent<SpriteRenderer>();
		GameObject kemuri = Scene.Obj("smoke", hahen.transform);
		ParticleSystem ps = Scene.Obj("particle", kemuri.transform).AddComponent<ParticleSystem>();
		Scene.Add<ad_hahen>(hahen, h => { h.sprren = sr; h.ee = new[] { Scene.Blank() }; h.ko = ps; h.rol_rand_hanni = 60; h.deathtime = 0.8f; });

		// The outer prefab does not move (speed 0) and sprays spark, shard and drop; for the plain
		// explosion drop is null, so the third slot is empty.
		GameObject exp = Scene.Prefab(name);
		Scene.Add<ad_effects>(exp, e =>
		{
			e.effpos = exp.transform; e.oya_kana = true; e.spd = 0; e.autodeath = 0.3f;
			e.gunrate = 0.05f; e.gunrate2 = 0.1f; e.gunrate3 = 1;
			e.oya_effpref = new[] { spark, hahen, drop };
			// The spray spread is 0.3 in x and y with 180 in z rotation.
			e.oya_randhaba = new Vector3(0.3f, 0.3f, 0); e.oya_randhaba_rol = new Vector3(0, 0, 180);
		});
		return exp;
	}

	static void Ship(GameObject exp)
	{
		// The ship starts at (0, -3), below the stage's origin.
		GameObject hero = Scene.Obj("hero", null, 0, -3);
		hero.tag = "hero";
		// One life point, speed 6.
		Scene.Add<ud_chara>(hero, c => { c.life = 1; c.spd = 6; });
		GameObject nakami = Scene.Obj("nakami", hero.transform);
		GameObject ship = Scene.Obj("ship", nakami.transform);
		ship.AddComponent<SpriteRenderer>();
		ud_tenmetsu ten = Scene.Add<ud_tenmetsu>(ship, t => t.affectchr = hero.GetComponent<ud_chara>());
		GameObject guns = Scene.Obj("guns", hero.transform);
		// The gun rack is turned 90 degrees, so local x 0.3 points up; gun0 is offset 0.2 and the
		// other three all -0.2.
		guns.transform.localRotation = Quaternion.Euler(0, 0, 90);
		Transform[] gun = new Transform[4];
		for (int i = 0; i < 4; i++) gun[i] = Scene.Obj("gun" + i, guns.transform, 0.3f, i == 0 ? 0.2f : -0.2f).transform;
		// Of 21 turret slots, only 20 is filled, with a child at the ship's centre.
		Transform[] houdai = new Transform[21];
		houdai[20] = Scene.Obj("houdai20", hero.transform).transform;

		GameObject gauge = Scene.Obj("gauge", null, 0, 4.5f);
		Animator gaugeanim = gauge.AddComponent<Animator>();
		gauge.AddComponent<ad_gauge>();
		Transform nagasa = Scene.Obj("gauge_nagasa", gauge.transform).transform;
		// The gauge starts hidden, as do the warning and the two end texts.
		gauge.SetActive(false);

		GameObject warm = Scene.Obj("warning");
		warm.AddComponent<TextMesh>().text = "WARNING";
		// The warning's animation plays snd_warning at its start and destroys the object at 6.
		Scene.SoundEvent(warm, "warning", "snd_warning", 6);
		warm.SetActive(false);

		SpriteRenderer[] icons = new SpriteRenderer[3];
		// Three life icons at y 4.5: i 0, 1, 2 give x -4, -3.5 and -3.
		for (int i = 0; i < 3; i++) icons[i] = Scene.Obj("zanki" + i, null, -4 + i * 0.5f, 4.5f).AddComponent<SpriteRenderer>();

		GameObject bullet1 = Scene.Prefab("hero_bullet_main");
		GameObject bullet2 = Scene.Prefab("hero_bullet_sub");
		// Main shot: speed 20, power 10; sub shot: speed 16, power 5; both have deathtime 1 and
		// the default 0.3 box.
		Scene.Shot(bullet1, HeroShot, 20, 10, "hero_bullet_main", 1);
		Scene.Shot(bullet2, HeroShot, 16, 5, "hero_bullet_sub", 1);

		Scene.Add<ad_hero>(hero, h =>
		{
			h.houdai = houdai;
			h.houdai_gun_pl1 = gun;
			h.bullet_1 = bullet1;
			h.bullet_2 = bullet2;
			h.deadeff = exp;
			h.sprtenmetsu = ten;
			h.warm = warm;
			h.gameoevr = Hidden("gameover", "GAME OVER");
			h.resulter = Hidden("result", "RESULT");
			// After the stage the ship sends play back to the title level.
			h.nextlevel = "ad_stage00_title";
			h.hanni = new Vector3(4, 4.5f, 0);
			h.gra_kaiten = Scene.Obj("gra_kaiten", nakami.transform).transform;
			h.gra_kaiten1 = Scene.Obj("gra_kaiten1", nakami.transform).transform;
			h.gauge_nagasa = nagasa;
			h.gauge_anim = gaugeanim;
			h.sukore = Scene.Number("numbers_score", null, 3, 4.5f);
			h.zankihyouji = icons;
			// The ship's own 0.3 box on the Hero layer is the only thing enemy shots can touch.
			h.atarihantei = Scene.Hitbox("atarihantei", hero.transform, Hero, 0.3f, 0.3f);
		});
	}

	/// <summary>
	/// A text object that starts inactive and is handed to a script to show later.
	/// </summary>
	static GameObject Hidden(string name, string text)
	{
		GameObject g = Scene.Obj(name);
		g.AddComponent<TextMesh>().text = text;
		g.SetActive(false);
		return g;
	}

	/// <summary>The boss, named "boss": it drops mines, fans shots on its animation's attack events.</summary>
	static void Boss(GameObject exp, GameObject shot)
	{
		// Mine prefab with a 0.5 hitbox, speed 2, a "dir" child replacing slot 0 and a 0.4 body
		// attack box.
		GameObject mine = Teki("mine", "chapu_mine_a", null, 0, 0, 10, 10, exp, shot, 0.5f, true).gameObject;
		mine.GetComponent<ud_chara>().spd = 2;
		mine.GetComponent<ad_teki>().pos_tr = new[] { Scene.Obj("dir", mine.transform).transform };
		mine.GetComponent<ad_teki>().hanteis_attack = new[] { Attack(mine.transform, 0.4f) };

		// Scene object at (0, 3), life 1000, score 10000, a 2 by 2 hitbox.
		ad_teki boss = Teki("boss", "chapu", null, 0, 3, 1000, 10000, exp, shot, 2);
		boss.gunrate_gate = 95;
		// Slots hold two mines then two enemy bullets, replacing Teki's single bullet.
		boss.pref_bullet = new[] { mine, mine, shot, shot };
		GameObject body = Scene.Obj("body", boss.transform);
		boss.anim = body.AddComponent<Animator>();
		boss.animst = body.AddComponent<ud_animstate>();
		// Animation events set the state object's nowstate: tsukkomi3 gives "attack" at 1 and
		// "goup" at 4, and main1 and main2 give "attack" at 1.
		Scene.StateEvent(boss.anim, "tsukkomi3", 1, "attack");
		Scene.StateEvent(boss.anim, "tsukkomi3", 4, "goup");
		Scene.StateEvent(boss.anim, "main1", 1, "attack");
		Scene.StateEvent(boss.anim, "main2", 1, "attack");
		GameObject kemuri = Scene.Obj("kemuri", boss.transform);
		kemuri.SetActive(false);
		// Seven slots, with the boss itself in slots 0 and 3; the muzzle is 1 below its centre and
		// the smoke child starts inactive.
		boss.pos_tr = new[] { boss.transform, Scene.Obj("sub", boss.transform).transform, Scene.Obj("muzzle", boss.transform, 0, -1).transform,
			boss.transform, Scene.Obj("renbaku", boss.transform).transform, Scene.Obj("center", boss.transform).transform, kemuri.transform };
		GameObject laser = Scene.Obj("laser", boss.transform, 0, -2);
		// The laser sits 2 below the boss and is stretched three times in x.
		laser.transform.localScale = new Vector3(3, 1, 1);
		laser.AddComponent<SpriteRenderer>();
		laser.AddComponent<ud_lasermeab>();
	}
}
