/*
 * Plays the "sa" side-scrolling example through Program.Start and Program.Run and checks the
 * scene's objects after each run. A Run string gives a frame count, then the keys, axes or mouse
 * position held during those frames, and it returns a line that tests search for sound names and
 * "name=text" entries. Every test begins with Level, so each one starts from a freshly started
 * example. The helpers look objects up by name on every call, so they still find a hero that has
 * been replaced by a reload.
 */
using UnityEngine;
using Xunit;

/// <summary>The side-scrolling action game, through the example's scene.</summary>
public class SaTests
{
	static GameObject Find(string name) { return GameObject.Find(name); }
	static ud_chara Chr(string name) { return Find(name).GetComponent<ud_chara>(); }
	/// <summary>
	/// This is re-found on every access, so after a reload it returns the new hero rather than a
	/// destroyed one.
	/// </summary>
	static ud_chara Hero { get { return Chr("hero"); } }

	static void Level()
	{
		// The example is restarted and run two frames before any test inspects it.
		Program.Start("sa");
		Program.Run("2");
	}

	static sa_teki[] Tekis(string type)
	{
		// Tests index the result ([0], [1]), so they depend on FindObjectsOfType returning the
		// same order on each call.
		return System.Array.FindAll((sa_teki[])Object.FindObjectsOfType(typeof(sa_teki)), t => t.enemytype == type);
	}

	/// <summary>An enemy attack box put on the hero: it touches on the next frame.</summary>
	static string Struck(int frames = 2)
	{
		// This spawns the first soldier's first bullet prefab on the hero. The default of two
		// frames lets the touch register, and the Run output is returned so callers can look for
		// sounds such as snd_die.
		Object.Instantiate(Tekis("hei")[0].pref_bullet[0], Find("hero").transform.position, Quaternion.identity);
		return Program.Run(frames.ToString());
	}

