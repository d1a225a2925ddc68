/*
 * Drives the "ad" shooter scenes through Program.Start and Program.Run, then reads the results
 * from scene objects and from the text line Run returns. Run takes a frame count followed by axis
 * settings and key names. The tests search the returned line for sound names and for label=text
 * pairs such as "gameover=GAME OVER". The helpers look objects up by name on every use, so after a
 * level load they see whatever now carries that name. Many tests set fields such as life, score or
 * zanki directly, so the state they check is reached in a few frames instead of by play.
 */
using UnityEngine;
using Xunit;

/// <summary>The vertical shooter, through the example's scenes.</summary>
public class AdTests
{
	/// <summary>
	/// GameObject.Find returns only active objects in the scene, so a killed or deactivated object
	/// reads as null, and the tests use that as the sign of removal.
	/// </summary>
	static GameObject Find(string name) { return GameObject.Find(name); }
	/// <summary>
	/// This is looked up again on each use; the music test checks that it is the same object on
	/// both sides of a load.
	/// </summary>
	static ud_god God { get { return Find("god").GetComponent<ud_god>(); } }
	static ad_hero Hero { get { return Find("hero").GetComponent<ad_hero>(); } }
	static ud_chara Chr(string name) { return Find(name).GetComponent<ud_chara>(); }

	/// <summary>From the title into ad_stage01, with its first frame run.</summary>
	static void Stage()
	{
		Program.Start("ad");
		Program.Run("1 z");
		Program.Run("1");
	}

	/// <summary>A shot from the prefab placed on the target; it touches on the next frame.</summary>
	static string Hit(GameObject shot, string target, int frames = 2)
	{
		Object.Instantiate(shot, Find(target).transform.position, Quaternion.identity);
		return Program.Run(frames.ToString());
	}

	/// <summary>
	/// Counts by object name because Find gives only the first match; a copy made with Instantiate
	/// is named with "(Clone)" appended.
	/// </summary>
	static int Count(string name)
	{
		int n = 0;
		foreach (ud_chara c in (ud_chara[])Object.FindObjectsOfType(typeof(ud_chara))) if (c.name == name) n++;
		return n;
	}

	[Fact]
	public void Fire_on_the_title_starts_a_fresh_run()
	{
		Program.Start("ad");
		God.zanki = 0;
		God.score = 50;
		Program.Run("3");
		Assert.Equal("ad_stage00_title", Application.loadedLevelName);
		Program.Run("1 z");
		Assert.Equal("ad_stage01", Application.loadedLevelName);
		Assert.Equal(2, God.zanki);
		Assert.Equal(0, God.score);
	}

