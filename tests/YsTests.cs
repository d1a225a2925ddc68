/*
 * Plays the "ys" example through Program.Start and Program.Run, where each Run string gives a
 * frame count and the input held. Its returned line is searched for sound names and "name=text"
 * entries. Stage gets from the title into stage01 by waiting out the title's half-second delay and
 * then pressing jump for one frame. The God, Hero and YsHero helpers look objects up on each call,
 * so they follow reloads. Put places a named object at a point before frames are run.
 */
using UnityEngine;
using Xunit;

/// <summary>The 3D action game, through the example's scenes.</summary>
public class YsTests
{
	static GameObject Find(string name) { return GameObject.Find(name); }
	static ud_god God { get { return Find("god").GetComponent<ud_god>(); } }
	static ud_chara Hero { get { return Find("hero").GetComponent<ud_chara>(); } }
	static ys_hero YsHero { get { return Find("hero").GetComponent<ys_hero>(); } }

	static void Stage()
	{
		Program.Start("ys");
		// Waiting 31 frames passes the title's half-second delay, so the following jump press is
		// accepted.
		Program.Run("31");
		Program.Run("1 z");
		Program.Run("1");
	}

	static void Put(string name, float x, float y, float z) { Find(name).transform.position = new Vector3(x, y, z); }

	[Fact]
	public void Jump_on_the_title_starts_stage01_only_after_half_a_second_and_the_music_goes_on()
	{
		Program.Start("ys");
		GameObject bgm = Find("bgm");
		// Jump is pressed during the first 10 frames, inside the half second, so the title stays.
		// A press after 35 frames loads stage01.
		Program.Run("10 z");
		Program.Run("25");
		Assert.Equal("title", Application.loadedLevelName);
		Program.Run("1 z");
		Program.Run("1");
		Assert.Equal("stage01", Application.loadedLevelName);
		// The bgm object found on the title must be the same one in stage01.
		Assert.Same(bgm, Find("bgm"));
	}

	[Fact]
	public void The_hero_moves_turns_jumps_and_lands_with_its_sound()
	{
		Stage();
		Program.Run("30 Horizontal=1");
		// Holding right for 30 frames carries the hero to x ≈ 2.5, with the camera following to
		// between 1.5 and 2.5 and the model facing y 0.
		Assert.Equal(2.5f, Find("hero").transform.position.x, 1);
		Assert.InRange(Camera.main.transform.position.x, 1.5f, 2.5f);
		Assert.Equal(0, Mathf.DeltaAngle(0, Hero.nakami.rotation.eulerAngles.y), 0);
		float top = 0;
		// Jump is held only on the first of 20 frames, and the hero must still rise above 2.
		for (int i = 0; i < 20; i++) { Program.Run(i == 0 ? "1 z" : "1"); top = Mathf.Max(top, Find("hero").transform.position.y); }
		Assert.True(top > 2);
		Assert.Contains("snd_chakuti", Program.Run("40"));
		Assert.Equal(1, Find("hero").transform.position.y, 2);
	}

