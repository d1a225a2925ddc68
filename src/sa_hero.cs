/*
 * Drives the player hero each frame: actionmain reads input and runs a state machine on chr.sct (0
 * normal, 100 slash, 4500 damage, 5000 death), and only then is chr.run called. cursormove turns
 * the mouse into a world aim point and an arm angle. cursor_maru turns a quick mouse circle into a
 * slash request in slash_key. Slash entry slows time through timescale_start and timescaler. A
 * wipe reloads the scene after death or when R is pressed.
 */
using UnityEngine;

// 主人公、プレイヤー操作です
public class sa_hero : MonoBehaviour {

	
	// リンク
	private ud_camera camm;
	public ud_chara chr;
	private sa_gamemaster mast;
	public GameObject fumihantei;
	public Animator anim;
	public ud_animstate animst;
	private float slash_key;
	private float timegrd;
	
	// 照準のレイヤーマスク
	public LayerMask cur_layer;
	public LayerMask cur_layer_shoot;
	
	// 照準-ターゲットチェック
	public Vector3 testt;
	public Transform curobj;
	
	// ターゲットのHUD
	public Transform curobj_hud;
	public Animator curobj_anim;
	private int curstate;
	
	// 角度計算方法
	private float ude_houkou;
	public int levertype; // 0 mouse 1 leverdir
	
	// 腕の角度bl
	private float udrol;
	
	// マル描き>
	private int tempmuki = 1;
	private int maru_nowzone;
	private int maru_nowzone_past;
	private int maru_nowzone_all;
	private float maru_nowzone_grd;
	private float maru_nowzone_nogrd;
	private float lerpcolor_f;
	private float lerpcolor_f_mok;
	public TrailRenderer tra;
	
	// 銃
	private float gunrate_grd;
	private float gunrate_grd2;
	public GameObject attack_dangan1;
	public GameObject attack_dangan2;
	
	// デバッグ用のテキスト
	public TextMesh[] debugstrings;
	public Transform gaugelong;
	public GameObject gaugeext;

	public Animator wiper;
	private float wipegrd;
	public int wipeyes;
	
	// 後で変更しそう
	private bool furimuki_okay = true;
	
	// 仮
	private string anim_stand = "stand";
	private string anim_walk = "walk";
	private string anim_jump = "jump";
	private string anim_fall = "falling";
	private string anim_chakuti = "chakuti";
	private float timebaisuu = 1f;
	private float timebaisuu_real = 1f;
	
	// 銃の配置設定
	public Transform[] gun_houdai = new Transform[3];
	public float gunrate1 = 0.03f;
	public float gunrate2 = 0.2f;
	
	// リンクの取得など
	void Start () {
		// The links are looked up by object name, so objects named camera_control and gamemaster
		// must exist in the scene.
		chr = GetComponent<ud_chara>();
		camm = GameObject.Find("camera_control").GetComponent<ud_camera>();
		mast = GameObject.Find("gamemaster").GetComponent<sa_gamemaster>();
	}
	
	// 処理
	void Update () {
		
		// 通常操作
		actionmain();
		
		// 移動用関数
		chr.run();
		
		if(Input.GetKeyDown(KeyCode.R)){
			// wipeanim runs later in this same frame and starts the wipe from this value.
			wipeyes = 1;
		}
	
		// 明るさアニメ
		wipeanim();
	
		// テキスト内容の変更
		debug_momomoji();
		
		// laser
		Debug.DrawLine(Vector3.zero,new Vector3(1,0,0),Color.red);
	
	}
	