	[Fact]
	public void The_ship_moves_within_its_bounds_banks_and_fires_while_fire_is_held()
	{
		Stage();
		string line = Program.Run("90 Horizontal=1 Vertical=1 z");
		Assert.Contains("snd_shot", line);
		Assert.Equal(4, Find("hero").transform.position.x, 3);
		Assert.Equal(310, Hero.gra_kaiten.rotation.eulerAngles.y, 0);
		Assert.Contains(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "hero_bullet_sub(Clone)");
		Program.Run("70");
		Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name.StartsWith("hero_bullet"));
		Assert.DoesNotContain("snd_shot", Program.Run("10"));
		Assert.True(Hero.zankihyouji[1].enabled && !Hero.zankihyouji[2].enabled);
	}

	[Fact]
	public void A_killed_enemy_leaves_its_effect_and_pays_its_score_five_times_after_a_sub_hit()
	{
		Stage();
		Chr("houdai").life = 5;
		Hit(Hero.bullet_1, "houdai");
		Assert.Null(Find("houdai"));
		Assert.Equal(300, God.score);
		Assert.Equal("300", Find("numbers_score").GetComponent<TextMesh>().text);
		Assert.NotNull(Find("explosion(Clone)"));
		Chr("dual").life = 3;
		string line = Hit(Hero.bullet_2, "dual");
		Assert.Equal(300 + 5 * 200, God.score);
		Assert.Matches("snd_bonus($| )", line);
		GameObject part = Find("tower_part");
		part.GetComponent<ad_teki>().enemytype = "koware_noline";
		part.GetComponent<ud_chara>().life = 1;
		Hit(Hero.bullet_1, "tower_part");
		Assert.False(part.activeSelf);
		Assert.Equal(1300 + 300, God.score);
	}

	[Fact]
	public void A_turret_under_30_percent_turns_to_a_smoking_wreck_that_no_longer_aims()
	{
		Stage();
		ad_teki houdai = Find("houdai").GetComponent<ad_teki>();
		Chr("houdai").life = 65;
		Hit(Hero.bullet_1, "houdai");
		Assert.Equal(10, Chr("houdai").sct);
		Assert.True(houdai.pos_tr[1].particleSystem.enableEmission);
		Assert.False(houdai.pos_tr[0].gameObject.activeSelf);
	}

	[Fact]
	public void A_tower_whose_core_dies_removes_its_parts_without_score_then_leaves_and_pays()
	{
		Stage();
		Chr("tower_core").life = 1;
		Hit(Hero.bullet_1, "tower_core");
		Assert.Equal(500, God.score);
		Program.Run("2");
		Assert.Equal(0, Count("tower_part"));
		Assert.Equal(500, God.score);
		Assert.True(Find("camera_control").GetComponent<ud_camera>().shake > 0);
		Assert.NotEqual(Vector3.zero, Find("shake").transform.localPosition);
		Program.Run("220");
		Assert.Null(Find("tower"));
		Assert.Equal(2500, God.score);
	}

	[Fact]
	public void A_dropped_item_falls_then_homes_in_and_pays_its_points()
	{
		Stage();
		Find("dual").transform.position = new Vector3(0, -1.5f, 0);
		Chr("dual").life = 1;
		Hit(Hero.bullet_1, "dual");
		Assert.Equal(200, God.score);
		Assert.NotNull(Find("score_item(Clone)"));
		string line = Program.Run("90");
		Assert.Contains("snd_item", line);
		Assert.Equal(1200, God.score);
		Assert.Null(Find("score_item(Clone)"));
	}

	[Fact]
	public void Explosions_spray_sparks_and_shards_whose_smoke_stays_after_them()
	{
		Stage();
		Chr("houdai").life = 1;
		Hit(Hero.bullet_1, "houdai", 5);
		GameObject spark = Find("spark(Clone)");
		Assert.NotNull(Find("hahen(Clone)"));
		Assert.Equal(Quaternion.identity.eulerAngles, spark.transform.FindChild("sprite").rotation.eulerAngles);
		Program.Run("70");
		Assert.Null(Find("hahen(Clone)"));
		Assert.Null(Find("explosion(Clone)"));
		Assert.NotNull(Find("smoke"));
		Program.Run("70");
		Assert.Null(Find("smoke"));
	}

	[Fact]
	public void The_stage_scrolls_down_with_parallax_and_the_background_follows()
	{
		Stage();
		float y = Find("tatescroll").transform.position.y;
		Program.Run("60 Horizontal=1");
		Assert.Equal(y - 2, Find("tatescroll").transform.position.y, 1);
		Assert.Equal(-0.2f * Find("hero").transform.position.x, Find("yokoscroll").transform.position.x, 3);
		Material m = Find("background").renderer.material;
		Assert.True(m.offsets["_MainTex"].y > 0.3f);
		Assert.Equal(Camera.main.transform.position.z * 0.5f, Find("background").transform.position.z, 3);
	}

	[Fact]
	public void Music_survives_loads_a_new_tune_replaces_the_old_and_the_same_is_not_doubled()
	{
		Program.Start("ad");
		GameObject god = Find("god");
		Assert.NotNull(Find("bgm_title"));
		Program.Run("2 z");
		Assert.Null(Find("bgm_title"));
		GameObject bgm = Find("bgm_stage01");
		Program.Run("1 r");
		Program.Run("2");
		Assert.Same(bgm, Find("bgm_stage01"));
		Assert.Single((ud_sound[])Object.FindObjectsOfType(typeof(ud_sound)), s => s.korebgm == 2);
		Assert.Same(god, Find("god"));
	}

	[Fact]
	public void A_spawner_makes_its_enemy_once_when_its_spot_nears_the_screen()
	{
		Stage();
		Assert.Null(Find("flafla(Clone)"));
		Program.Run("120");
		Assert.Null(Find("flafla(Clone)"));
		Program.Run("60");
		Assert.NotNull(Find("flafla(Clone)"));
		Assert.Null(Find("spawner_flafla"));
		Assert.Equal(1, Count("flafla(Clone)"));
	}

	[Fact]
	public void A_hit_costs_a_life_and_the_ship_respawns_blinking_and_untouchable_for_two_seconds()
	{
		Stage();
		GameObject shot = Find("houdai").GetComponent<ad_teki>().pref_bullet[0];
		Assert.Contains("snd_dead", Hit(shot, "hero"));
		Assert.Equal(1, God.zanki);
		Assert.NotEqual(0, Hero.sprtenmetsu.renderer.material.colors["_Tenmetsu"].r);
		Program.Run("65");
		Assert.Equal(0, Chr("hero").sct);
		Assert.Equal(new Vector3(-1.5f, -3.3f, 0), Find("hero").transform.position);
		Renderer ship = Find("ship").renderer;
		bool off = false;
		for (int i = 0; i < 10; i++) { Program.Run("1"); off |= !ship.enabled; }
		Assert.True(off);
		Hit(shot, "hero");
		Assert.Equal(1, God.zanki);
		Program.Run("120");
		Hit(shot, "hero", 3);
		Assert.Equal(0, God.zanki);
	}

	[Fact]
	public void Losing_the_last_life_gives_game_over_then_the_title()
	{
		Stage();
		God.zanki = 0;
		Assert.Contains("gameover=GAME OVER", Hit(Find("houdai").GetComponent<ad_teki>().pref_bullet[0], "hero", 70));
		Assert.Equal(-1, God.zanki);
		Program.Run("480");
		Assert.Equal("ad_stage00_title", Application.loadedLevelName);
		Assert.Equal(2, God.zanki);
	}

	[Fact]
	public void The_bosswaker_brings_the_warning_then_the_boss_and_its_gauge()
	{
		Stage();
		Chr("hero").muteki = 60;
		Assert.False(Find("boss") != null);
		string line = Program.Run("1100");
		Assert.Contains("warning=WARNING", line);
		Assert.Contains("snd_warning", line);
		Assert.Null(Find("boss"));
		Program.Run("240");
		Assert.NotNull(Find("boss"));
		Assert.Equal("gauge_start", Find("gauge").GetComponent<Animator>().state);
		Assert.Equal(3, Find("laser").renderer.material.scales["_MainTex"].x);
		Chr("boss").life = 250;
		Program.Run("1");
		Assert.Equal(0.25f, Hero.gauge_nagasa.localScale.x, 2);
		Program.Run("120");
		Assert.Null(Find("warning"));
	}

	[Fact]
	public void The_boss_falls_to_c_and_its_death_gives_the_results_then_the_next_level()
	{
		Stage();
		Program.Run("1 c");
		Assert.NotNull(Find("boss"));
		Assert.Equal(new Vector3(0, 0, -300), Find("tatescroll").transform.position);
		Chr("boss").life = -1;
		Assert.Contains("snd_bossdefeat", Program.Run("2"));
		Assert.Equal(2000, Chr("hero").sct);
		Assert.Equal("gauge_end", Find("gauge").GetComponent<Animator>().state);
		Program.Run("450");
		Assert.Null(Find("boss"));
		Assert.Equal(2001, Chr("hero").sct);
		Assert.Contains("result=RESULT", Program.Run("125"));
		Program.Run("60");
		Program.Run("1 z");
		Program.Run("61");
		Assert.Equal("ad_stage00_title", Application.loadedLevelName);
	}

	[Fact]
	public void Reaching_300000_points_gives_an_extra_life()
	{
		Stage();
		Find("dual").GetComponent<ad_teki>().score = 300000;
		Chr("dual").life = 1;
		Hit(Hero.bullet_1, "dual");
		Assert.Equal(3, God.zanki);
		Assert.True(Hero.zankihyouji[2].enabled);
	}

	[Fact]
	public void Sound_volumes_follow_the_gods_settings_and_music_plays_from_the_start_and_loops_between_its_points()
	{
		Program.Start("ad");
		Assert.Contains("bgm_stage01", Program.Run("1 z"));
		God.sevol = 0.5f;
		God.bgmvol = 0.25f;
		ud_sound bgm = Find("bgm_stage01").GetComponent<ud_sound>();
		bgm.loopin = 1;
		bgm.loopout = 2;
		Program.Run("130");
		Assert.Equal(0.5f, Find("snd_shot").audio.volume);
		Assert.Equal(0.25f, bgm.audio.volume);
		Assert.InRange(bgm.audio.time, 1, 2);
	}
}
