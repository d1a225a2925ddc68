/*
 * Builds small scenes in code and drives ud_chara, ud_god and ud_bullet directly. Level resets
 * Engine, registers a "test" level whose builder first adds the god through Scene.God and then
 * runs the given builder, and loads that level at once. Frames steps the engine by 1/60 s per
 * frame, so 60 frames is one second of game time. The assembly attribute turns off parallel runs
 * because Engine, Input and objects found by name are shared static state.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The shared parts on the engine stand-in: ud_chara, ud_god and ud_bullet.</summary>
public class SharedTests
{
	static void Level(System.Action build)
	{
		Engine.Reset();
		Engine.RegisterLevel("test", () => { Scene.God(); build(); });
		Engine.LoadLevelNow("test");
	}

	static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(1 / 60f); }

	[Fact]
	public void Movesct_waits_for_its_seconds_and_clears_the_step()
	{
		ud_chara chr = null;
		Level(() => { Scene.MainCamera(); chr = Scene.Obj("chara").AddComponent<ud_chara>(); });
		Frames(30);
		// checkdandori(2) is true once and then false, so it fires only once per step.
		Assert.True(chr.checkdandori(2));
		Assert.False(chr.checkdandori(2));
		// With auto_run still off, sct stays 0 when movesct asks to wait one second.
		chr.movesct(5, 1);
		Assert.Equal(0, chr.sct);
		chr.auto_run = true;
		// After 61 frames (just over one second) with auto_run on, the same call moves sct to 5
		// and clears grd to 0.
		Frames(61);
		chr.movesct(5, 1);
		Assert.Equal(5, chr.sct);
		Assert.Equal(0, chr.grd);
		Assert.True(chr.checkdandori(2));
		Assert.False(chr.checkdandori(2));
		// A half-second wait fails at once and passes after 31 frames, about 0.52 s.
		Assert.False(chr.checkdandori(3, 0.5f));
		Frames(31);
		Assert.True(chr.checkdandori(3, 0.5f));
	}

	[Fact]
	public void A_falling_character_lands_on_a_box_and_stops_at_a_wall()
	{
		ud_chara chr = null;
		Level(() =>
		{
			Scene.MainCamera();
			Scene.Ground("ground", 0, 0, 20, 1);
			Scene.Ground("wall", 3, 2, 1, 4);
			GameObject g = Scene.Obj("chara", null, 0, 3);
			g.AddComponent<CharacterController>();
			chr = Scene.Add<ud_chara>(g, c => { c.fall_and_land = true; c.grav_ity_on = true; c.auto_run = true; });
		});
		// After 60 frames the falling character has landed: aerial is negative, grav_now is 0,
		// pastaerial records more than 0.2 s in the air, and it rests at y 1.5.
		Frames(60);
		Assert.True(chr.aerial < 0);
		Assert.Equal(0, chr.grav_now);
		Assert.True(chr.pastaerial > 0.2f);
		Assert.Equal(1.5f, chr.transform.position.y, 2);
		// It moves at 6 units per second, and the wall stops it at x = 2.
		chr.selfmoving = new Vector3(6, 0, 0);
		Frames(40);
		Assert.Equal(2, chr.transform.position.x, 2);
		int touching = chr.side_atari;
		Frames(5);
		// side_atari goes up by one for each frame spent against the wall: +5 over 5 frames.
		Assert.Equal(touching + 5, chr.side_atari);
		Assert.Equal(2, chr.transform.position.x, 2);
	}

	[Fact]
	public void The_god_counts_held_input_and_keeps_the_last_direction()
	{
		Level(() => Scene.MainCamera());
		ud_god god = GameObject.Find("god").GetComponent<ud_god>();
		Input.SetAxis("Horizontal", 1);
		Input.SetKey("z", true);
		Frames(3);
		// keyright and keyz count the frames held (3). Reversing to left sets keyright straight to
		// -1.
		Assert.Equal(3, god.keyright);
		Assert.Equal(3, god.keyz);
		Input.SetAxis("Horizontal", -1);
		Frames(1);
		Assert.Equal(-1, god.keyright);
		// leverdir_float is 180 for left, 135 for left plus up and 270 for down.
		Assert.Equal(180, god.leverdir_float);
		Input.SetAxis("Vertical", 1);
		Frames(1);
		Assert.Equal(135, god.leverdir_float);
		Input.SetAxis("Horizontal", 0);
		Input.SetAxis("Vertical", -1);
		Frames(1);
		Assert.Equal(270, god.leverdir_float);
		Input.ReleaseAll();
		Frames(1);
		Assert.Equal(0, god.keyright);
		Assert.Equal(0, god.keyz);
		// Letting go zeroes the counts but keeps the last direction, 270.
		Assert.Equal(270, god.leverdir_float);
		Input.mousePosition = new Vector3(320, 720, 0);
		Frames(1);
		// A mouse position of 320,720 must give (-0.5, 1, 0).
		Assert.Equal(new Vector3(-0.5f, 1, 0), god.mouseposition_percent_oneone);
	}

	[Fact]
	public void Score_gives_a_life_at_300000_then_every_500000_and_a_second_god_leaves()
	{
		Level(() => Scene.MainCamera());
		ud_god god = GameObject.Find("god").GetComponent<ud_god>();
		// 299999 gives no life. One more reaches 300000, returns true and raises zanki to 3. The
		// next life comes at 800000, after 500000 more.
		Assert.False(god.getscore(299999));
		Assert.True(god.getscore(1));
		Assert.Equal(3, god.zanki);
		Assert.False(god.getscore(499999));
		Assert.True(god.getscore(1));
		Assert.Equal(4, god.zanki);
		// Reloading runs Scene.God again. Two frames later only one "god" object is left, and it
		// is the original one with its score kept.
		Application.LoadLevel("test");
		Frames(2);
		GameObject[] gods = GameObject.FindGameObjectsWithTag("god");
		Assert.Single(gods);
		Assert.Same(god, gods[0].GetComponent<ud_god>());
		Assert.Equal(800000, god.score);
	}

	static ad_teki Enemy(float x, float life)
	{
		// The enemy's child box is listed in hanteis_damage, and that list decides where shots can
		// hurt it.
		GameObject g = Scene.Obj("teki", null, x, 0);
		Scene.Add<ud_chara>(g, c => c.life = life);
		GameObject box = Scene.Obj("hitbox", g.transform);
		Scene.Box(box, 1, 1, 1, true);
		return Scene.Add<ad_teki>(g, t => { t.enemytype = "flafla"; t.hanteis_damage = new[] { box }; });
	}

	static GameObject Shot(float spd)
	{
		// The shot carries a kinematic Rigidbody, a 0.2-unit box and ud_bullet with power 10.
		GameObject p = Scene.Prefab("hero_bullet");
		Scene.Box(p, 0.2f, 0.2f, 1, true);
		p.AddComponent<Rigidbody>().isKinematic = true;
		Scene.Add<ud_bullet>(p, b => { b.spd = spd; b.power = 10; });
		return p;
	}

	/// <summary>A level with one enemy at x and a shot prefab of speed spd.</summary>
	static ad_teki ShooterLevel(float x, float life, float spd, out GameObject shot)
	{
		// C# lambdas cannot assign an out parameter, so the builder writes locals and shot is set
		// afterwards.
		ad_teki teki = null;
		GameObject s = null;
		Level(() =>
		{
			Scene.CameraControl("", 0, 0, -10, Vector3.zero, Vector3.zero, Vector3.zero);
			Scene.Obj("yokoscroll");
			teki = Enemy(x, life);
			s = Shot(spd);
		});
		shot = s;
		return teki;
	}

	[Fact]
	public void Shots_lower_an_enemys_life_kill_it_and_pay_its_score_but_not_while_muteki()
	{
		GameObject shot;
		// Shots of speed 0 are spawned on the enemy at x = 0, which has 25 life. One shot takes it
		// to 15.
		ad_teki teki = ShooterLevel(0, 25, 0, out shot);
		ud_chara chr = teki.GetComponent<ud_chara>();
		Object.Instantiate(shot, Vector3.zero, Quaternion.identity);
		Frames(2);
		Assert.Equal(15, chr.life);
		// While muteki is 0.5, a shot does no damage and stays alive, so it is destroyed by hand.
		chr.muteki = 0.5f;
		GameObject blocked = (GameObject)Object.Instantiate(shot, Vector3.zero, Quaternion.identity);
		Frames(2);
		Assert.Equal(15, chr.life);
		Assert.True(blocked != null);
		Object.Destroy(blocked);
		// The 40 frames outlast muteki. Two more shots take life 15 → 5 → -5, and two frames later
		// the enemy is gone and the god's score is 100.
		Frames(40);
		for (int i = 0; i < 2; i++) { Object.Instantiate(shot, Vector3.zero, Quaternion.identity); Frames(2); }
		Assert.Equal(-5, chr.life);
		Frames(2);
		Assert.True(teki == null);
		Assert.Equal(100, GameObject.Find("god").GetComponent<ud_god>().score);
	}

	[Fact]
	public void A_shot_with_tochu_blast_ends_at_its_point()
	{
		GameObject shot;
		ad_teki far = ShooterLevel(3, 100, 10, out shot);
		GameObject s = (GameObject)Object.Instantiate(shot, new Vector3(-1, 0, 0), Quaternion.identity);
		s.GetComponent<ud_bullet>().tochu_blast = true;
		s.GetComponent<ud_bullet>().tochu_blast_pos = new Vector3(1, 0, 0);
		Frames(10);
		Assert.True(s != null);
		// Starting from x = -1 at 10 units per second, the shot reaches -1 + 10 × 10/60 ≈ 0.67
		// after 10 frames. It is gone three frames later, near its x = 1 end point, before
		// reaching the enemy at x = 3.
		Assert.Equal(0.67f, s.transform.position.x, 2);
		Frames(3);
		Assert.True(s == null);
		Frames(30);
		Assert.Equal(100, far.GetComponent<ud_chara>().life);
		// A shot without the end point does reach the enemy and takes 10 life.
		Object.Instantiate(shot, new Vector3(-1, 0, 0), Quaternion.identity);
		Frames(30);
		Assert.Equal(90, far.GetComponent<ud_chara>().life);
	}

	[Fact]
	public void The_god_pushes_overlapping_characters_apart_along_x()
	{
		ud_chara a = null, b = null;
		Level(() =>
		{
			Scene.MainCamera();
			a = Scene.Add<ud_chara>(Scene.Obj("a", null, 0, 0), c => { c.kasanari_pushed = true; c.auto_run = true; });
			// The two characters start 0.3 apart in x. After 10 frames they are more than 0.9
			// apart, b's y is still 0.2, and the god counts both in nowtekicnt.
			b = Scene.Add<ud_chara>(Scene.Obj("b", null, 0.3f, 0.2f), c => { c.kasanari_pushed = true; c.auto_run = true; });
		});
		Frames(10);
		Assert.True(b.transform.position.x - a.transform.position.x > 0.9f);
		Assert.Equal(0.2f, b.transform.position.y, 3);
		Assert.Equal(2, GameObject.Find("god").GetComponent<ud_god>().nowtekicnt);
	}
}
