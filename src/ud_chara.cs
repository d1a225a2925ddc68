/*
 * Shared character logic: run, called from Update when auto_run is set or by other code, counts
 * down timers, adds gravity into grav_now, moves the object, then reads the controller's collision
 * flags into ground and wall counters. Movement is selfmoving plus grav_now plus kasanari_pushvec,
 * sent through the CharacterController when present or translated otherwise. sct, grd and dand
 * form a timed step sequence: movesct changes the step and checkdandori fires each flag once per
 * step. The rest are helpers for angles, easing, random offsets and spawning, using an object
 * named "god" and objects tagged "hero".
 */
using UnityEngine;

//キャラのスクリプトの元
public class ud_chara : MonoBehaviour
{

//変数用意

	//キャラコン
	public CharacterController chrcon;
	
	//グローバルスクリプト
	public ud_god godde;
	public float life = 100;//残りLife
	public float firstlife = 100;//最初のLife
	private bool immortal;//絶対死なない
	public bool fall_and_land;
	public bool grav_ity_on; //重力稼働のオンオフ
	public float spd;//移動速度倍率
   
	public int dead; //死ぬ
	
	public float grav_add = 40;
	public float grav_jump = 20;
	public float grav_now;
	
	
	//速度。スクリプトから変えて移動させることも
	private Vector3 vec = Vector3.zero; 
	public Vector3 selfmoving = Vector3.zero; 
	
	public Transform nakami;
	public Transform nakami_rol;
	
	public int muki = 1;
	
	public float muteki; //無敵時間
	
	public float guard;
	
	
	//空中にいる時間
	public float pastaerial;
	/// <summary>
	/// Positive while airborne and negative while grounded, counting frames in that state;
	/// findstand restarts it from zero on each change.
	/// </summary>
	public int aerial;
	
	//壁無限ジャンプ可能タイム
	public int side_atari;
	/// <summary>
	/// Seconds counterpart of aerial: grows while airborne, goes negative while grounded.
	/// </summary>
	public float aerialfloat;
	
	/// <summary>
	/// trueにすると落とさない
	/// </summary>
	public bool donotzerograv;
	


	/// <summary>
	/// 行動範囲
	/// </summary>
	public Vector3 katudou_hanni1 = new Vector3(-10000,-10000,-10000);
	public Vector3 katudou_hanni2 = new Vector3(10000,10000,10000);

	public int sct; //section 今の行動パターン
	public float grd;//grid 何秒たったか
	
	public bool auto_run;

	/// <summary>
	/// One once-only flag per index for checkdandori; movesct clears them all.
	/// </summary>
	public bool[] dand = new bool[10];


	//最後にどっち向きからダメージを受けたか
	public Vector3 attackeddir = Vector3.zero;
	public Vector3 attackedrol = Vector3.zero;
	
	public Vector3 attackedpow = Vector3.zero;

	public float damaged_tenmetsu;

	public float damaged_paka;
	public string damaged_now;
	public int damaged_now_int;

	
	//とおくにいる主人公を探す処理
	public bool searchhero;
	public GameObject[] heroes = new GameObject[2];
	public int hero_nownearest = -1;
	public Vector3 nearesthero_dir;
	public Vector3 nearesthero_pos;
	public float nearesthero_kyori_sq = 99999;
	public Vector3 nearesthero_possa;
	public int nearesthero_docchi = 1;

	//混雑
	public bool kasanari_pushed;
	public int kasanari_strengs = 1;
	public float kasanari_length = 0.5f;//自分の大きさ	
	public Vector3 kasanari_pushvec = Vector3.zero;	

	void Awake()
	{
		chrcon = GetComponent("CharacterController") as CharacterController;
		
		nakami = transform.FindChild("nakami");
		nakami_rol = transform.FindChild("nakami_rol");
	
		checkgod();
		
		// The hero list is taken once here, so heroes created later are not searched.
		heroes = GameObject.FindGameObjectsWithTag("hero");
		

		// Whatever life was set to before Awake becomes the starting value.
		firstlife = life;
		
	}




// 最後にキャラを動かす処理