	[Fact]
	public void Items_home_in_when_near_and_add_one_to_the_shown_score()
	{
		Stage();
		Assert.NotNull(Find("item(Clone)"));
		// Exactly one of the item's itemgraph objects may be active.
		Assert.Single(Find("item").GetComponent<ys_item>().itemgraph, g => g.activeSelf);
		// Walking forward for 40 frames reaches the item. The score goes up by one, both in
		// localscore and on the display.
		Assert.Contains("snd_get", Program.Run("40 Vertical=1"));
		Assert.Equal(1, YsHero.localscore);
		Assert.Equal("1", Find("scorenum").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void The_spikes_and_the_blade_turn()
	{
		Stage();
		Program.Run("29");
		Assert.Equal(180, Find("togebou").GetComponent<ys_teki>().pos_tr[0].rotation.eulerAngles.z, 0);
		Assert.Equal(180, Find("rollblade").GetComponent<ys_teki>().pos_tr[0].rotation.eulerAngles.y, 0);
	}

	[Fact]
	public void The_dog_waits_growls_turns_charges_and_its_bite_kills_the_hero_as_a_ragdoll()
	{
		Stage();
		ud_chara inu = Find("inu").GetComponent<ud_chara>();
		// With the hero far away, the dog stays at step 0. Placing the hero at (3, 1, 4) makes it
		// growl within 3 frames.
		Program.Run("30");
		Assert.Equal(0, inu.sct);
		Put("hero", 3, 1, 4);
		Assert.Contains("snd_gururu", Program.Run("3"));
		Program.Run("60");
		Assert.Equal(1, inu.sct);
		// The dog's y rotation must match the angle toward the hero plus 90, to the whole degree.
		float face = inu.getYdir(inu.transform.position, Find("hero").transform.position) + 90;
		Assert.Equal(0, Mathf.DeltaAngle(face, Find("inu").transform.rotation.eulerAngles.y), 0);
		Assert.Contains("snd_wanwan", Program.Run("40"));
		Assert.Equal("run", Find("inu").GetComponent<ys_teki>().anim[0].state);
		string line = "";
		// The output is gathered 30 frames at a time, up to 20 times, until the hero's sct leaves
		// 0.
		for (int i = 0; i < 20 && Hero.sct == 0; i++) line += Program.Run("30");
		Assert.Contains("snd_death", line);
		Assert.Equal(5700, Hero.sct);
		Assert.Equal(10, inu.sct);
		Assert.True(Find("jaws").activeSelf);
		Assert.True(YsHero.hero_rag[1].activeSelf && !YsHero.hero_act.activeSelf);
		// The ragdoll head must move over the next 10 frames.
		Vector3 part = Find("rag1_head").transform.position;
		Program.Run("10");
		Assert.NotEqual(part, Find("rag1_head").transform.position);
	}

	[Fact]
	public void The_dog_falling_into_the_water_is_removed_with_a_splash()
	{
		Stage();
		// Placed at (0, 1, 16), the dog falls into the water within 60 frames.
		Put("inu", 0, 1, 16);
		string line = Program.Run("60");
		Assert.Null(Find("inu"));
		Assert.Contains("snd_kyain", line);
		Assert.Contains("snd_water", line);
		Assert.NotNull(Find("splash(Clone)"));
	}

	[Fact]
	public void Each_death_kind_shows_its_ragdoll()
	{
		// The hero is put on the spikes, the deadly box, the blade, the lift and the grab.
		string[] at = { "togebou", "hantei_enemy", "rollblade", "lift", "grab" };
		// The arrays are read in parallel by index k: the place to touch, the expected hero sct,
		// and the ragdoll index, where -1 means none. Stage is rebuilt each time.
		int[] sct = { 5000, 5500, 5700, 5900, 6000 };
		int[] rag = { 0, 3, 1, 2, -1 };
		for (int k = 0; k < at.Length; k++)
		{
			Stage();
			Vector3 p = Find(at[k]).transform.position;
			Put("hero", p.x, p.y, p.z);
			Program.Run("2");
			Assert.Equal(sct[k], Hero.sct);
			// From index 2 on (rollblade, lift, grab), the killing object's own sct must also
			// become 10.
			if (k >= 2) Assert.Equal(10, Find(at[k]).GetComponent<ud_chara>().sct);
			for (int r = 0; r < 4; r++) Assert.Equal(r == rag[k], YsHero.hero_rag[r].activeSelf);
			Assert.False(YsHero.hero_shadow.activeSelf);
		}
		Stage();
		// Pressing r kills the hero too, with sct 5900.
		Assert.Contains("snd_death", Program.Run("1 r"));
		Assert.Equal(5900, Hero.sct);
	}

	[Fact]
	public void A_ragdoll_lands_on_the_ground_and_splashes_once_only_over_the_water()
	{
		Stage();
		// After an r death on the ground, the ragdoll body settles between y 0 and 0.2 without any
		// water sound.
		Program.Run("1 r");
		Assert.DoesNotContain("snd_water", Program.Run("300"));
		Assert.InRange(Find("rag2_body").transform.position.y, 0, 0.2f);
		Stage();
		Put("hero", 0, 1, 16);
		string line = Program.Run("60");
		Assert.Equal(5500, Hero.sct);
		Assert.True(YsHero.hero_rag[3].activeSelf);
		Assert.NotNull(Find("splash(Clone)"));
		// Over the water at z 16 the line must contain "snd_water*2".
		Assert.Contains("snd_water*2", line);
	}

	[Fact]
	public void Jump_after_two_seconds_of_death_reloads_with_one_more_death_and_the_time_kept()
	{
		Stage();
		Program.Run("60");
		Program.Run("1 r");
		float t = YsHero.localtime;
		// One second after the r death, jump does not reload and sct stays 5900. Seventy frames
		// later, past two seconds, it does.
		Program.Run("60");
		Program.Run("1 z");
		Program.Run("1");
		Assert.Equal(5900, Hero.sct);
		Program.Run("70");
		Program.Run("1 z");
		Program.Run("1");
		Assert.Equal(0, Hero.sct);
		Assert.Equal(1, God.deathtime);
		// After the reload, deathtime is 1, the stage time equals localtime at death, and
		// localtime is kept to within 0.1.
		Assert.Equal(t, God.stagetime, 3);
		Assert.Equal(t, YsHero.localtime, 1);
	}

	[Fact]
	public void Reaching_nancy_clears_the_stage_adds_score_and_time_and_leads_to_the_ending()
	{
		Stage();
		// The 40-frame walk forward picks up the item. The hero is then placed at z = 34.5, which
		// reaches the goal.
		Program.Run("40 Vertical=1");
		Put("hero", 0, 1, 34.5f);
		string line = Program.Run("2");
		Assert.Contains("snd_goal", line);
		Assert.Contains("clear=CLEAR", line);
		Assert.Equal(7000, Hero.sct);
		Assert.Equal("start", Find("truck_goal").GetComponent<Animator>().state);
		// The fourth ragdoll is parented to "nancy".
		Assert.Same(Find("nancy").transform, YsHero.hero_rag[3].transform.parent);
		float t = YsHero.localtime;
		Program.Run("240");
		Assert.Equal("ending", Application.loadedLevelName);
		// After 240 frames the ending loads with score 1 from the item. entiretime equals the
		// clear time, and stagetime is back to 0.
		Assert.Equal(1, God.score);
		Assert.Equal(t, God.entiretime, 3);
		Assert.Equal(0, God.stagetime);
	}

	[Fact]
	public void The_ending_shows_the_totals_and_the_credits_scroll_faster_while_held_and_stop()
	{
		Stage();
		God.score = 7;
		God.entiretime = 12.34f;
		God.deathtime = 3;
		Application.LoadLevel("ending");
		Program.Run("1");
		Program.Run("1");
		Assert.Equal("7", Find("ending_score").GetComponent<TextMesh>().text);
		// entiretime 12.34 is shown as "1234".
		Assert.Equal("1234", Find("ending_time").GetComponent<TextMesh>().text);
		Assert.Equal("3", Find("ending_deaths").GetComponent<TextMesh>().text);
		Assert.Equal(0.1f, Find("ending_numbers").GetComponent<Animator>().stateTime, 1);
		// Holding z during the first 60 frames leaves the credits at y 0.
		Program.Run("60 z");
		Assert.Equal(0, Find("staff").transform.position.y);
		Program.Run("250");
		Program.Run("1 z");
		Program.Run("60");
		// Unheld, the credits move 0.5 in 60 frames. Held, they gain 1.5 more in 60 frames,
		// reaching 2, which is three times faster. They stop at 28.5.
		Assert.Equal(0.5f, Find("staff").transform.position.y, 1);
		Program.Run("60 z");
		Assert.Equal(2, Find("staff").transform.position.y, 1);
		Program.Run("3600 z");
		Assert.Equal(28.5f, Find("staff").transform.position.y, 1);
	}

	[Fact]
	public void F7_f8_f9_invert_the_joystick_axes_or_turn_it_off()
	{
		Stage();
		// f7 sets invert_y to -1 with snd_rev, and f8 sets invert_x to -1.
		Assert.Contains("snd_rev", Program.Run("1 f7"));
		Assert.Equal(-1, God.invert_y);
		Program.Run("1 f8");
		Assert.Equal(-1, God.invert_x);
		Program.Run("1 f9");
		Assert.True(God.joy_disable);
		// While f9 has the joystick off, its axis does not move the hero. After a second f9, the
		// same axis moves the hero past x = -2, so the inverted x is in effect.
		Program.Run("30 Horizontal_joy=1");
		Assert.Equal(0, Find("hero").transform.position.x, 2);
		Program.Run("1 f9");
		Program.Run("30 Horizontal_joy=1");
		Assert.True(Find("hero").transform.position.x < -2);
	}
}
