/*
 * Drives enemy behaviour in a Unity game: one component, set up by its enemytype string, runs the
 * matching enemy routine each frame before handing control to the shared ud_chara object in chr.
 * Update calls uniquerun, which ticks the fire timer, copies the play area from the game master,
 * forces dying enemies into state 5000, and then picks a routine by string. Each routine is a
 * state machine keyed on chr.sct; it changes state through chr.movesct and uses chr.checkdandori
 * for steps within a state. Helpers spawn bullets, allies and effects at the pos_tr anchors,
 * switch hitboxes off, and give out score when the object is removed.
 */
using UnityEngine;

public class sa_teki : MonoBehaviour {
	//「取り扱い説明書」

	//インスペクタで見える変数の宣言をしてくだされ^^

	public string enemytype = "test";

	//chr.pos_trより下はインスペクタで頭文字^付きで見える
	public Transform[] pos_tr = new Transform[1];

	//chr.pref_eff_deathより下はインスペクタで頭文字*付きで見える
	public GameObject[] pref_eff_death = new GameObject[1];
	
	public int score = 100;//!ld!
	public int subscore = 10000;//!ld!
	
	//発射する弾
	public GameObject[] pref_bullet = new GameObject[1];//!kd!
	/// <summary>
	/// Every non-null entry here and in hanteis_damage is deactivated when a soldier starts its
	/// death sequence; null slots are skipped.
	/// </summary>
	public GameObject[] hanteis_attack = new GameObject[1];//!kd!	//攻撃判定
	public GameObject[] hanteis_damage = new GameObject[1];//!kd!	//やられ判定
	public float gunrate = 0.5f;//発射レート


	//スクリプトで見えない変数の宣言をしてくだされ　注意：staticを付けないこと。！特に、public!
	
	public ud_chara chr;
	private ud_camera camm;
	private sa_gamemaster mast;

	private Transform yokoscroller;
	private Transform tatescroller;

	public Animator anim;
	public ud_animstate animst;
	public Animator anim_route;
	
	public int enemy_move_pattern;

	public ud_chara parent;	//親玉(下ネタではない)

	public GameObject[] sounds;
	private float scorebai = 0;//持ちスコア倍率
	
	public TextMesh[] debugstrings;//!ld!

	//ユニーク変数
	Vector3 nowpos;
	Vector3 nowrol;
	Vector3 nowscl;
	/// <summary>
	/// Countdown for the shared fire tick: gunok is true for exactly one frame each time gungrd
	/// drops below zero, then gungrd reloads from gunrate.
	/// </summary>
	float gungrd;
	bool gunok;

	/// <summary>
	/// Countdown between facing checks in furimuki, reloaded to 0.6 seconds.
	/// </summary>
	float furimuki_ggrd;

	int deathtype;
	/// <summary>
	/// Counts landings during a death bounce; the soldier and grenade routines each use it to
	/// choose the next hop or removal.
	/// </summary>
	int death_hanekaisuu = 0;

	float kougeki_testgrd;
	/// <summary>
	/// Random 0–9 roll, refreshed every kougeki_textgrd_freq seconds; values below 2 (a 20% chance)
	/// allow the grenade attack.
	/// </summary>
	int kougeki_testsct;


	float stand_random = 1.0f;
	public float kougeki_textgrd_freq = 0.5f;

	/// <summary>
	/// Time threshold against chr.grd after which a walking soldier picks a new movement state.
	/// </summary>
	float nextrandsct;

	int beforerand;

	/// <summary>
	/// Horizontal distance to the nearest hero, taken as an absolute value.
	/// </summary>
	float kyorix;

	public GameObject readygo;

	public GameObject resulter;
	public GameObject atarihantei;
	public float ataranai;


	/// <summary>
	/// GameObject.Find needs objects named camera_control and gamemaster in the scene; if either is
	/// missing, the GetComponent call throws.
	/// </summary>
	void Start () {
		chr = GetComponent<ud_chara>();//名前入れてクンネ
		camm = GameObject.Find("camera_control").GetComponent<ud_camera>();
		mast = GameObject.Find("gamemaster").GetComponent<sa_gamemaster>();

	}
	
	/// <summary>
	/// uniquerun goes first, so the states, speeds and gravity it sets this frame are already in
	/// place when chr.run is called.
	/// </summary>
	void Update () {
		uniquerun ();
		chr.run();
	}