	void finaltrans()
	{
		//自分で移動する大体の場合
		vec = selfmoving;
		
		
		//重力
		Vector3 moveDirection = vec;
		
		moveDirection.y  += grav_now;

		
		// The range only stops x motion heading further out, so a character outside can still move
		// back; y and z are not limited.
		if (transform.position.x < katudou_hanni1.x && moveDirection.x < 0)
		{
			moveDirection.x = 0;	
			}
		if (transform.position.x > katudou_hanni2.x && moveDirection.x > 0)
		{
			moveDirection.x = 0;	
			}
		
			
		
		// While grounded, an extra 10 units per second downward keeps the controller pressed onto
		// the floor.
		if (fall_and_land && aerial <= 0)
		{
			moveDirection.y -= 10;
		}

		moveDirection += kasanari_pushvec ;
		
		
		//キャラコンで動かす
		if (chrcon != null && chrcon.enabled)
		{
			chrcon.Move(moveDirection * Time.deltaTime);
		}
		
		
		if(chrcon == null)
		{
			transform.Translate(moveDirection * Time.deltaTime);
		}
		
		

		//中身の向き
		if(nakami != null)
		{
			// Only 1 and -1 change the facing; any other value leaves the last scale and rotation.
			if(muki == 1)
			{
				nakami.transform.localScale = new Vector3(1,1,1);
			}
			
			if(muki == -1)
			{
				nakami.transform.localScale = new Vector3(-1,1,1);
			}
		}
		
		
		//中身の向き回転
		if(nakami_rol != null)
		{
			if(muki == 1)
			{
				nakami_rol.transform.rotation = Quaternion.Euler(0, 0, 0);
			}
			
			if(muki == -1)
			{
				nakami_rol.transform.rotation = Quaternion.Euler(0, 180, 0);
			}
		}
		
		
		
		
		
	}




//地面にいるかいないか 
	void findstand()
	{
		
		if(chrcon == null)
		{
			return;
		}
		
		//地面
		if((chrcon.collisionFlags & CollisionFlags.CollidedBelow) == 0)
		{
			//下に壁がない
			if (aerial < 0)
			{
				aerial = 0;
			}
			
			if (aerialfloat < 0)
			{
				aerialfloat = 0;
			}
			
			aerialfloat+= Time.deltaTime;
			aerial++;
		}
		
		//地面
		if((chrcon.collisionFlags & CollisionFlags.CollidedBelow) > 0)
		{
			if (aerial > 0)
			{
				// On the first grounded frame the air time just ended is kept in pastaerial.
				pastaerial = aerialfloat;
				aerial = 0;
			}

			if (aerialfloat > 0)
			{
				aerialfloat = 0;
			}
			
			aerialfloat-= Time.deltaTime;
			aerial--;
			
			// Landing cancels downward speed unless donotzerograv is set; upward grav_now is kept.
			if (grav_now < 0)
			{
				if(donotzerograv == false)
				{
					grav_now = 0;
				}
			}
		}		
	
		
		
	}


//壁に当たっているか
	void findwall()
	{
		if(chrcon == null)
		{
			return;
		}
		//外周
		if((chrcon.collisionFlags & CollisionFlags.Sides) > 0)
		{
			side_atari++;
		}
		
		if((chrcon.collisionFlags & CollisionFlags.Sides) <= 0)
		{
			
			if (side_atari > 0)
			{
				side_atari = 0;
			}
			side_atari--;
		
			//カウンタ数
		}

		side_atari = Mathf.Clamp(side_atari, -60, 60);
		
		
		
	}


	public void movesct(int sect, float grad = 0)
	{
		
		// The step changes only once grd reaches grad, so calling movesct(2, 1.5f) every frame
		// switches to step 2 after 1.5 seconds in the current step.
		if (grd >= grad)
		{
			sct = sect;
			grd = 0;
			
		
			for (int i = 0; i < dand.Length; i++)
			{
				dand[i] = false;
			}
		}
	}

	
	/// <summary>
	/// True exactly once per index per step, on the first call after grd reaches gradee;
	/// checkdandori(0, 0.5f) each frame is true on one frame only.
	/// </summary>
	public bool checkdandori(int dandorinum = 0, float gradee = 0)
	{
		bool HI = false;
		if (dand[dandorinum] == false && grd >= gradee)
			{
				HI = true;
				dand[dandorinum] = true;
			}
		
		
		return HI;
	}
	
	
	private void sectioncheck()
	{
		grd += Time.deltaTime;
	}

	void Update()
	{
		if (auto_run)
		{
			run();
		}
	}
	
	void character_living ()
	{
		
	}
	
	void character_effects ()
	{
		
	}


//run前にすること
	public void run ()
	{
		
		checkgod();
		getneareasthero();//主人公
		
	//タイム減らし
		muteki -= Time.deltaTime;
		muteki = Mathf.Max( muteki, 0);
		
		guard -= Time.deltaTime;
		guard = Mathf.Max( guard, 0);
		
		
		
		damaged_tenmetsu -= Time.deltaTime;
		damaged_tenmetsu = Mathf.Max(damaged_tenmetsu, 0);

		if (fall_and_land)
		{
			if (grav_ity_on)
			{
				grav_now -= grav_add * Time.deltaTime;
			}
		
			// finaltrans runs before findwall and findstand because collisionFlags describe the
			// Move call just made.
			finaltrans();
			findwall();
			findstand();
			
		}
		if (fall_and_land == false)
		{
			if (grav_ity_on)
			{
				grav_now -= grav_add * Time.deltaTime;
			}
			
			// No ground or wall check on this path, so aerial, side_atari and the landing reset of
			// grav_now stay unchanged.
			finaltrans();
			
		}
		
		

		// dead counts frames once life is below zero, stopping at 600; life of exactly zero does
		// not count.
		if (life < 0)
		{
			if (dead < 600)
			{
				dead++;
			}
			
		}

		
		
		
		sectioncheck();
		// A hit reported since the last run has been read by now; clear it for the next one.
		restoredamaged();
			
	}


//アニメ再生用

