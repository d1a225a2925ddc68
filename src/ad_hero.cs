/*
 * Runs the player ship's per-frame logic as a state machine on chr.sct: steering and firing in
 * states 0 and 1, death and respawn (5000 then -1), game over (8000 then 10000) and stage clear
 * (2000 to 2004). A separate counter, gamestate, runs the boss entrance: 8 starts a five-second
 * warning, 10 shows the boss and its gauge, and 12 waits for the boss to die. After uniquemove,
 * chr.run() is called, and ichi_limit then clamps the ship to the play area. Each frame also
 * refreshes the boss gauge, score, life icons, hit-box visibility and graphics tilt.
 */
using UnityEngine;

public class ad_hero:MonoBehaviour{
	ud_camera camm;
	
	public ud_chara chr;
	public Animator anim;
	
	public Transform[] houdai;
	public Transform[] houdai_gun_pl1;
	
	public GameObject bullet_1;
	public GameObject bullet_2;
	public GameObject deadeff;
	
	public ud_tenmetsu sprtenmetsu;
	
	/// <summary>
	/// gungrd and gungrd2 count down to the next main shot pair and the next side shot pair.
	/// </summary>
	float gungrd;
	public float rensha_spd = 0.03f;
	float gungrd2;
	public float gungrd_rate = 0.06f;
	public float gungrd_rate2 = 0.06f;
	
	public Vector3 gra_rol = Vector3.zero;
	public int gamestate;
	float gamestate_grd;
	public ud_chara nowboss;
	public GameObject warm;
	public GameObject gameoevr;
	public GameObject resulter;
	public GameObject kirikaer;
	
	public string nextlevel;
	
	public Vector3 hanni;
	public Transform gra_kaiten;
	public Transform gra_kaiten1;
	public Transform gra_kaiten2;
	public Transform gra_kaiten3;
	
	public Transform gauge_nagasa;
	public Animator gauge_anim;
	
	public numberss sukore;
	
	public SpriteRenderer[] zankihyouji;
	
	public GameObject atarihantei;
	/// <summary>
	/// Seconds the hit-box object stays disabled; the respawn sets it to 2.
	/// </summary>
	public float ataranai;
	
	void Start(){
		chr = GetComponent<ud_chara>();
		camm = GameObject.Find("camera_control").GetComponent<ud_camera>();
		nowboss = GameObject.Find("boss").GetComponent<ud_chara>();
		// The boss is looked up by name and hidden; gamestate 10 activates it again.
		nowboss.gameObject.SetActive(false);
	}
	void Update(){
		uniquemove();
		chr.run();
		ichi_limit();
		
		debug_momomoji();
	}
	void uniquemove(){
		if(chr.dead == 1){
			chr.movesct(5000,0);
		}

		// Respawn: position, life and model are restored, the sprite blinks, and the hit box stays
		// off for two seconds.
		if(chr.sct == -1){

			transform.position = new Vector3(-1.5f,-3.3f,0);
			chr.dead = 0;
			chr.life = 1;
			chr.nakami.gameObject.SetActive(true);
			chr.movesct(0,0);
			sprtenmetsu.tenbyou = 4;
			ataranai = 2;
		}
		
		if(chr.sct == 0 || chr.sct == 1){
			normalsousa();
			
			gunshot();
		}
		
		
		if(chr.sct == 5000){
			if(chr.checkdandori()){
				GameObject.Find("snd_dead").audio.Play();
				chr.selfmoving = Vector3.zero;
				chr.shoottama_trans(deadeff,houdai[20],1);
				chr.nakami.gameObject.SetActive(false);
			
				// Lives drop once, inside the checkdandori branch. With zanki at 0 it becomes -1,
				// so the code below picks game over (8000) instead of respawn (-1).
				chr.godde.zanki-=1;
			}

			if(chr.godde.zanki >= 0){
				chr.movesct(-1,1);
			}
			if(chr.godde.zanki <0){
				chr.movesct(8000,1);
			}


		}
		
		if(chr.sct == 8000){
			if(chr.checkdandori()){
				gameoevr.SetActive(true);
			}
			chr.movesct(10000,8);
		}
		if(chr.sct == 10000){
			if(chr.checkdandori()){
				// Lives are reset to 2 before the title scene loads.
				chr.godde.zanki = 2;
				Application.LoadLevel("ad_stage00_title");
			}
		}
	
		// The C key skips straight to the boss entrance.
		if(Input.GetKey(KeyCode.C)){
			GameObject.Find("tatescroll").transform.position = new Vector3(0,0,-300);
			gamestate = 10;
		}
		
		// The timer runs every frame and is zeroed at each transition, so state 9 measures time
		// since the warning appeared.
		gamestate_grd+= Time.deltaTime;
		if(gamestate==8){
			gamestate_grd=0;
			gamestate=9;
		}
		if(gamestate == 9){
			warm.gameObject.SetActive(true);
			if(gamestate_grd>5){	
				gamestate_grd=0;
				gamestate=10;
			}
		}
		

		
		if(gamestate == 10){
			nowboss.gameObject.SetActive(true);
			
			gauge_anim.gameObject.SetActive(true);
			gauge_anim.Play("gauge_start");
			
			gamestate_grd=0;
			gamestate=12;
			
		}
		if(gamestate == 12){
			if(nowboss.dead == 1){
				gamestate = 13;
			}
		}
		
		// During the clear sequence the ship can still be steered, and muteki is set to 6 on every
		// frame.
		if(chr.sct >= 2000 && chr.sct <= 2020){
			
			normalsousa();
			chr.muteki = 6;
		}
		
		if(chr.sct == 2000){
		}
		
		if(chr.sct == 2001){
			chr.movesct(2002,2);
		}
		
		if(chr.sct == 2002){
			if(chr.checkdandori()){
				resulter.SetActive(true);
			}
			
			if(chr.grd > 1 && chr.godde.keyz > 0){
					chr.movesct(2003,0);
			}
			chr.movesct(2003,10);
		}
		
		if(chr.sct == 2003){
			chr.movesct(2004,1);
		}
		
		if(chr.sct == 2004){
			Application.LoadLevel(nextlevel);
		}
		
		
		gaugeanim();
		scorehyouji();
		
		atarihantei_shoumetsu();
		
		
		// Tilt eases toward -50 degrees while steering right and +50 while steering left. With the
		// lever released it returns to 0 at 0.3 times the speed.
		float rotspd = 12;

		if(chr.godde.keyright>0){
			gra_rol.y = chr.dectoKAZU(gra_rol.y,-50,rotspd,true);
		}
		if(chr.godde.keyright<0){
			gra_rol.y = chr.dectoKAZU(gra_rol.y,50,rotspd,true);
		}
		if(chr.godde.keyright==0){
			gra_rol.y = chr.dectoKAZU(gra_rol.y,0,rotspd*0.3f,true);
		}
		gra_kaiten.rotation = Quaternion.Euler(gra_rol);
		gra_kaiten1.rotation = Quaternion.Euler(gra_rol);
		
		
	}
	