	void hanteignore_attack(){
		for (int i=0;i<hanteis_attack.Length;i++){
			if (hanteis_attack[i]!=null){
				hanteis_attack[i].SetActive (false);
			}
		}
	}
	void hanteignore_damage(){
		for (int i=0;i<hanteis_damage.Length;i++){
			if (hanteis_damage[i]!=null){
				hanteis_damage[i].SetActive (false);
			}
		}
	}

	/// <summary>
	/// houkou picks the spawn rotation: 0 uses the angle chr last took a hit from, 1 uses the
	/// anchor's own rotation, and any other value keeps Vector3.right as Euler angles.
	/// </summary>
	void passexp(int posnum=0,int effectnum=0,int houkou=0){
		Vector3 pos = Vector3.right;
		if (houkou==0){
			pos = chr.attackedrol;
		}
		if (houkou==1){
			pos = pos_tr[posnum].rotation.eulerAngles;
		}

		Instantiate (pref_eff_death[effectnum],pos_tr[posnum].position,Quaternion.Euler (pos));
		
	}

	void passeffect(int posnum,GameObject prefabs){
	}

	/// <summary>
	/// The spawn z is set to 0 so bullets stay on the play plane. spdbai scales ud_bullet.spd, for
	/// example 1.5 turns a speed of 4 into 6. A spawned ud_chara inherits this enemy's facing.
	/// </summary>
	void passbullet(int bulnum,int posnum,float spdbai=1){
		Vector3 vec = pos_tr[posnum].position;
		vec.z = 0;
		Quaternion rol = pos_tr[posnum].rotation;
		GameObject obj = (GameObject)Instantiate (pref_bullet[bulnum],vec,rol);
		ud_bullet bl = obj.GetComponent<ud_bullet>();
		ud_chara ch = obj.GetComponent<ud_chara>();
		if (bl!=null){
			bl.spd *= spdbai;
		}
		if (ch!=null){
			ch.muki = chr.muki;
		}
	}

	//!上だけコピペ

	void passchr(int bulnum,int posnum,int tmpmuki=1){
		//仲間を召喚する関数
		Vector3 vec = pos_tr[posnum].position;
		vec.z = 0;
		Quaternion rol = pos_tr[posnum].rotation;
		GameObject obj = (GameObject)Instantiate (pref_bullet[bulnum],vec,rol);
		ud_chara ch = obj.GetComponent<ud_chara>();

		if (ch!=null){
			ch.muki = tmpmuki;
		}
	}

	void passbullet_jikinerai(int bulnum,int posnum){
		passbullet (bulnum,posnum,1.0f);
	}


	//!以下ユニーク
	void uniquerun(){
		gungrd -= Time.deltaTime;
		nowpos = transform.position;
		nowrol = transform.rotation.eulerAngles;
		nowscl = transform.localScale;

		chr.katudou_hanni1 = mast.chr.katudou_hanni1;
		chr.katudou_hanni2 = mast.chr.katudou_hanni2;

		// Example with gunrate 0.5: gunok turns on about twice per second, and only on the frame
		// the countdown wraps.
		gunok = false;
		if (gungrd<0){
			gunok = true;
			gungrd = gunrate;
		}

		// The sct<5000 test means the switch to the death state is requested once, and death
		// states numbered 5000 or higher are never reset.
		if (chr.life<0 && chr.sct<5000){
			chr.movesct(5000,0.0f);
		}

		if (enemytype=="flafla"){
			flafla ();
		}

		if (enemytype=="hei"){
			teki_soldier_1();
		}

		if (enemytype=="gre"){
			teki_soldier_grenade();
		}


		if (enemytype=="machi_elv"){
			teki_machi_elv();
		}

		if (enemytype=="boss01_kanibig"){
			teki_boss01_kanibig();
		}

		if (enemytype=="boss01_awa"){
			teki_boss01_awa();
		}

		if (enemytype=="heli"){
			heli();
		}
	}

	/// <summary>
	/// Score is always awarded first. bre 0 destroys the object, bre 1 only deactivates it, and any
	/// other value removes nothing.
	/// </summary>
	public void dest(int bre=0){
		score_ageru(score);
		
		if (bre==0){
			Destroy (this.gameObject);
		}
		if (bre==1){
			this.gameObject.SetActive (false);
		}
	}
	