	// 通常操作
	void actionmain(){
		
		// 画面端と画面端と
		chr.katudou_hanni1 = mast.chr.katudou_hanni1;
		// The movement range is copied from the gamemaster's chara every frame, so changes to it
		// take effect at once.
		chr.katudou_hanni2 = mast.chr.katudou_hanni2;
		
		// 照準を動かす
		cursormove();
		// マウスで輪を描くと斬撃
		cursor_maru();
		
		// 通常状態
		if(chr.sct==0){
			
			// 画像仮設定
			anim_stand = "stand";
			anim_walk = "walk";
			anim_jump = "jump";
			anim_fall = "fall";
			anim_chakuti = "chakuti";
			
		}
		
		//--
		
		// 斬撃ボタン解除の時間経過
		if(slash_key>0){
			// slash_key is set to 1 by cursor_maru and counts down here, clamped at 0.
			slash_key -= Time.deltaTime;
		}
		if(slash_key<=0){
			slash_key = 0;
		}
		
		// 自由に向く
		manualmuki();
		
		// ダメージ状態
		if(chr.damaged_now!=""){
			// damaged_now is cleared at the end of actionmain, so each damage report is acted on
			// in one frame only.
			chr.movesct(4500);
		}
		// Life below zero enters the death state, after the damage check so that death wins.
		if(chr.life<0 && chr.sct<5000){chr.movesct(5000);}
		
		// 通常状態
		if(chr.sct==0){
			
			// 通常操作
			normalsousa();
			// normalsousa may start a jump first; then jumpdec cuts upward speed while the jump
			// key reads 0, so releasing early gives a lower jump.
			normalsousa_jumpdec();
			
			// 向きが変えられる
			furimuki_okay = true;
			
			// 画像設定
			if(chr.aerialfloat>0.1f){
				if(chr.grav_now>0){
					anim.Play(anim_jump);
				}
				if(chr.grav_now<=0){
					anim.Play(anim_fall);
				}
			}
			if(chr.aerial<0){
				if(Mathf.Abs(chr.selfmoving.x)>0f){
					// A speed of 0.05 passes both tests; stand is played second, so it is the one
					// that shows.
					anim.Play(anim_walk);
				}
				if(Mathf.Abs(chr.selfmoving.x)<=0.1f){
					anim.Play(anim_stand);
				}
			}
			
			// 着地時の画像設定
			if(chr.pastaerial>0){
				if(chr.pastaerial>0.6f){
				}
				if(chr.pastaerial<0.6f && chr.pastaerial>0.1f){
					anim.Play(anim_stand);
				}
				// ひとまず＞
				chr.pastaerial=0;
			}
			
			// 銃の発射
			if(chr.godde.keyz>0){
				// This countdown fires when it goes below zero and is then reloaded with gunrate1.
				// The default of 0.03 gives about 33 shots a second while keyz is held.
				gunrate_grd-=Time.deltaTime;
				if(gunrate_grd<0){
					GameObject dan1 = (GameObject)Instantiate(attack_dangan1, gun_houdai[1].position + chr.randXY(0.2f,-1f), Quaternion.Euler(0,0,ude_houkou));
					gunrate_grd = gunrate1;
					// curstate 2 means lock-on, so the bullet is given the aim point's position.
					if(curstate==2){
						dan1.GetComponent<ud_bullet>().tochu_blast = true;
						dan1.GetComponent<ud_bullet>().tochu_blast_pos = curobj.position;
					}
				}
			}
			
			// 斬撃
			if(slash_key>0){
				chr.movesct(100);
			}
			
			// 突進
			if(chr.sct==1){
				if(chr.godde.keyx==1){
					chr.movesct(101);
				}
			}
		}
		
		//--

		// 斬撃
		if(chr.sct==100){
			
			// ジャンプ抑制
			normalsousa_jumpdec();
			
			if(chr.checkdandori(0)){
				
				// チャネリング
				slash_key = 0;
				
				// This is the slash setup. Setting slash_key to 0 consumes the request, and the
				// blade animation plays from its first frame. Time then runs at 0.2 for 0.25 real
				// seconds.
				anim.Play("blade",0,0);
				furimuki_okay = true;
				furimuki_okay = false;
				
				GameObject.Find("snd_blade_start").audio.Play();
				timescale_start(0.2f,0.25f);
			}
			
			// 足が着くと曲げられない
			if(chr.grd>0.06f){
				// Once grd passes 0.06, the facing is frozen for the rest of the slash.
				furimuki_okay = false;
			}
			
			// キリ
			if(animst.nowstate=="kiri"){
				// Appending "_" makes this test fail on later frames, so the slash object is
				// spawned once for each entry into kiri. The spawned object is destroyed after 0.5
				// seconds.
				animst.nowstate+="_";
				Destroy(Instantiate(attack_dangan2, gun_houdai[2].position, Quaternion.Euler(0,0,Random.Range(0,360))),0.5f);
			}
			
			// 摩擦
			chr.selfmoving.x = chr.dectoKAZU(chr.selfmoving.x,0,7f,true);
			chr.grav_now = Mathf.Clamp(chr.grav_now,-2,2);
			
			// 重力は働かない
			chr.grav_now = 0f;
			
			// 動く時間を制するか、完了で終わるなら1
			chr.movesct(0,1f);
		}
		
		// ダメージ
		if(chr.sct==4500){
			
			if(chr.checkdandori(0)){
				
				// 画像、減速補正
				camm.shake = 0.4f;
				chr.animplay_saisho(anim,"damage");
				// The knockback is 8 opposite to the facing with an upward speed of 7, and it
				// makes the hero airborne.
				chr.selfmoving.x = 8*-chr.muki;
				chr.grav_now = 7;
				chr.aerial = 1;
				
			}
			
			// 着地したら
			if(chr.aerial<0){
				
				if(chr.grd>0.1f){
					// If the hero lands and more than 0.1 passes in grd, the hero bounces again
					// with 4.
					chr.grav_now = 4;
					chr.aerial = 1;
				}
			}
			
			// 向きは変えない＞
			furimuki_okay = false;
			
			// 摩擦
			chr.selfmoving_xdec(10);
			
			// 動く時間を制するか、完了で終わるなら1
			chr.movesct(0,0.8f);
		}
		
		// 死亡
		if(chr.sct==5000){
			
			if(chr.checkdandori(0)){
				furimuki_okay = false;
				chr.selfmoving.x = 0;
				anim.Play("death");
				GameObject.Find("snd_die").audio.Play();
			}
			
			
			// After death, pressing keyz once grd is past 0.5 restarts, or the restart comes by
			// itself after 3. Moving to 5001 stops this block from firing again.
			if(chr.godde.keyz==1 && chr.grd>0.5f){
				wipeyes = 1;
				chr.movesct(5001);
			}
			if(chr.grd>3){
				wipeyes = 1;
				chr.movesct(5001);
			}
		}
		
		// ダメージだよ
		chr.damaged_now = "";
		
		// 向きを戻す
		if(furimuki_okay){
			// The facing from manualmuki is applied only when the current state allows turning.
			transform.rotation = Quaternion.identity;
			chr.muki = tempmuki;
		}
		
		// 踏みつけ判定
		if(chr.aerial>0 && chr.grav_now<=0){
			// The stomp hitbox is on only while the hero is airborne and not rising.
			fumihantei.SetActive(true);
		}
		if(chr.aerial<=0 || chr.grav_now>0){
			fumihantei.SetActive(false);
		}
		
		// タイムスケール変更
		timescaler();
		
	}// end actionmain
	