	public void animplay_saisho (Animator anmm , string eanime, float jikan = 0)
	{
		if (anmm != null)
		{
			anmm.Play(eanime, 0, jikan);
		}
	}
	


	public void restoredamaged()
	{
		damaged_now = string.Empty;
		damaged_now_int = 0;
		attackeddir = Vector3.zero;
	}
	
		

	
	
	// 近い主人公
	//指定した座標を引数に入れないとダメ
	public Vector3 nearesthero_dir_frompos (Vector3 me)
	{
		
		Vector3 HI = Vector3.zero;
		HI.z = getZdir (me, nearesthero_pos);
		
		return HI;
		
	}
	

//近い主人公
	void getneareasthero ()
	{
		if(searchhero==false)
		{
			return;
		}
		if (heroes.Length > 0)
		{	
			float nearest = 999999;
			// hero_nownearest starts at 0, so if every entry is null the check below finds index 0
			// null and returns, leaving earlier results in place.
			hero_nownearest = 0;
			for (int i = 0; i < heroes.Length; i++)
			{
				if (heroes[i] != null)
				{
					Vector3 kyorikore = heroes[i].transform.position - transform.position;
					float kyorikosore = kyorikore.sqrMagnitude;
					
					if (nearest > kyorikosore)
					{
						nearest = kyorikosore;
						hero_nownearest = i; 
					}
				}
				
			}
			if (heroes[hero_nownearest] == null)
			{
				return;
			}
			nearesthero_pos = heroes[hero_nownearest].transform.position;
			
			
			nearesthero_dir = new Vector3(0, 0 , getZdir(transform.position, heroes[hero_nownearest].transform.position));
			nearesthero_possa = heroes[hero_nownearest].transform.position;
			
			
			nearesthero_possa = heroes[hero_nownearest].transform.position - transform.position;
			nearesthero_kyori_sq = nearesthero_possa.sqrMagnitude;
			
			// nearesthero_docchi is 1 when the hero is to the right and -1 otherwise, including
			// straight above or below.
			if(nearesthero_possa.x > 0)
			{
				nearesthero_docchi = 1;
			}
			if(nearesthero_possa.x <= 0)
			{
				nearesthero_docchi = -1;
			}
			
		}
	


	}


//度　角度
	public float dirtodir(float me, float you, float rotspd)
	{
		
		float HIdir = me;
		
		// Moves rotspd*deltaTime of the shortest signed difference, slowing near the target; me
		// 350, you 10, rotspd 2, deltaTime 0.1 gives 354, not wrapped into 0 to 360.
		HIdir += Mathf.DeltaAngle(me, you) * rotspd * Time.deltaTime;
		return HIdir;
	}


	public float dirtodir_static(float me, float you, float rotspd)
	{
		
		float HIdir = me;
		// Turns at rotspd full turns per second and stops exactly on you.
		HIdir = Mathf.MoveTowardsAngle (me,  you,  rotspd * 360  * Time.deltaTime );
		return HIdir;
	}


//移動を減らす
	public void selfmoving_dec (float kazu, float ika = 0)
	{
		
		// Removes kazu*deltaTime of the velocity each call; ika is compared with the squared
		// speed, so ika 0.01 zeroes anything slower than 0.1.
		selfmoving -= selfmoving * kazu * Time.deltaTime;
		
		if (selfmoving.sqrMagnitude <= ika)
		{
			selfmoving = Vector3.zero;
		}
	}

	/// <summary>
	/// Moves x toward ika by kazu per second and stops on ika without passing it.
	/// </summary>
	public void selfmoving_xdec (float kazu, float ika = 0)
	{
		//xをひく
		if (selfmoving.x > ika)
		{
			selfmoving.x -= kazu * Time.deltaTime; 
			
			if (selfmoving.x <= ika)
			{
				selfmoving.x = ika;
			}
		}
		if (selfmoving.x < ika)
		{
			selfmoving.x += kazu * Time.deltaTime; 
			
			if (selfmoving.x >= ika)
			{
				selfmoving.x = ika;
			}
		}

		
	}
	