	void score_ageru(int ten){
		int i = ten;

		// With a positive multiplier the reward is five times the base, so 100 becomes 500.
		if (scorebai>0){
			GameObject.Find ("snd_bonus").audio.Play();
			i *= 5;
		}
		chr.godde.getscore (i);
	}

	/// <summary>
	/// The object turns toward the nearest hero at most once every 0.6 seconds, rather than
	/// flipping every frame.
	/// </summary>
	void furimuki(){
		furimuki_ggrd -= Time.deltaTime;
		if (furimuki_ggrd<0){
			//向きを変えておく
			furimuki_ggrd = 0.6f;
			chr.muki = chr.nearesthero_docchi;
		}
	}


	//!敵共通

	void teki_death_soldier(){
		if (chr.sct==5000){
				
			if (chr.checkdandori(0,0.0f)){
				GameObject.Find("numbers_score").GetComponent<numberss>().allnum ++;
				hanteignore_attack();
				hanteignore_damage();
				Vector3 tmppos = transform.position;
				// Random.Range with int bounds excludes the upper bound, so deathtype is 0 or 1
				// with even odds.
				deathtype = Random.Range(0,2);
			}

			if (deathtype == 0){
				//はねない方
				Vector3 tmppos = transform.position;
				dest(0);
			}

			if (deathtype == 1){
				//はねる方
				if (chr.checkdandori(1,0.0f)){
					chr.grav_now = 8;
					chr.aerial = 3;
					// The launch is away from the facing direction at 8 × 0.5–1.2, giving 4 to 9.6
					// units of horizontal speed.
					chr.selfmoving.x = -chr.muki*8 * Random.Range(0.5f,1.2f);
					chr.grav_add *= 0.6f;
					anim.Play ("dead1");
				}
				// Within 8.5 units of the camera's x the body is turned back only while it is
				// moving outward, which keeps it on screen.
				if (nowpos.x<camm.transform.position.x - 8.5f && chr.selfmoving.x<0){
					chr.selfmoving.x = -chr.selfmoving.x;
				}
				if (nowpos.x>camm.transform.position.x + 8.5f && chr.selfmoving.x>0){
					chr.selfmoving.x = -chr.selfmoving.x;
				}
				// A landing counts only after at least 0.5 seconds in the state. The first landing
				// gives one smaller hop at 0.45 of the speed (for example 8 becomes 3.6), and the
				// second landing removes the enemy.
				if (chr.grd>0.5f && chr.aerial<-1){
					if (death_hanekaisuu==1){
						Vector3 tmppos = transform.position;
						dest(0);
					}
					if (death_hanekaisuu==0){
						//死ぬ演出でのバウンド中
						chr.grav_now = 5;
						chr.selfmoving.x = chr.selfmoving.x * 0.45f;
						chr.aerial = 3;
						death_hanekaisuu++;
					}
				}
			}
		}
	}


	void teki_death_boss_bakuhatsu(){
		// Raising the fire tick to 0.075 s gives about 13 ticks per second. Each tick has a 70%
		// chance to spawn one of effects 0–2 at a random spot within ±3 of pos_tr[0], and a 20%
		// chance to shake the camera.
		gunrate = 0.075f;

		if (gunok && Random.Range(0,100)<70){
			Vector3 emipos = pos_tr[0].position;
			Vector3 sanpen = new Vector3(3.0f,3.0f,0.0f);
			// pos_tr[1] is moved here, so later passexp(1, …) calls also spawn at the last random
			// spot.
			pos_tr[1].position = emipos + new Vector3(Random.Range(-sanpen.x,sanpen.x),Random.Range(-sanpen.y,sanpen.y),0);
			pos_tr[1].rotation = Quaternion.Euler (0,0,Random.Range(0,360));
			passexp(1,Random.Range(0,3),1);
		}
		
		if (gunok && Random.Range(0,100)<20){
			camm.shake = 0.4f;
		}
	}

	void teki_death_shoumetsu(){
		if (chr.sct==5000){
			passexp(0,0,0);
			dest(0);
		}
	}