	void gunshot(){
		
		// Holding fire drains both timers. On release, gungrd becomes 0, so the next press fires
		// on its first frame. gungrd2 is set to half its period, which offsets the side guns; at
		// 0.06 the first side pair comes after 0.03 s.
		if(chr.godde.keyz>0){
			gungrd-=Time.deltaTime;
			gungrd2-=Time.deltaTime;
		}
		if(chr.godde.keyz==0){
			gungrd = 0;
			gungrd2 = gungrd_rate2/2;
		}
		if(gungrd<0){
			chr.shoottama_trans(bullet_1,houdai_gun_pl1[0],-1);
			chr.shoottama_trans(bullet_1,houdai_gun_pl1[1],-1);
			GameObject.Find("snd_shot").audio.Play();
		}
		
		float pspd = 24;
		Vector3 pvec01 = new Vector3(0,0,0);
		Vector3 pvec02 = new Vector3(0,0,0);
		
		// Side muzzles 2 and 3 swing in mirror image, ±1.5 in y and ±5 degrees of z rotation, at
		// 24 radians per second.
		pvec01.y = Mathf.Sin(Time.time*pspd)*1.5f;
		pvec02.z = Mathf.Cos(Time.time*pspd)*5;
		
		houdai_gun_pl1[2].localPosition = pvec01;
		houdai_gun_pl1[3].localPosition =-pvec01;
		houdai_gun_pl1[2].localRotation = Quaternion.Euler(pvec02);
		houdai_gun_pl1[3].localRotation = Quaternion.Euler(-pvec02);
		
		
		if(gungrd2<0){
			chr.shoottama_trans(bullet_2,houdai_gun_pl1[2],-1);
			chr.shoottama_trans(bullet_2,houdai_gun_pl1[3],-1);
			GameObject.Find("snd_shot").audio.Play();
		}
		
		// Timers reload after firing, so at most one pair per gun group fires per frame.
		if(gungrd < 0){
			gungrd = gungrd_rate;
		}
		if(gungrd2 < 0){
			gungrd2 = gungrd_rate2;
		}
		
	}
	
	void ichi_limit(){
		// The clamp applies only while sct is 0 or less, so the death and clear sequences are not
		// limited.
		if(chr.sct > 0){
			return;
		}

		Vector3 chpos = transform.position;
		
		chpos.x = Mathf.Clamp(chpos.x,-hanni.x,hanni.x);
		chpos.y = Mathf.Clamp(chpos.y,-hanni.y,hanni.y);
		
		transform.position = chpos;
	}
	
	void gaugeanim(){
		if(nowboss ==null){
			return;
		}
		Vector3 gaupos = Vector3.one;
		
		// The gauge's x scale is the boss's remaining life fraction, floored at 0; for example, 30
		// of 120 gives 0.25.
		gaupos.x = nowboss.life/nowboss.firstlife;
		gaupos.x = Mathf.Max(0,gaupos.x);
		gauge_nagasa.localScale = gaupos;
		
		if(nowboss.dead == 1){
			gauge_anim.Play("gauge_end");
		}
		
	}
	
	void scorehyouji(){
		sukore.allnum = chr.godde.score;
		
		// Icon i is shown when i is below zanki. Two lives light the first two icons, and negative
		// lives light none.
		for(int i=0;i<zankihyouji.Length;i++){
			zankihyouji[i].renderer.enabled = false;
			if(i < chr.godde.zanki){
				zankihyouji[i].renderer.enabled = true;
			}
		}
	}
	
	void normalsousa(){
		chr.selfmoving = chr.godde.leverdir*chr.spd;
	}
	
	void debug_momomoji(){
		
		// R reloads the current scene with lives reset to 2.
		if(Input.GetKeyUp(KeyCode.R)){
			chr.godde.zanki = 2;
			Application.LoadLevel(Application.loadedLevel);
			
		}
	}
	
	void atarihantei_shoumetsu(){
		// The countdown never stops; the hit box is hidden while the value is positive.
		ataranai -= Time.deltaTime;
		if(ataranai > 0){
			atarihantei.SetActive(false);
		}
		if(ataranai <= 0){
			atarihantei.SetActive(true);
		}
		
		
	}
}