	// タイム
	void timescaler(){
		
		// 戻し
		timegrd -= Time.unscaledDeltaTime;
		// timegrd counts unscaled time, so a slowdown lasts real seconds no matter how slow
		// timeScale is.
		if(timegrd<0){
			timebaisuu = 1f;
		}
		
		// めんど
		timebaisuu_real = timebaisuu;
		
		// 実働
		Time.timeScale = timebaisuu_real;
	}
	void timescale_start(float baisuu,float byo){
		timegrd = byo;
		timebaisuu = baisuu;
	}
	
	// 移動向きを完全手動
	void manualmuki(){
		float kkk = 90;
		// DeltaAngle(90, angle) tells left from right. An arm at 30° gives -60, so the hero faces
		// 1; at 150° it gives +60, so the hero faces -1. Exactly 90 keeps the last facing.
		kkk = Mathf.DeltaAngle(kkk,ude_houkou);
		if(levertype==0){
			if(kkk<0){
				tempmuki = 1;
			}
			if(kkk>0){
				tempmuki = -1;
			}
		}
		if(levertype==1){
			if(chr.godde.leverdir.x>0){
				tempmuki = 1;
			}
			if(chr.godde.leverdir.x<0){
				tempmuki = -1;
			}
		}
	}
	
	
	// 照準を動かす
	void cursormove(){
		
		// カーソルの座標の割合
		Vector3 cursorr = new Vector3(Screen.width,Screen.height,0);
		Vector3 cursorp = Input.mousePosition;
		// The mouse is clamped to 10 pixels past each screen edge and turned into a 0 to 1 ratio.
		// That ratio is then scaled to the main camera's pixel size for the ray.
		cursorp.x = Mathf.Clamp(cursorp.x,-10,cursorr.x+10);
		cursorp.y = Mathf.Clamp(cursorp.y,-10,cursorr.y+10);
		Vector3 cursorpre = new Vector3(cursorp.x/cursorr.x,cursorp.y/cursorr.y,0);
		
		// 画面のサイズと照らし合わせる
		float scrmod = 1;
		Vector3 rayscreen = new Vector3(Camera.main.pixelWidth * cursorpre.x / scrmod,Camera.main.pixelHeight * cursorpre.y / scrmod,0);
		Ray ray = Camera.main.ScreenPointToRay(rayscreen);

		// 3Dと2Dのポインタ各角度への移動の仕方
		Vector3 hudsize = new Vector3(8,4.47f,0);
		Vector3 curpos2PRE = new Vector3(cursorpre.x*hudsize.x*2,cursorpre.y*hudsize.y*2,5);
		// The HUD marker covers a 16 by 8.94 area centred on the origin at z 5. A ratio of 0.5
		// maps to (0,0).
		curobj_hud.position = new Vector3(curpos2PRE.x-hudsize.x,curpos2PRE.y-hudsize.y,5);

		// 状態
		curstate = 0;

		
		// 実際の当たり判定
		RaycastHit hit;
		// If the ray misses cur_layer, curobj stays where it was last placed and curstate stays 0.
		if(Physics.Raycast(ray.origin,ray.direction,out hit,10000,cur_layer)){
			
			// ターゲット対象
			Vector3 curpos = hit.point;
			
			// 位置
			curobj.position = curpos;
			
			// HUDの画像設定
			curobj_anim.SetInteger("lockon",0);
			curstate = 1;
		}
		
		// 一応
		testt = rayscreen;
		
		
		// Zの状態でロックオン
		if(chr.godde.keyc>0){
			curobj_anim.SetInteger("lockon",1);
			curstate = 2;
		}
		
		// 通常向き指定
		if(levertype==0){
			udrol = chr.getZdir(gun_houdai[0].position,curobj.position);
		}
		// 左右角度の場合
		if(levertype==1){
			float kkks = chr.godde.leverdir_float;
			// With the lever near rest (squared length under 0.1), the target angle is 0 or 180 by
			// the facing. dirtodir_static gets the current angle, that target and 2.
			if(chr.godde.leverdir.sqrMagnitude<0.1f){
				if(chr.muki==1){
					kkks = 0;
				}
				if(chr.muki==-1){
					kkks = 180;
				}
			}
			udrol = chr.dirtodir_static(ude_houkou,kkks,2f);
		}
		ude_houkou = udrol;
		if(chr.muki==-1){
			// ude_houkou keeps the unmirrored angle. For a hero facing -1, the arm's own angle is
			// mirrored, so 30 becomes 150.
			udrol = -udrol+180;
		}
		
		// 回転させる
		gun_houdai[0].rotation = Quaternion.Euler(0,0,udrol);
		
	}// end cursormove
	