	/// <summary>
	/// Only the grounded (aerial &lt; -1) and airborne (aerial &gt; 0) ranges are handled; other
	/// aerial values leave the current animation running.
	/// </summary>
	void standard_anim_pub(){
		if (chr.aerial<-1){
			if (Mathf.Abs(chr.selfmoving.x)>=0.1f){
				anim.Play ("walk");
			}
			if (Mathf.Abs(chr.selfmoving.x)<=0.1f){
				anim.Play ("stand");
			}
		} 
		if (chr.aerial>0){
			if (chr.grav_now<0){
				anim.Play ("fall");
			} 
			if (chr.grav_now>0){
				anim.Play ("jump");
			}
		}
	}



	void flafla(){
		//!ナゾの飛行物体
		Vector3 tmp;
		tmp = transform.rotation.eulerAngles;
		// Turns the z angle toward the nearest hero's direction, with 0.4 passed as the turn
		// factor, and then flies forward along its own local x axis.
		tmp.z = chr.dirtodir_static(tmp.z,chr.nearesthero_dir.z,0.4f);
		transform.rotation = Quaternion.Euler (tmp);



		transform.Translate (chr.spd * Time.deltaTime,0,0);
	}


	void teki_soldier_1(){

		kougeki_testgrd -= Time.deltaTime;
		if (kougeki_testgrd <0){
			kougeki_testgrd = kougeki_textgrd_freq;
			kougeki_testsct = Random.Range (0,10);
		}

		kyorix = Mathf.Abs (chr.nearesthero_possa.x); 

		if (chr.sct==-2){
			//落ちる動き
			if (chr.checkdandori (0,0.0f)){

				// A roll below 5 of 0–9 forces a left facing; otherwise the current facing is
				// kept.
				int tmp = Random.Range (0,10);
				if (tmp<5){
					chr.muki = -1;
				}
				chr.selfmoving.x = chr.muki*4;
				chr.grav_now = chr.grav_jump * Random.Range(0.2f,1.3f);
				chr.aerial = 3;
			}

			if (chr.aerial<-1){
				chr.movesct (Random.Range(0,2),0.5f);		
			}
		}
		if (chr.sct==-1){
			chr.movesct (Random.Range(0,2),0.0f);
		}

		if (chr.sct==0){//!なんもせずまっすぐ歩く
			chr.selfmoving.x = chr.spd*chr.muki;
			
		}

		if (chr.sct==1){//!ゆっくり歩く
			chr.selfmoving.x = chr.spd*chr.muki*0.5f;
		}

		if (chr.sct==2){//向きを変えてゆっくり歩く
			if (chr.checkdandori (0,0.0f)){
				nextrandsct *= 0.6f;
			}
			chr.selfmoving.x = chr.spd*-chr.muki*0.5f;
		}

		if (chr.sct==3){//ちょっと止まる
			if (chr.checkdandori (0,0.0f)){
				nextrandsct *= 0.3f;
			}
			chr.selfmoving.x = 0;
		}

		if (chr.sct==4){//ジャンプ
			chr.grav_now = chr.grav_jump;
			chr.movesct (0,0);
		}
		
		// States 0–9 are the wandering states. When chr.grd passes nextrandsct (0.5–2.0 s) on the
		// ground, the soldier switches to a random state from 0 to 4.
		if (chr.sct<10 && chr.sct>=0){
			if (chr.checkdandori (0,0.0f)){
				nextrandsct = Random.Range (0.5f,2.0f);
			}
			furimuki();


			//向きを変える処理
			if (chr.grd>nextrandsct && chr.aerial<-1){
				chr.movesct (Random.Range(0,5),0.0f);
			}

			//距離が5～10位になったら、すくないちゅうしゅまほうをする。
			if (kyorix > 5 && kyorix < 10 && kougeki_testsct<2){
				chr.movesct (200,0.0f);
			}
		}

		if (chr.sct==20){
			if (chr.checkdandori (0,0.0f)){
				anim.Play("chakuti");
				chr.selfmoving.x = 0;
			}
			chr.movesct(-1,0.2f);
		}

		if (chr.sct<20){
			standard_anim_pub ();
			// aerial == -1 is taken as the touchdown moment and goes to the landing state 20; that
			// state returns to -1, which then chooses state 0 or 1.
			if (chr.aerial==-1){
				chr.movesct (20,0.0f);
			}
		}

		if (chr.sct==200){
			if (chr.checkdandori (0,0.0f)){
				anim.Play ("gre_wait");
			}
			chr.selfmoving.x = chr.dectoKAZU(chr.selfmoving.x,0,3.0f,true);
			chr.movesct (201,0.5f);
		}

		if (chr.sct==201){
			if (chr.checkdandori (0,0.0f)){
				anim.Play ("gre_throw");
			}
			// Appending "_" stops the state matching again, so one "nage" event spawns only one
			// grenade from pos_tr[1].
			if (animst.nowstate == "nage"){
				passchr (0,1,chr.muki);
				animst.nowstate += "_";
			}
			chr.selfmoving.x = 0;
			chr.movesct (-1,1.0f);
		}


		if (chr.sct==5000){
			teki_death_soldier();
		}

	}//!end soldier_1