	[Fact]
	public void The_gamemaster_counts_enemies_every_half_second_and_limits_the_camera_to_its_area()
	{
		Level();
		Program.Run("30");
		Assert.Equal("zako=6", Find("master_zako").GetComponent<TextMesh>().text);
		Assert.Equal("boss=0", Find("master_boss").GetComponent<TextMesh>().text);
		ud_camera camm = Find("camera_control").GetComponent<ud_camera>();
		Assert.Equal(-8, camm.limitation[0].x);
		Assert.Equal(78, camm.limitation[1].x);
		// A life below zero kills the heli. The 31 frames that follow (about 0.52 s at 60 frames a
		// second) let the next half-second count show one fewer enemy.
		Tekis("heli")[0].chr.life = -1;
		Program.Run("31");
		Assert.Equal("zako=5", Find("master_zako").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void The_hero_walks_jumps_lower_when_jump_is_let_go_and_lands()
	{
		Level();
		// Holding right for 30 frames carries the hero to x ≈ 3.
		Program.Run("30 Horizontal=1");
		Assert.Equal(3, Find("hero").transform.position.x, 1);
		float high = 0, low = 0;
		bool stomp = false;
		// Jump is held for all 30 frames. The loop records the highest y, and whether "fumihantei"
		// exists while grav_now is negative, meaning the hero is falling.
		for (int i = 0; i < 30; i++) { Program.Run("1 x"); high = Mathf.Max(high, Find("hero").transform.position.y); stomp |= Hero.grav_now < 0 && Find("fumihantei") != null; }
		Assert.True(stomp);
		Program.Run("60");
		Assert.Equal(1, Find("hero").transform.position.y, 2);
		// A negative aerial means the hero is standing. The "fumihantei" object must be gone once
		// it lands.
		Assert.True(Hero.aerial < 0);
		Assert.Null(Find("fumihantei"));
		// Jump is held for only 3 frames and then let go, and this jump's peak is stored in low.
		Program.Run("3 x");
		for (int i = 0; i < 30; i++) { Program.Run("1"); low = Mathf.Max(low, Find("hero").transform.position.y); }
		// The full jump must rise above 3.4 and the cut jump stay below 2.5. Both heights go into
		// the failure message.
		Assert.True(high > 3.4f && low < 2.5f, high + " " + low);
	}

	[Fact]
	public void The_mouse_turns_the_arm_and_held_fire_kills_a_soldier_that_counts_on_the_display()
	{
		Level();
		// The two mouse positions put the cursor first on one side of the hero and then on the
		// other.
		foreach (string mouse in new[] { "100,400", "1200,250" })
		{
			Program.Run("2 mouse=" + mouse);
			Vector3 cursor = Find("cursor").transform.position, arm = Find("arm").transform.position;
			Assert.Equal(0.95f, cursor.z, 2);
			// The arm-to-cursor angle must equal the arm-to-muzzle angle to the whole degree, so
			// the muzzle lies on the aimed line.
			Assert.Equal(Hero.getZdir(arm, cursor), Hero.getZdir(arm, Find("muzzle").transform.position), 0);
			Assert.Equal(cursor.x > arm.x ? 1 : -1, Hero.muki);
		}
		// After 40 frames of held fire to the right, the score display must have left "0". After
		// 150 more frames it is read as a kill count, and god.score must be 100 per kill.
		Program.Run("40 z mouse=1200,250");
		Assert.NotEqual("0", Find("numbers_score").GetComponent<TextMesh>().text);
		Program.Run("150");
		int killed = int.Parse(Find("numbers_score").GetComponent<TextMesh>().text);
		Assert.Equal(100 * killed, Find("god").GetComponent<ud_god>().score);
	}

	[Fact]
	public void Locked_on_shots_burst_at_the_cursor()
	{
		Level();
		// Fire and lock-on are held together with the cursor at 800,250.
		string line = Program.Run("30 z c mouse=800,250");
		float x = Find("cursor").transform.position.x;
		Assert.Equal(1, Find("cursor_hud").GetComponent<Animator>().GetInteger("lockon"));
		Assert.Contains((ud_bullet[])Object.FindObjectsOfType(typeof(ud_bullet)), b => b.tochu_blast);
		foreach (ud_bullet b in (ud_bullet[])Object.FindObjectsOfType(typeof(ud_bullet)))
			if (b.damagename == "hero_bullet") Assert.True(b.transform.position.x <= x + 0.01f);
		Assert.Equal(20, Tekis("hei")[0].chr.life);
	}

	[Fact]
	public void A_drawn_circle_slashes_in_slow_motion_for_a_quarter_of_a_real_second()
	{
		Level();
		// The four 3-frame mouse legs move up-right, down-right, down-left and up-left, tracing a
		// loop. The first frame of the last leg starts the blade.
		Program.Run("3 Mouse_X=1 Mouse_Y=1");
		Program.Run("3 Mouse_X=1 Mouse_Y=-1");
		Program.Run("3 Mouse_X=-1 Mouse_Y=-1");
		Assert.Contains("snd_blade_start", Program.Run("1 Mouse_X=-1 Mouse_Y=1"));
		Assert.Equal(100, Hero.sct);
		Assert.Equal(0.2f, Time.timeScale);
		// Slow motion lasts 15 frames of the runner's steps: the 14th still shows 0.2 and the 15th
		// shows 1, which is a quarter second at 60 frames a second.
		Program.Run("14");
		Assert.Equal(0.2f, Time.timeScale);
		Program.Run("1");
		Assert.Equal(1, Time.timeScale);
		// The slash object appears two frames after normal speed returns.
		Program.Run("2");
		Assert.NotNull(Find("hero_slash(Clone)"));
	}

	[Fact]
	public void A_hit_knocks_the_hero_back_away_from_its_facing()
	{
		Level();
		int muki = Hero.muki;
		Struck();
		Assert.Equal(4500, Hero.sct);
		// selfmoving.x * muki below -7 means the push runs opposite to the facing read before the
		// hit.
		Assert.True(Hero.selfmoving.x * muki < -7);
		Assert.Equal(90, Hero.life);
		Program.Run("60");
		Assert.Equal(0, Hero.sct);
		// After 60 frames the hit state has ended, and the hero stands more than one unit past x =
		// 0, on the side away from its facing.
		Assert.True(Find("hero").transform.position.x * muki < -1);
	}

	[Fact]
	public void A_soldiers_body_hurts_the_hero_on_each_new_contact()
	{
		Level();
		Transform hei = Tekis("hei")[0].transform;
		for (int hit = 1; hit <= 2; hit++)
		{
			// The hero is placed inside the soldier. Two frames later its life has fallen by 10
			// for each contact so far: 90, then 80.
			Find("hero").transform.position = hei.position;
			Program.Run("2");
			Assert.Equal(100 - 10 * hit, Hero.life);
			// The 60-frame gap separates the two contacts, so the second one counts as new.
			Program.Run("60");
		}
	}

	[Fact]
	public void A_stomp_kills_a_soldier()
	{
		Level();
		sa_teki hei = Tekis("hei")[1];
		// The hero is dropped from 3 units above the second soldier. The soldier must die and the
		// hero must keep all 100 life.
		Find("hero").transform.position = hei.transform.position + new Vector3(0, 3, 0);
		Program.Run("30");
		Assert.True(hei.chr.life < 0);
		Assert.Equal(100, Hero.life);
	}

	[Fact]
	public void Death_wipes_and_reloads_and_r_reloads()
	{
		Level();
		// With 5 life, the hit from Struck is fatal. Three frames are run so the output includes
		// snd_die.
		Hero.life = 5;
		Assert.Contains("snd_die", Struck(3));
		Assert.Equal(5000, Hero.sct);
		Assert.Equal("death", Hero.GetComponent<sa_hero>().anim.state);
		GameObject old = Find("hero");
		// After 200 frames the wiper plays "wipe". After 40 more the old hero is destroyed, which
		// Unity's == null reports, and a new hero has full life.
		Program.Run("200");
		Assert.Equal("wipe", Find("wiper").GetComponent<Animator>().state);
		Program.Run("40");
		Assert.True(old == null);
		Assert.Equal(100, Hero.life);
		old = Find("hero");
		// Pressing r for one frame, then running one more, also replaces the hero.
		Program.Run("1 r");
		Program.Run("1");
		Assert.True(old == null);
	}

	[Fact]
	public void Soldiers_walk_throw_a_grenade_on_the_nage_event_and_die_counted_some_with_a_bounce()
	{
		Level();
		sa_teki[] hei = Tekis("hei");
		Vector3 start = hei[0].transform.position;
		Program.Run("30");
		Assert.NotEqual(start.x, hei[0].transform.position.x);
		// movesct(200) forces the soldier into step 200. The grenade only exists after the throw
		// animation has run past the 45-frame mark.
		hei[0].chr.movesct(200);
		Program.Run("45");
		Assert.Equal("gre_throw", hei[0].anim.state);
		Assert.Null(Find("gre(Clone)"));
		Program.Run("20");
		Assert.NotNull(Find("gre(Clone)"));
		// All soldiers are killed at once. Ten frames later the display must read "3", and at
		// least one body must still be rising (grav_now > 0) in "dead1".
		foreach (sa_teki t in hei) t.chr.life = -1;
		Program.Run("10");
		Assert.Equal("3", Find("numbers_score").GetComponent<TextMesh>().text);
		Assert.Contains(hei, t => t != null && t.chr.grav_now > 0 && t.anim.state == "dead1");
		Program.Run("180");
		// After 180 frames every soldier and the grenade are destroyed.
		Assert.All(hei, t => Assert.True(t == null));
		Assert.Null(Find("gre(Clone)"));
	}

	[Fact]
	public void The_flier_turns_to_the_hero_the_heli_spins_and_the_elevator_lets_soldiers_out()
	{
		Level();
		// pos_tr[2] of the heli is the part whose y rotation is checked.
		Transform rotor = Tekis("heli")[0].pos_tr[2];
		Program.Run("50");
		// After 50 frames the flier's z angle lies between 180 and 300. After 160 more the
		// elevator is open and eight soldiers exist.
		Assert.InRange(Find("flafla").transform.rotation.eulerAngles.z, 180, 300);
		Assert.NotEqual(0, rotor.rotation.eulerAngles.y);
		Program.Run("160");
		Assert.Equal("open", Find("machi_elv").GetComponent<sa_teki>().anim.state);
		Assert.Equal(8, Tekis("hei").Length);
	}

	[Fact]
	public void The_boss_wakes_in_its_arena_locks_it_attacks_and_its_death_frees_it()
	{
		Level();
		// The hero is placed at x = 55. Three frames later the boss is at step 0, the gamemaster's
		// right bound is 70 and the hero's left bound is 50.
		Find("hero").transform.position = new Vector3(55, 1, 0);
		Program.Run("3");
		ud_chara master = Chr("gamemaster");
		Assert.Equal(0, Chr("boss").sct);
		Assert.Equal(70, master.katudou_hanni2.x);
		Assert.Equal(50, Hero.katudou_hanni1.x);
		Program.Run("60 Horizontal=-1");
		// Walking left for 60 frames stops the hero between 49.8 and 50, so the bound of 50 holds
		// it.
		Assert.InRange(Find("hero").transform.position.x, 49.8f, 50);
		Assert.Contains("readygo(Clone)=READY GO", Program.Run("130"));
		Program.Run("181");
		Assert.NotNull(Find("kaiwa"));
		Assert.True(Find("boss_gauge").activeSelf);
		sa_boss boss = Find("boss").GetComponent<sa_boss>();
		bool bubbles = false, jumped = false, walked = false;
		// Over 800 frames the loop records bubbles, a jump at step 151 while airborne, and a walk
		// at step 20. All three must happen.
		for (int i = 0; i < 800; i++)
		{
			Program.Run("1");
			bubbles |= Find("boss01_awa(Clone)") != null;
			jumped |= Chr("boss").sct == 151 && Chr("boss").aerial > 0;
			walked |= Chr("boss").sct == 20 && boss._anim[0].state == "walk";
		}
		Assert.True(bubbles && jumped && walked);
		// Killing the boss leaves the bound at 70 until the result text appears. 250 frames later
		// it is 10000.
		Chr("boss").life = -1;
		Program.Run("200");
		Assert.Equal(70, master.katudou_hanni2.x);
		Assert.Contains("result(Clone)=RESULT", Program.Run("20"));
		Program.Run("250");
		Assert.Equal(10000, master.katudou_hanni2.x);
		// Every enemy is removed so that the final walk from 50 to past 70 can only fail on the
		// bound, not on damage.
		foreach (Object t in Object.FindObjectsOfType(typeof(sa_teki))) Object.Destroy(((sa_teki)t).gameObject);
		Program.Run("60");
		float life = Hero.life;
		Find("hero").transform.position = new Vector3(50, 1, 0);
		Program.Run("300 Horizontal=1");
		Assert.True(Find("hero").transform.position.x > 70 && Hero.life == life);
	}

	[Fact]
	public void Dialogue_lines_show_their_face_move_on_with_fire_and_end()
	{
		Level();
		// The boss's first dialogue window is switched on by hand, and each "1 z" press advances
		// it.
		GameObject w = Find("boss").GetComponent<sa_boss>().kaiwawindow[0];
		w.SetActive(true);
		sa_kaiwa k = w.GetComponent<sa_kaiwa>();
		Program.Run("1 z");
		Assert.Equal(0, w.GetComponent<ud_chara>().sct);
		Assert.True(k.heroface.enabled && !k.enemyface.enabled);
		// Each run without z between presses releases the key, so the next z is a separate press.
		Program.Run("10");
		Program.Run("1 z");
		Program.Run("1");
		Assert.Equal(1, w.GetComponent<ud_chara>().sct);
		Assert.True(k.enemyface.enabled && !k.heroface.enabled);
		Assert.Equal("face_boss", k.enemyface.sprite.name);
		// Two more pause-and-press pairs and one frame reach the end: the kurai animator is "end"
		// and both faces are hidden.
		for (int i = 0; i < 2; i++) { Program.Run("10"); Program.Run("1 z"); }
		Program.Run("1");
		Assert.Equal("end", k.kurai.state);
		Assert.False(k.heroface.enabled || k.enemyface.enabled);
	}

	[Fact]
	public void The_stages_find_the_hero_and_the_shared_parts_follow_it()
	{
		Level();
		Program.Run("30 Horizontal=-1");
		Transform hero = Find("hero").transform;
		// After the walk left, sa_stages.hero_pos must be the hero's own transform.
		Assert.Same(hero, Find("stages").GetComponent<sa_stages>().hero_pos);
		Assert.Equal(hero.position.x, Find("hero_parts").transform.position.x, 3);
		// The shadow takes the hero's x, sets y to 0 and takes the hero's y as its z.
		Assert.Equal(new Vector3(hero.position.x, 0, hero.position.y), Find("shadow").transform.position);
		Assert.Equal(0.75f, Find("hero_parts").GetComponent<SpriteRenderer>().color.r, 2);
		Vector3 cam = Find("camera_control").transform.position;
		Assert.True(cam.x < 0 && cam.y > 2.5f);
		Camera view = Find("viewport").GetComponent<Camera>();
		Assert.Equal(0.3f, view.rect.height, 1);
		// The viewport's orthographicSize must equal its rect height, about 0.3.
		Assert.Equal(view.rect.height, view.orthographicSize, 3);
	}

	[Fact]
	public void The_sound_manager_plays_a_child_sound_by_name_and_an_unknown_name_plays_nothing()
	{
		Level();
		ud_soundmanager m = Find("soundmanager").GetComponent<ud_soundmanager>();
		// The started list is cleared so only this test's plays are counted.
		AudioSource.started.Clear();
		// An unknown name must start nothing. A known name plays its child once, moved to the
		// given position, with a pitch between 0.8 and 1.2 that is not exactly 1.
		m.sndplay("snd_none", Vector3.zero);
		Assert.Empty(AudioSource.started);
		m.sndplay("snd_hit", new Vector3(3, 4, 0));
		Assert.Equal(new[] { "snd_hit" }, AudioSource.started.ToArray());
		Assert.Equal(new Vector3(3, 4, 0), Find("snd_hit").transform.position);
		Assert.InRange(Find("snd_hit").audio.pitch, 0.8f, 1.2f);
		Assert.NotEqual(1, Find("snd_hit").audio.pitch);
	}
}