	// 斬撃バー
	void cursor_maru(){
		
		// 数字
		Vector3 noww = curobj.position - gun_houdai[2].position;
		
		// 次024
		noww = new Vector3(Input.GetAxisRaw("Mouse X"),Input.GetAxisRaw("Mouse Y"),0);
		// Each mouse-motion quadrant gets its own code: 1, 10, 100 or 1000. A zero axis keeps the
		// previous zone.
		if(noww.x>0){
			if(noww.y>0){
				maru_nowzone = 1;
			}
			if(noww.y<0){
				maru_nowzone = 10;
			}
		}
		if(noww.x<0){
			if(noww.y>0){
				maru_nowzone = 100;
			}
			if(noww.y<0){
				maru_nowzone = 1000;
			}
		}
		
		
		// 強判定
		if(chr.godde.keyz>0){
			// While keyz is held, the total is cleared every frame, so shooting blocks a circle
			// slash.
			maru_nowzone_all = 0;
		}
		// だめだ
		if(maru_nowzone_past != maru_nowzone){
			
			// 強い
			maru_nowzone_past = maru_nowzone;
			
			// 新規に始まる
			if(maru_nowzone_grd<=0f){
				// The 0.2-second window starts only from an idle state and is not extended by
				// later zone changes.
				maru_nowzone_grd = 0.2f;
				
			}// end 新規に始まる
			
			// 続き
			if(maru_nowzone_grd>0f){
				// Each zone change adds that zone's code to the total. For example, 1+10+1000+100
				// reaches 1111 and requests a slash. After that comes a 3-second cooldown, kept in
				// maru_nowzone_nogrd.
				maru_nowzone_all += maru_nowzone_past;
				if(maru_nowzone_all>=1111 && maru_nowzone_nogrd<0){
					maru_nowzone_all = 0;
					slash_key = 1;
					maru_nowzone_nogrd = 3;
				}
			}
			
		}// end だめだ
		
		// 輪っかの持続
		if(maru_nowzone_grd>=0){
			maru_nowzone_grd -= Time.deltaTime;
		}
		if(maru_nowzone_nogrd>=0){
			maru_nowzone_nogrd -= Time.deltaTime;
		}
		
		// 輪っか、追加、達成判定しない
		if(maru_nowzone_grd<0){
			maru_nowzone_grd = 0;
			// When the window runs out, the circle total is dropped.
			maru_nowzone_all = 0;
		}
		if(maru_nowzone_nogrd<=0){
			// The trail tint moves toward red when no cooldown is running and toward blue during
			// it, at 10 per second.
			lerpcolor_f += Time.deltaTime*10f;
		}
		if(maru_nowzone_nogrd>0){
			lerpcolor_f -= Time.deltaTime*10f;
		}
		lerpcolor_f = Mathf.Clamp01(lerpcolor_f);
		Color cccc = Color.Lerp(Color.blue,Color.red,lerpcolor_f);
		tra.material.SetColor("_TintColor",cccc);
	}
	