	void teki_boss01_kanibig(){
		if (chr.sct==0){
			chr.selfmoving.x = chr.muki * chr.spd;
			chr.movesct(1,4);
		}

		if (chr.sct==1){
			if (chr.checkdandori(0,0.0f)){
				Instantiate(readygo,Vector3.zero,Quaternion.identity);
			}
			chr.selfmoving.x = 0;

			//ちゃくち
			if (chr.grd>3){
				// pos_tr needs at least 11 entries for this boss; slot 10 is an object switched on
				// when the fight starts.
				pos_tr[10].gameObject.SetActive (true);
				chr.movesct(10,0);
			}
		}
		
		if (chr.sct==10){
			// rand is 0–99: 0–25 gives 20, 26–50 gives 100, 51–75 gives 150 and 76–99 gives 200.
			// State 11 below uses the same idea but never picks 150.
			int rand = Random.Range(0,100);
			int tmp = 20;
			if (rand>25){
				tmp = 100;
			}
			if (rand>50){
				tmp = 150;
			}
			if (rand>75){
				tmp = 200;
			}
			chr.movesct(tmp,0);
		}

		if (chr.sct==11){
			int rand = Random.Range(0,100);
			int tmp = 20;
			if (rand>50){
				tmp = 100;
			}
			if (rand>75){
				tmp = 200;
			}
			chr.movesct(tmp,0);
		}

		//にじゅっさま

		if (chr.sct==20){
			chr.selfmoving.x = chr.muki * chr.spd;
			chr.movesct(10,2);
		}

		//向きを戻して沸かす演出
		if (chr.sct<=100){
			furimuki();
			standard_anim_pub();
		}

		//攻撃パターン１
		if (chr.sct==100){
			if (chr.checkdandori (0,0.0f)){
				chr.animplay_saisho(anim,"bubble",0);
			}

			chr.selfmoving.x = 0;

			if (gunok){
				// Fires from anchor 2 on every fire tick, about twice per second at the default
				// gunrate, for as long as the state lasts.
				passbullet (0,2,1);
			}
			
			chr.movesct (10,3);
		}

		if (chr.sct==150){
			if (chr.checkdandori (0,0.0f)){
				chr.animplay_saisho(anim,"bubble",0);
			}
			furimuki();
			chr.selfmoving.x = 0;
			chr.movesct (151,2);
		}

		// States 150 to 152 form the jump attack: wind up, leap forward at 7 × facing, then shake
		// the camera on landing and go on to selection state 11.
		if (chr.sct==151){
			if (chr.checkdandori (0,0.0f)){
				chr.selfmoving.x = chr.muki * 7;
				chr.grav_now = chr.grav_jump;
				chr.animplay_saisho(anim,"bubble",0);
			}
			if (chr.aerial<0){
				chr.movesct (152,0.1f);
			}
		}

		if (chr.sct==152){
			if (chr.checkdandori (0,0.0f)){
				camm.shake = 0.6f;
				chr.animplay_saisho(anim,"bubble",0);
			}
			chr.selfmoving.x = 0;
			chr.movesct (11,2);
		}
		
		if (chr.sct==200){
			if (chr.checkdandori (0,0.0f)){
				camm.shake = 0.2f;
				chr.animplay_saisho(anim,"ikaku",0);
			}

			chr.selfmoving.x = 0;
			
			chr.movesct (10,3);
		}

		if (chr.sct==5000){
			if (chr.checkdandori (0,0.0f)){
				chr.animplay_saisho(anim,"death",0);
			}
			chr.selfmoving.x = 0;
			teki_death_boss_bakuhatsu();

			// While the explosions run, the final effects 3 and 4 appear at the 3.0 s step, and
			// the result object and removal follow at 3.5 s.
			if (chr.checkdandori(5,3.0f)){
				passexp(1,3,0);
				passexp(1,4,0);
			}
			if (chr.checkdandori(6,3.5f)){
				Instantiate (resulter,Vector3.zero,Quaternion.identity);
				dest(0);
			}
		}
	}