	/// <summary>
	/// Same as selfmoving_xdec, for y.
	/// </summary>
	public void selfmoving_ydec (float kazu, float ika = 0)
	{
		
		//yをひく
		if (selfmoving.y > ika)
		{
			selfmoving.y -= kazu * Time.deltaTime; 
			
			if (selfmoving.y <= ika)
			{
				selfmoving.y = ika;
			}
		}
		if (selfmoving.y < ika)
		{
			selfmoving.y += kazu * Time.deltaTime; 
			
			if (selfmoving.y >= ika)
			{
				selfmoving.y = ika;
			}
		}

		
	}
	
	
//Z方向の角度

	public float getZdir(Vector3 me, Vector3 you)
	{
		Vector3 vec = you - me;
		Vector2 frpos = new Vector2(vec.x, vec.y);
		
		Vector2 vect = new Vector2(1, 0);
		
		// Vector2.Angle gives 0 to 180 from +x; the cross product's z equals minus the y offset,
		// so targets below map to 360 minus that angle, e.g. straight down gives 270.
		float angle = Vector2.Angle(frpos, vect);
		
		if (Vector3.Cross(frpos, vect).z > 0)
		{
		    angle = 360 - angle;
		}
		return angle;
		
	}
	
	void checkgod ()
	{
	//グローバル
		if (godde == null)
		{
 			// Looked up by name only while godde is unset, so later calls are just a null check.
 			godde = GameObject.Find ("god").GetComponent ("ud_god") as ud_god;
 		}
	}


	public float dectoKAZU(float hairu, float moku, float decspd = 1, bool ease = true)
	{
		
		float HI = hairu;
		float dss = moku - hairu;
		
		if (ease == false)
		{
			if (dss >= 0)
			{
				dss = 1;
			}
			if (dss < 0)
			{
				dss = -1;
			}
		}
		
		// With ease the step is proportional to the gap, otherwise decspd per second; the clamps
		// stop it on moku. 0 toward 10 with decspd 2 at deltaTime 0.1 gives 2 with ease, 0.2
		// without.
		HI = hairu + dss * Time.deltaTime * decspd;
		
		if (moku >= hairu)
		{
			if (HI > moku)
			{
				HI=moku;
			}
		}
		
		if (moku < hairu)
		{
			if (HI < moku)
			{
				HI=moku;
			}
		}

		return HI;
		
	}

	

	//Y方向の角度
		
	public float getYdir(Vector3 me, Vector3 you)
	{
		float myDegree = 0;
		
		myDegree = Mathf.Atan2(you.z - me.z, you.x - me.x) * 180 / Mathf.PI;
		
	
		// Negated so Quaternion.Euler(0, result, 0) turns +x toward the target under Unity's
		// rotation about y.
		return -myDegree;
		
	}
	
	
	
	
	
//2Dゲーム用
	public void furimukitohero2d()
	{
		
		if(nearesthero_possa.x >= 0)
		{
			muki = 1;
		}
		if(nearesthero_possa.x < 0)
		{
			muki = -1;
		}
	}
	
	
	public float rand(float kazu)
	{
		float porare = 0;
		porare = Random.Range(-kazu, kazu);
		return porare;
	}

		
	public Vector3 randXYZ(float kazu)
	{
		Vector3 HI = Vector3.zero;
		HI = new Vector3 (Random.Range(-kazu, kazu),Random.Range(-kazu, kazu),Random.Range(-kazu, kazu));
		return HI;
	}
	
	public Vector3 randXZ(float kazu)
	{
		Vector3 HI = Vector3.zero;
		HI = new Vector3 (Random.Range(-kazu, kazu),0,Random.Range(-kazu, kazu));
		return HI;
	}
	
	public Vector3 randXY(float kazu, float kazu_2 = -1)
	{
		
		// A negative kazu_2, the default, reuses kazu for the y range.
		if (kazu_2 < 0)
		{
			kazu_2 = kazu;
		}
		Vector3 HI = Vector3.zero;
		HI = new Vector3 (Random.Range(-kazu, kazu),Random.Range(-kazu_2, kazu_2),0);
		return HI;
	}
	
	
	
	public void shoottama(GameObject obje, float zrot, Vector3 trf)
	{
		Quaternion HI = Quaternion.Euler(0,0,zrot);
		
		Instantiate(obje, trf, HI);
	}
	
	public void shoottama_trans(GameObject obje, Transform trf ,float deadbyou = -1)
	{
		
		GameObject HI = Instantiate(obje, trf.position, trf.rotation) as GameObject;
		
		// Only a positive deadbyou destroys the copy after that many seconds.
		if (deadbyou > 0)
		{
			Destroy(HI,deadbyou);
		}
		
	}
}