	// 通常操作
	void normalsousa(){
		
		// 左右違う
		if(chr.godde.keyright>0){
			chr.selfmoving.x = chr.spd;
		}
		if(chr.godde.keyright<0){
			chr.selfmoving.x = -chr.spd;
		}
		if(chr.godde.keyright==0){
			chr.selfmoving.x = 0;
		}
		
		// ジャンプ
		if(chr.godde.keyx>0 && chr.godde.keyx<10){
			
			// 空中化
			if(chr.aerial<0 || (chr.aerialfloat<0.2f && chr.grav_now<0)){
				chr.grav_now = chr.grav_jump;
				anim.Play(anim_jump);
			}
		}
		
	}
	
	// 通常操作ジャンプ抑制
	void normalsousa_jumpdec(){
		if(chr.godde.keyx==0 && chr.grav_now>0){
			chr.grav_now -= 100*Time.deltaTime;
		}
	}
	
	// テキスト内容の変更
	void debug_momomoji(){
		
		// リセット
		if(Input.GetKeyUp(KeyCode.R)){
			// Releasing R or holding Fire7 reloads the current level at once.
			Application.LoadLevel(Application.loadedLevel);
		}
		if(Input.GetButton("Fire7")){
			Application.LoadLevel(Application.loadedLevel);
		}
		
		// 文字列
		string kkkm = maru_nowzone_all.ToString();
		// The first debug text shows the running circle total.
		debugstrings[0].text = kkkm;
	}
	
	// 暗転
	void wipeanim(){
		
		// 1の状態
		if(wipeyes==1){
			// State 1 becomes 2 and plays the wipe once. Half a second after that, the level
			// reloads.
			wipeyes = 2;
			wiper.Play("wipe");
		}
		
		// 2の状態
		if(wipeyes==2){
			wipegrd += Time.deltaTime;
		}
		
		// じれったい
		if(wipegrd>0.5f){
			Application.LoadLevel(Application.loadedLevel);
		}
		
	}
	
	
}