	void teki_boss01_awa(){
		if (chr.sct==0){
			if (chr.checkdandori (0,0)){
				chr.grav_now = Random.Range(-0.5f,-3.0f);
				chr.grav_add = Random.Range(1.5f,4.0f);
				chr.spd = Random.Range(1,3);
			}
			// Gravity grows by grav_add each second but is capped at 5, so the bubble speeds up
			// only to that limit.
			chr.grav_now = Mathf.Min (5.0f,chr.grav_now + chr.grav_add * Time.deltaTime);
		}

		chr.selfmoving.x = chr.spd * chr.muki;

		// Checked every frame, so a bubble that reaches state 5000 bursts and is removed right
		// away.
		teki_death_shoumetsu();
	}

	void teki_soldier_grenade(){
		if (chr.checkdandori (0,0.0f)){
			chr.selfmoving.x *= (chr.muki * Random.Range(0.8f,1.3f));
		}
		if (chr.grd>0.5f && chr.aerial<-1){
			// The checks run from 3 down to 0, so each landing moves the counter only one step.
			// The speed is multiplied by 0.45 on each of three hops (5, 3, then 2 up), for example
			// 4 → 1.8 → 0.81 → 0.36, and the fourth landing removes the object.
			if (death_hanekaisuu==3){
				Vector3 tmppos = transform.position;
				dest(0);
			}
			if (death_hanekaisuu==2){
				chr.grav_now = 2;
				chr.aerial = 3;
				chr.selfmoving.x = chr.selfmoving.x * 0.45f;
				death_hanekaisuu ++;
			}
			if (death_hanekaisuu==1){
				chr.grav_now = 3;
				chr.aerial = 3;
				chr.selfmoving.x = chr.selfmoving.x * 0.45f;
				death_hanekaisuu ++;
			}
			if (death_hanekaisuu==0){
				//死ぬ演出でのバウンド中
				chr.grav_now = 5;
				chr.aerial = 3;
				chr.selfmoving.x = chr.selfmoving.x * 0.45f;
				death_hanekaisuu ++;
			}
		}
	
	}

	void heli(){
		// 720 degrees per second spins both rotor anchors twice per second around their local y
		// axis.
		pos_tr[2].Rotate (0,720f*Time.deltaTime,0);
		pos_tr[3].Rotate (0,720f*Time.deltaTime,0);
	}


	/// <summary>
	/// Loops forever: wait 2 s, open, and after 1.496 s spawn pref_bullet[0] at anchors 0–4 (so
	/// pos_tr needs at least five entries), then close after 1 s and start again 2 s later.
	/// </summary>
	void teki_machi_elv(){
		if (chr.sct==0){
			chr.movesct (1,2);
		}
		if (chr.sct==1){
			if (chr.checkdandori (0,0)){
				anim.Play ("open");
			}
			chr.movesct (2,1.496f);
		}

		if (chr.sct==2){
			if (chr.checkdandori (0,0)){
				for (int ttt=0;ttt<5;ttt++){
					Vector3 vec = pos_tr[ttt].position;
					Quaternion rol = Quaternion.identity;
					Instantiate (pref_bullet[0],vec,rol);
				}
			}
			chr.movesct (3,1);
		}
		if (chr.sct==3){
			if (chr.checkdandori (0,0)){
				anim.Play ("close");
			}
			chr.movesct (0,2);
		}
	}

	void atarihantei_shoumetsu(){
		// The timer keeps counting down even when no hitbox is assigned. While it is positive the
		// hitbox is hidden, and it is shown again once the timer reaches zero.
		ataranai -= Time.deltaTime;
		if (atarihantei==null){
			return;
		}
		if (ataranai > 0){
			atarihantei.SetActive (false);
		}
		if (ataranai <= 0){
			atarihantei.SetActive (true);
		}
	}
}
