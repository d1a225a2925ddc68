/*
 * Runs the per-frame behaviour of many kinds of hostile objects from one component, choosing a
 * routine by the enemytype string. Each frame, Update calls uniquerun before chr.run. uniquerun
 * advances the shared fire timers, caches the transform, handles hitbox gating and low-life
 * routing, then calls the routine that matches the enemy type. Most routines branch on chr.sct and
 * call chr.movesct to go from one numbered state to the next. They spawn bullets through the
 * passbullet helpers and finish through teki_death_pub or teki_death_boss, which spawn effects and
 * then destroy the object, or deactivate it, with or without awarding score.
 */
using UnityEngine;

public class ad_teki : MonoBehaviour {

	public string		enemytype 		="test";
	/// <summary>
	/// Shared table of anchor transforms: muzzles, effect points, turret parts and child
	/// characters. Each routine gives its own meaning to each index, so the inspector order must
	/// match the indices used in that routine.
	/// </summary>
	public Transform[] 	pos_tr 			=new Transform[1];
	public GameObject[]	pref_eff_death 	=new GameObject[2];
	public int			score 			=100;
	public int			subscore 		=10000;
	public GameObject[]	pref_bullet 	=new GameObject[1];
	public GameObject[]	hanteis_attack	=new GameObject[1];
	public GameObject[]	hanteis_damage	=new GameObject[1];
	/// <summary>
	/// Seconds between fire rolls of the main timer. Some routines overwrite it while running to
	/// change cadence. lasers also uses it as the target spin speed.
	/// </summary>
	public float  		gunrate			= 0.5f;
	/// <summary>
	/// Extra independent fire timers. Each one ticks its own grd, raises ok for one frame and rolls
	/// against its own gate, in the same way as the main gungrd/gunok pair.
	/// </summary>
	public ad_gunsystem[] guns 			=new ad_gunsystem[3];
	private ud_chara 	chr;
	private ud_camera	camm;
	private Transform 	yokoscroller;
	private Transform 	tatescroller;
	public Animator 	anim;
	public ud_animstate	animst;
	public Animator 	anim_route;
	public int			enemy_move_pattern;
	public ud_chara 	parent;
	public GameObject[]	sounds;
	/// <summary>
	/// Stays positive for one second after a hit whose chr.damaged_now is "hero_bullet_sub". A kill
	/// during that window pays five times the score.
	/// </summary>
	private float 		scorebai=0;

	public TextMesh[]	debugstrings;

	private Vector3 	nowpos;
	private Vector3 	nowlocalpos;
	private Vector3 	nowrol;
	private Vector3 	nowscl;

	private bool		passbullet_passed=false;

	/// <summary>
	/// Main fire countdown. It starts at -1, so the first frame fires nothing and only loads
	/// gunrate at the end of uniquerun.
	/// </summary>
	private float 		gungrd=-1;
	/// <summary>
	/// Percent gate for the main fire roll: a shot is allowed when Random.Range(0,100) is at least
	/// this value, so 30 gives a 70% chance.
	/// </summary>
	public int			gunrate_gate;
	private bool 		gunok=false;

	private float 		stand_random=1;
	private float 		kaitennspd=0;
	/// <summary>
	/// Multi-purpose float. Turret routines keep a smoothed aim angle in it, the missile routines
	/// keep a turn rate, and paka keeps an ever-growing spin angle. looktohero reads it and writes
	/// it.
	/// </summary>
	private float 		houdir=0;
	public float 		houdir_laser =0.9f;

	private int			junban=0;
	private	Vector3		firstpos;
	private float 		sinyoko=0;
	
	/// <summary>
	/// Secondary state counter. chuboss_craft uses it as a waypoint stage, and vate and chapu use
	/// it as a shot index.
	/// </summary>
	private int 		sct2;
	private float 		bombgrd=1;

	/// <summary>
	/// While true, atarihantei_shoumetsu keeps all hitbox objects switched off until the object
	/// drops below y 4.5.
	/// </summary>
	public 	bool 		atarana_i=false;

	void Start () {
		chr=GetComponent<ud_chara>();
		camm=GameObject.Find("camera_control").GetComponent<ud_camera>();
		yokoscroller=GameObject.Find("yokoscroll").transform;
	}
	void Update () {
		// uniquerun must come before chr.run, so that this frame's enemy logic sees chr's state as
		// it was before chr advances it.
		uniquerun();
		chr.run();
	}




	/// <summary>
	/// Switches off every attack hitbox object and skips empty slots. Called when dying so that the
	/// wreck can no longer hurt or be hit.
	/// </summary>
	void hanteignore_attack()
	{
		for(int i=0;i<hanteis_attack.Length;i++)
		{
			if(hanteis_attack[i]!=null){hanteis_attack[i].SetActive(false);}
		}
	}

	void hanteignore_damage()
	{
		for(int i=0;i<hanteis_damage.Length;i++)
		{
			if(hanteis_damage[i]!=null){hanteis_damage[i].SetActive(false);}
		}
	}

	/// <summary>
	/// houkou chooses the effect's rotation: 0 uses the angle of the last hit, 1 uses the anchor's
	/// own rotation, and any other value uses Vector3.right read as Euler angles.
	/// </summary>
	void passexp(int posnum=0,int effectnum=0,int houkou=0)
	{
		Vector3 rol=Vector3.right;
		if(houkou==0){rol=chr.attackedrol;}
		if(houkou==1){rol=pos_tr[posnum].rotation.eulerAngles;}

		Instantiate(pref_eff_death[effectnum],pos_tr[posnum].position,Quaternion.Euler(rol));
	}
	/// <summary>
	/// Spawns bullet prefab bulnum at anchor posnum, with z flattened to 0 and the anchor's
	/// rotation. It parents the bullet under the yokoscroll object and scales its ud_bullet speed
	/// by spdbai. A destroyed or empty anchor makes this a no-op.
	/// </summary>
	void passbullet(int bulnum,int posnum,float spdbai=1)
	{
		if(pos_tr[posnum]==null) {return;}

		Vector3 dpos=pos_tr[posnum].position;
		dpos.z=0;
		Quaternion rot=pos_tr[posnum].rotation;
		GameObject b=(GameObject)Instantiate(pref_bullet[bulnum],dpos,rot);
		b.transform.parent=yokoscroller;
		ud_bullet bull=b.GetComponent<ud_bullet>();
		if(bull!=null){bull.spd*=spdbai;}
		passbullet_passed=true;
	}
	/// <summary>
	/// Same as passbullet, but adds rott degrees to the anchor's z angle, so that one muzzle can
	/// fire a fan. For example, rott 20 and -20 give a three-way spread around the anchor's own
	/// heading.
	/// </summary>
	void passbullet_plusway(int bulnum,int posnum,float spdbai=1,float rott=0)
	{
		if(pos_tr[posnum]==null) {return;}

		Vector3 dpos=pos_tr[posnum].position;
		dpos.z=0;
		Vector3 rot=pos_tr[posnum].rotation.eulerAngles;
		rot.z+=rott;
		GameObject b=(GameObject)Instantiate(pref_bullet[bulnum],dpos,Quaternion.Euler(rot));
		b.transform.parent=yokoscroller;
		ud_bullet bull=b.GetComponent<ud_bullet>();
		if(bull!=null){bull.spd*=spdbai;}
		passbullet_passed=true;
	}
	/// <summary>
	/// Turns the anchor itself toward the nearest hero before firing. The new rotation stays on the
	/// anchor after the shot.
	/// </summary>
	void passbullet_jikinerai(int bulnum,int posnum,float spdbai=1)
	{
		Vector3 tnear=chr.nearesthero_dir_frompos(pos_tr[posnum].position);
		pos_tr[posnum].rotation=Quaternion.Euler(0,0,tnear.z);
		passbullet(bulnum,posnum,spdbai);
	}






	void uniquerun()
	{
		//helpers
		if(gungrd>=0)
		{
			gunok=false;
			gungrd-=Time.deltaTime;
			if(gungrd<0)
			{
				int roll=Random.Range(0,100);
				if(roll>=gunrate_gate)
				{
					gunok=true;
				}
			}
		}
		
		for(int i=0;i<guns.Length;i++)
		{
			// A gun whose grd is already below zero is never ticked again, because only the reload
			// inside this branch sets grd.
			if(guns[i].grd>=0)
			{
				guns[i].ok=false;
				guns[i].grd-=Time.deltaTime;
				if(guns[i].grd<0)
				{
					int roll=UnityEngine.Random.Range(0,100);
					if(roll>=guns[i].gate)
					{
						guns[i].ok=true;
					}
					guns[i].grd=guns[i].rate;
				}
			}
		}
		
		
		nowpos=transform.position;
		nowlocalpos=transform.localPosition;
		nowrol=transform.rotation.eulerAngles;
		nowscl=transform.localScale;
		
		if(scorebai>0) {scorebai-=Time.deltaTime;}
		
		// Any object with negative life that is still below state 5000 is handed to chr.movesct
		// with 5000. States at or above 5000, such as 19991, are left alone.
		if(chr.life<0 && chr.sct<5000) {chr.movesct(5000,0);}
		
		atarihantei_shoumetsu();
		// Arms the five-times score window whenever the current damage source is the tagged sub
		// weapon.
		if(chr.damaged_now=="hero_bullet_sub")
		{
			scorebai=1;
		}
		
		// One string comparison per entry, every frame. Several names share a routine, and the
		// routine itself tells the variants apart by enemytype.
		if(enemytype=="flafla"){flafla();}
		if(enemytype=="sensha"){sensha();}
		if(enemytype=="sensha2_4"){sensha();}
		if(enemytype=="sensha3_3"){sensha();}
		if(enemytype=="sensha4_l"){sensha();}
		if(enemytype=="hirai"){hirai();}
		if(enemytype=="legs"){legs();}
		if(enemytype=="dual"){dual();}
		if(enemytype=="futa"){futa();}
		if(enemytype=="ball"){ball();}
		if(enemytype=="passer"){passer();}
		if(enemytype=="paka"){paka();}
		if(enemytype=="missile"){missile();}
		if(enemytype=="missile_laser"){missile_laser();}
		if(enemytype=="groundhoudai"){houdai_big();}
		if(enemytype=="houdai_mini"){houdai_mid();}
		if(enemytype=="houdai_small"){houdai_small();}
		if(enemytype=="lasers"){lasers();}
		if(enemytype=="panels"){panels();}
		if(enemytype=="panels_ko_1"){panels_ko();}
		if(enemytype=="panels_ko_2"){panels_ko();}
		if(enemytype=="panels_ko_3"){panels_ko();}
		if(enemytype=="panels_ko_4"){panels_ko();}
		if(enemytype=="panels_ko_5"){panels_ko();}
		if(enemytype=="panels_ko_6"){panels_ko();}
		if(enemytype=="wings_oya"){wings_oya();}
		if(enemytype=="wings_ko"){wings_ko();}
		if(enemytype=="tower"){tower();}
		if(enemytype=="tower_core"){tower_core();}
		if(enemytype=="chuboss_craft"){chuboss_craft();}
		if(enemytype=="vate"){vate();}
		if(enemytype=="vate_ko"){vate_ko();}
		if(enemytype=="bullets_wakka"){bullets();}
		if(enemytype=="chapu_mine_a"){chapu_mine_a();}
		if(enemytype=="chapu_mine_b"){chapu_mine_a();}
		if(enemytype=="chapu"){chapu();}
		if(enemytype=="excell"){excell();}
		if(enemytype=="excell_head"){excell_ko();}
		if(enemytype=="excell_wing"){excell_ko();}
		if(enemytype=="excel_houdai"){excell_ko();}
		if(enemytype=="nailed"){nailed();}
		if(enemytype=="factory"){boss_factory();}
		if(enemytype=="factory_ko"){boss_factory_ko();}
		if(enemytype=="factory_ko_oya"){boss_factory_ko_oya();}
		if(enemytype=="bosswaker"){bosswaker();}
		if(enemytype=="koware"){koware_parts();}
		if(enemytype=="koware_no"){koware_parts();}
		if(enemytype=="koware_line"){koware_parts();}
		if(enemytype=="koware_noline"){koware_parts();}
		if(enemytype=="eff1"){eff_randombaku();}
		if(enemytype=="items"){items();}
		if(enemytype=="clears"){clears();}
		

		// Reload runs after the routines so that they can read gunok during the expiry frame. It
		// also picks up any gunrate those routines changed during that frame.
		if(gungrd<0)
		{
			passbullet_passed=false;
			gunok=false;
			gungrd=gunrate;

		}
		
		// Removes objects that have fallen well below the play area, but only after chr.grd
		// exceeds 5.
		if(nowpos.y<-10 && chr.grd>5)
		{
			Destroy(gameObject);
		}
		
		
	}

/// <summary>
/// bre 0 destroys the object and bre 1 only deactivates it. Either way the score is paid first; any
/// other bre pays the score without removing the object.
/// </summary>
public void dest(int bre=0)
	{
		score_ageru(score);

		if(bre==0){Destroy(gameObject);}
		if(bre==1){gameObject.SetActive(false);}

	}
	/// <summary>
	/// Same removal choice as dest but without score, used for objects killed by a parent rather
	/// than by the player.
	/// </summary>
	public void nodest(int bre=0)
	{
		if(bre==0){Destroy(gameObject);}
		if(bre==1){gameObject.SetActive(false);}
	}
	void score_ageru(int ten)
	{
		int gotten=ten;
		// While scorebai is positive, the bonus sound plays and the award is multiplied, for
		// example 100 becomes 500.
		if(scorebai>0) {GameObject.Find("snd_bonus").audio.Play();gotten*=5;}
		chr.godde.getscore(gotten);
	}
	void furimuki()
	{
		chr.muki=chr.nearesthero_docchi;
	}

	/// <summary>
	/// State 5000 is a kill that pays score, and state 19991 is a silent removal. Both disable the
	/// hitboxes and spawn the death effect only if the prefab and the anchor exist. koware 1 keeps
	/// the object and only deactivates it.
	/// </summary>
	void teki_death_pub(int effposnum=0,int prefnum=0,int koware=0,bool attackedrol=false)
	{
		if(chr.sct==5000 && chr.checkdandori(0))
		{
			hanteignore_attack();
			hanteignore_damage();
			Quaternion atrol=Quaternion.Euler(chr.attackedrol);
			if(attackedrol){atrol=pos_tr[effposnum].rotation;}
			//base avoiding null assaert
			if(pref_eff_death[prefnum]!=null && pos_tr[effposnum]!=null)
				Instantiate(pref_eff_death[prefnum],pos_tr[effposnum].position,atrol);
			if(koware==0){dest(0);}
			if(koware==1){dest(1);}
		}
		
		//death for delete
		if(chr.sct==19991 && chr.checkdandori(0))
		{
			hanteignore_attack();
			hanteignore_damage();
			if(pref_eff_death[prefnum]!=null && pos_tr[effposnum]!=null)
				Instantiate(pref_eff_death[prefnum],pos_tr[effposnum].position,Quaternion.Euler(chr.attackedrol));
			if(koware==0){nodest(0);}
			if(koware==1){nodest(1);}
		}
	}
	void teki_death_boss()
	{
	}
	/// <summary>
	/// A speed of exactly 0.1 meets both conditions; stand is played last and wins.
	/// </summary>
	void teki_anim_kyoutsuu()
	{
		if(Mathf.Abs(chr.selfmoving.x)>=0.1f)
		{
			anim.Play("walk");
		}
		if(Mathf.Abs(chr.selfmoving.x)<=0.1f)
		{
			anim.Play("stand");
		}
	}
	void flafla()
	{
		Vector3 tmprol=transform.rotation.eulerAngles;
		// Eases the heading toward the nearest hero by 0.4 per frame through chr.dirtodir_static,
		// then moves along its own x axis.
		tmprol.z=chr.dirtodir_static(tmprol.z,chr.nearesthero_dir.z,0.4f);
		transform.rotation=Quaternion.Euler(tmprol);
		
		transform.Translate(chr.spd*Time.deltaTime,0,0);
		teki_death_pub();
	}
	void dual()
	{
		if(chr.sct==0)
		{
			if(chr.checkdandori(0))
			{
				houdir=transform.rotation.eulerAngles.z;
			}
			if(gunok)
			{
				if(chr.grd>0.8f && nowpos.y>0)
				{
					// Aims muzzle 1 with the hero direction measured from anchor 0, then fires.
					// Shots happen only after 0.8 s in the state and while above y 0.
					pos_tr[1].rotation=Quaternion.Euler(chr.nearesthero_dir_frompos(pos_tr[0].position));
					passbullet(0,1);
				}
			}
			
		}
		
		transform.Translate(chr.spd*Time.deltaTime,0,0);
		teki_death_pub();
		
	}
	void hirai()
	{
		if(chr.sct==0)
		{
			if(chr.checkdandori(0))
			{
				// The route clip is chosen by number; for example enemy_move_pattern 2 plays
				// "route_2".
				anim_route.Play("route_"+enemy_move_pattern);
			}
			if(gunok)
			{
				if(chr.grd>0.8f && nowpos.y>0)
				{
					pos_tr[1].rotation=Quaternion.Euler(chr.nearesthero_dir_frompos(pos_tr[0].position));
					passbullet(0,1);
				}
			}
			
		}
		// The object removes itself without score once its animation state reports "death".
		if(animst.nowstate=="death"){Destroy(gameObject);}
		teki_death_pub();
		
	}
	void passer()
	{
		// Opens once it has come below y 1.6, slows toward speed 0 in state 1, then backs off
		// toward speed -2 while firing from two muzzles in state 2.
		if(chr.sct==0 && nowpos.y<1.6f)
		{
			chr.movesct(1,0);
		}
		//open wait
		if(chr.sct==1)
		{
			if(chr.checkdandori(0)){anim.Play("open");}
			chr.movesct(2,1);
			chr.spd=chr.dectoKAZU(chr.spd,0,2,true);
		}
		
		if(chr.sct==2)
		{
			//don't dead
			if(chr.life>1200){chr.life=1200;}
			//gun
			if(gunok)
			{
				if(chr.grd<1.5f)
				{
					passbullet(0,0,1);
					passbullet(0,1,1);
				}
			}
			chr.spd=chr.dectoKAZU(chr.spd,-2,2,true);
			
		}
		
		transform.Translate(chr.spd*Time.deltaTime,0,0);
		teki_death_pub();
		
	}
		void lasers()
		{
			// kaitennspd eases toward gunrate, so the spin below follows whatever fire rate the
			// animation state picks: 1 gives 360 degrees per second and 0.3 gives 108.
			kaitennspd=chr.dectoKAZU(kaitennspd,gunrate,2,true);
			
			// Aims anchor 1 only while chr.sct is 1320, seeding houdir from its current angle on
			// the first pass.
			if(chr.sct==1320)
			{
				if(chr.checkdandori(0))
				{
					houdir=pos_tr[1].rotation.eulerAngles.z;
				}
				
				houdir=chr.dirtodir_static(houdir,chr.nearesthero_dir_frompos(pos_tr[1].position).z,0.2f);
				pos_tr[1].rotation=Quaternion.Euler(0,0,houdir);
			}
			
			//hanten
			pos_tr[0].Rotate(new Vector3(0,360*kaitennspd*1,0)*Time.deltaTime);
			
			if(animst.nowstate!="norot"){gunrate=1*1f;}
			if(animst.nowstate=="norot"){gunrate=0.3f;}


		teki_death_pub();
	}

	void houdai_big()
	{
		if(chr.sct==0)
		{
			if(nowpos.y<4){anim.Play("open");}
			if(animst.nowstate=="opened")
			{
				chr.movesct(1,0);
			}
		}
		
		if(chr.sct==1)
		{
			//aLL MUKI
			if(chr.checkdandori(0))
			{
				houdir=pos_tr[0].rotation.eulerAngles.z;
			}
			houdir=chr.dirtodir_static(houdir,chr.nearesthero_dir_frompos(pos_tr[0].position).z,1);
			// Subtracting houdir%5 snaps the turret to 5-degree steps toward zero. For example
			// 47.3 becomes 45, and -7.3 becomes -5.
			pos_tr[0].rotation=Quaternion.Euler(0,0,houdir-houdir%5);
			
			// States 1 and 3 alternate: aim for 0.5 s, then fire both muzzles once if the hero is
			// farther than sqrt 10 and the turret is above y -3, then wait 0.3 s and aim again.
			chr.movesct(3,0.5f);
		}
		if(chr.sct==3)
		{
			if(chr.nearesthero_kyori_sq>10)
			{
				//OTHER GUN
				if(transform.position.y>-3)
				{
					if(gunok)
					{
						passbullet(0,2,2);
						passbullet(0,3,2);
					}
				}
			}
			chr.movesct(1,0.3f);
		}
		if(chr.sct==4)
		{
			if(chr.checkdandori(0))
			{
				anim.Play("shut");
			}
		}

		// Checked in every state below 10, including the shut state 4, so a turret that has
		// scrolled off can still drop into the wrecked state when life falls under 200.
		if(chr.sct<10)
		{
			//OUT
			if(nowpos.y<-3)
			{
				chr.movesct(4,0);
			}
			//DAMAGED
			
			if(chr.life<200)
			{
				chr.movesct(10,0);
			}
			
		}		
		
		// Wrecked state: starts the smoke emitter on anchor 1 and hides the turret. The object
		// stays until the normal death path removes it.
		if(chr.sct==10)
		{
			if(chr.checkdandori(0))
			{
				pos_tr[1].gameObject.particleSystem.enableEmission=true;
				pos_tr[0].gameObject.SetActive(false);
			}
		}
		
		
		teki_death_pub();
		
	}
	
	/// <summary>
	/// Same cycle as houdai_big, but it opens below y 3, needs a squared distance over 4, and fires
	/// one muzzle.
	/// </summary>
	void houdai_mid()
	{
		
		if(chr.sct==0)
		{
			if(nowpos.y<3){anim.Play("open");}
			if(animst.nowstate=="opened")
			{
				chr.movesct(1,0);
			}
		}
		
		if(chr.sct==1)
		{
			//aLL MUKI
			if(chr.checkdandori(0))
			{
				houdir=pos_tr[0].rotation.eulerAngles.z;
			}
			houdir=chr.dirtodir_static(houdir,chr.nearesthero_dir_frompos(pos_tr[0].position).z,1);
			pos_tr[0].rotation=Quaternion.Euler(0,0,houdir-houdir%5);
			
			chr.movesct(3,0.5f);
		}
		if(chr.sct==3)
		{
			if(chr.nearesthero_kyori_sq>4)
			{
				//OTHER GUN
				if(transform.position.y>-3)
				{
					if(gunok)
					{
						passbullet(0,2,2);
						
					}
				}
			}
			chr.movesct(1,0.3f);
		}
		if(chr.sct==4)
		{
			if(chr.checkdandori(0))
			{
				anim.Play("shut");
			}
		}
		
		if(chr.sct<10)
		{
			//OUT
			if(nowpos.y<-3)
			{
				chr.movesct(4,0);
			}
			//DAMAGED
			
			if(chr.life<200)
			{
				chr.movesct(10,0);
			}
			
		}	
		
		

		
		if(chr.sct==10)
		{
			if(chr.checkdandori(0))
			{
				pos_tr[1].gameObject.particleSystem.enableEmission=true;
				pos_tr[0].gameObject.SetActive(false);
			}
		}
		
		
		teki_death_pub();
		
	}
	
	/// <summary>
	/// Smaller turret: it starts aiming below y 5 without an open animation, fires at any nonzero
	/// distance, has an empty shut state and wrecks under 30% of its starting life.
	/// </summary>
	void houdai_small()
	{
		if(chr.sct==0 && nowpos.y<5)
		{
			chr.movesct(1,0);
		}

		if(chr.sct==1)
		{
			if(chr.checkdandori(0))
			{
				houdir=pos_tr[0].rotation.eulerAngles.z;
			}
			houdir=chr.dirtodir_static(houdir,chr.nearesthero_dir_frompos(pos_tr[0].position).z,1);
			pos_tr[0].rotation=Quaternion.Euler(0,0,houdir-houdir%5);
			
			chr.movesct(3,0.8f);
		}
		if(chr.sct==3)
		{
			if(chr.nearesthero_kyori_sq>0)
			{
				if(transform.position.y>-3)
				{
					//OTHER GUN
					if(gunok)
					{
						passbullet(0,2,2);

					}
				}
			}
			chr.movesct(1,0.14f);
		}
		if(chr.sct==4)
		{

		}

		
		//DAMAGED
		if(chr.sct<10)
		{		
 			if(chr.life<chr.firstlife*0.3f)
			{
				chr.movesct(10);
			}
			
		}
		
		if(chr.sct==10)
		{
			if(chr.checkdandori(0))
			{
				pos_tr[1].gameObject.particleSystem.enableEmission=true;
				pos_tr[0].gameObject.SetActive(false);
			}
		}
		
		
		teki_death_pub();
		
	}



	void paka()
	{
		//decide
		if(chr.sct==0)
		{
			chr.movesct(1,0.6f);
		}
		
		
		//wait
		if(chr.sct==1)
		{
			//pars
			if(chr.checkdandori(0)){anim.Play("paka");}
			//open wait
			chr.movesct(2,1);
			// Slows to a stop while the "paka" clip opens, then turns to face the hero and
			// accelerates toward speed 4 while firing from three muzzles.
			chr.spd=chr.dectoKAZU(chr.spd,0,2,true);
		}
		
		if(chr.sct==2)
		{
			Vector3 tmprol=transform.rotation.eulerAngles;
			tmprol.z=chr.dirtodir_static(tmprol.z,chr.nearesthero_dir.z,0.6f);
			transform.rotation=Quaternion.Euler(tmprol);
			//don't dead
			if(chr.life>1200){chr.life=1200;}
			//gun
			if(gunok)
			{
				passbullet(0,0,1);
				passbullet(0,1,1);
				passbullet(0,2,1);
			}

			chr.spd=chr.dectoKAZU(chr.spd,4,2,true);
			
		}
		
		// Spins chr.nakami at 360 degrees per second. houdir keeps growing, which Quaternion.Euler
		// accepts.
		houdir+=360*Time.deltaTime;
		chr.nakami.rotation=Quaternion.Euler(0,0,houdir);
		
		transform.Translate(chr.spd*Time.deltaTime,0,0);
		teki_death_pub();
		
	}

	void missile()
	{
		if(chr.sct==0 && chr.checkdandori(0))
		{
			// Turn rate starts at 7 and eases to 0. The factor Clamp01(grd*0.5) ramps it in over
			// two seconds, so the missile steers hardest early on; at grd 1 the applied rate is
			// half of houdir.
			houdir=7;

		}
		chr.spd=chr.dectoKAZU(chr.spd,10,1,true);
		houdir=chr.dectoKAZU(houdir,0,1,true);
		
		teki_death_pub();
		
		Vector3 tmprol=transform.rotation.eulerAngles;
		tmprol.z=chr.dirtodir_static(tmprol.z,chr.nearesthero_dir.z,Mathf.Clamp01(chr.grd*0.5f)*houdir);
		transform.rotation=Quaternion.Euler(tmprol);
		transform.Translate(chr.spd*Time.deltaTime,0,0);
		
	}


	void missile_laser()
	{

		if(chr.sct==0 && chr.checkdandori(0))
		{
			// Keeps the full turn rate for the first 1.5 s in the state, then eases it toward
			// zero.
			houdir=houdir_laser;

		}
		
		Vector3 tmprol=transform.rotation.eulerAngles;
		tmprol.z=chr.dirtodir_static(tmprol.z,chr.nearesthero_dir.z,houdir);
		transform.rotation=Quaternion.Euler(tmprol);

		if(chr.grd>1.5f)
		{
			houdir=chr.dectoKAZU(houdir,0,1,true);
		}
		
		
		// Speed is scaled by anchor 2's local x, so animating that child changes how fast the
		// missile flies.
		transform.Translate(chr.spd*pos_tr[2].localPosition.x*Time.deltaTime,0,0);
	}

	void sensha()
	{
		transform.Translate(chr.spd*Time.deltaTime,0,0);
		
		// State 2 is the wrecked tank and states of 100 and above are excluded; all firing and
		// damage checks run only outside them.
		if(chr.sct!=2 && chr.sct<100)
		{
			//sub_gun
			if(enemytype=="sensha" || enemytype=="sensha3_3")
			{
				if(chr.checkdandori(0))
				{
					houdir=pos_tr[0].rotation.eulerAngles.z;
				}
				houdir=chr.dirtodir_static(houdir,chr.nearesthero_dir_frompos(pos_tr[0].position).z,0.2f);
				pos_tr[0].rotation=Quaternion.Euler(0,0,houdir-houdir%5);
				
				//OTHER GUN
				if(gunok && chr.nearesthero_kyori_sq<60 && chr.nearesthero_kyori_sq>10)
				{
					//FAR
					if(transform.position.y>-1.5f)
					{	
						
						if(enemytype=="sensha"){
							passbullet(0,2,1);
							passbullet(0,3,1);
						}
						if(enemytype=="sensha3_3"){
							passbullet(0,2,1);
							passbullet(0,3,1);
							passbullet(0,4,1);
						}
					}
				}

				//DAMAGED
				if(chr.life/chr.firstlife<0.3f)
				{
					chr.movesct(2,0);
				}
			}
			
			if(enemytype=="sensha2_4")
			{
				
				 // This variant does not aim. It sweeps the turret at 108 degrees per second,
				 // snapped to 5-degree steps, and fires four muzzles within a squared range of 10
				 // to 120.
				 houdir+=360*Time.deltaTime*0.3f;
				
				pos_tr[0].rotation=Quaternion.Euler(0,0,houdir-houdir%5);
				//OTHER GUN
				if(gunok && chr.nearesthero_kyori_sq<120 && chr.nearesthero_kyori_sq>10)
				{
					passbullet(0,2,1);
					passbullet(0,3,1);
					passbullet(0,4,1);
					passbullet(0,5,1);
				}
					
			}


			//sub_gun
			if(enemytype=="sensha4_l")
			{
				// Sequence: open after 2 s once below y 3.5, wait 1 s in state 11, fire muzzle 5
				// when the roll passes, then close after 2 s.
				if(chr.sct==0 && chr.grd>2 && nowpos.y<3.5f)
				{
					anim.Play("open");
					chr.movesct(10);
				}
				if(chr.sct==10)
				{
					chr.movesct(11,1);
				}
				if(chr.sct==11)
				{
					if(gunok){
						passbullet(0,5);
					}
					chr.movesct(12,2);
				}
				if(chr.sct==12)
				{
				anim.Play("close");
				}
			}

			//DAMAGED
			if(chr.life/chr.firstlife<0.3f)
			{
				chr.movesct(2,0);
			}
		}
		
		if(chr.sct==2)
		{
			// Score is paid here when the tank is wrecked. dest also pays it if the 5000 death
			// later runs.
			if(chr.checkdandori(0))
			{
				score_ageru(score);
				
				pos_tr[1].gameObject.particleSystem.enableEmission=true;
				
				pos_tr[0].gameObject.SetActive(false);
			}
		}
		
		teki_death_pub();
		
	}

	void futa()
	{
		if(chr.sct==0)
		{
			if(transform.position.y<3.5f)
			{
				anim.Play("futaopen");
				chr.movesct(1);
			}
		}
		
		if(chr.sct==1)
		{
			chr.movesct(2,0.8f);
			
			// Both muzzles are aimed once on entry and again every 3.5 s. Between those times they
			// fire only during the first 1.5 s.
			pos_tr[1].rotation=Quaternion.Euler(chr.nearesthero_dir);
			pos_tr[2].rotation=Quaternion.Euler(chr.nearesthero_dir);
		}
		if(chr.sct==2)
		{
			//OTHER GUN
			if(chr.grd<1.5f)
			{
				if(gunok){
					passbullet(0,1,1);
					passbullet(0,2,1);
				}
			}
			
			if(chr.grd>3.5f){
				pos_tr[1].rotation=Quaternion.Euler(chr.nearesthero_dir);
				pos_tr[2].rotation=Quaternion.Euler(chr.nearesthero_dir);
				chr.movesct(2);
			}
		}
		
		teki_death_pub();
		
	}
	void ball()
	{
		transform.Translate(chr.spd*Time.deltaTime,0,0);	
		
		if(chr.sct==0)
		{
			Vector3 tmprol=new Vector3(0.5f,-1,0.03f);
			// Heals 1700 per second up to firstlife. tmpsca is the life fraction plus 0.1, so at
			// full life the inner part scales to 1.1 and its spin factor is slightly negative. At
			// half life it scales to 0.6 and spins at 0.4 times the base rate.
			chr.life+=1700*Time.deltaTime;//HEALING
			chr.life=Mathf.Min(chr.firstlife,chr.life);
			float tmpsca=chr.life/chr.firstlife+0.1f;
			pos_tr[0].Rotate(tmprol*360*1*Time.deltaTime*(1-tmpsca));
			pos_tr[1].localScale=new Vector3(tmpsca,tmpsca,tmpsca);
		}
		teki_death_pub();
	}
	void legs()
	{
		transform.Translate(chr.spd*Time.deltaTime,0,0);	
		//miru
		if(chr.sct==0)
		{
			if(chr.checkdandori(0))
			{
				houdir=pos_tr[0].rotation.eulerAngles.z;
			}
			houdir=chr.dirtodir_static(houdir,chr.nearesthero_dir_frompos(pos_tr[0].position).z,0.2f);
			pos_tr[0].rotation=Quaternion.Euler(0,0,houdir-houdir%5);
			
			//OTHER GUN
			if(gunok && chr.nearesthero_kyori_sq<60 && chr.nearesthero_kyori_sq>10)
			{
				//FAR
				if(transform.position.y>-1.5f)
				{	
					
					passbullet(0,2,1);
					passbullet(0,3,1);
				}
			}


			//DAMAGED
			if(chr.life<1000)
			{
				chr.movesct(2,0);
			}
		}
		if(chr.sct==2 && chr.checkdandori(0))
		{
			score_ageru(score);
			
			pos_tr[1].gameObject.particleSystem.enableEmission=true;
			
			pos_tr[0].gameObject.SetActive(false);
		}
		
		

		teki_death_pub();
		
	}





	void wings_oya()
	{
		//sub
		if(pos_tr[0]==null){pos_tr[2].particleSystem.enableEmission=true;}
		if(pos_tr[1]==null){pos_tr[3].particleSystem.enableEmission=true;}
		
		//DEAD
		if(pos_tr[0]==null && pos_tr[1]==null)
		{
			// With both wings gone, life is held at 500 or below, so the body stays killable.
			if(chr.life>500){chr.life=500;}
		}
		
		
		transform.Translate(chr.spd*Time.deltaTime,0,0);
		teki_death_pub(4);

	}
	void wings_ko()
	{
		
		if(chr.sct==0)
		{
			chr.movesct(1,1.5f);
		}
		if(chr.sct==1)
		{
			if(gunok)
			{
				// junban cycles through 1 to Length-1 and never uses anchor 0; with four anchors
				// the order is 1, 2, 3, 1.
				junban++;
				if(junban==pos_tr.Length){junban=1;}
				passbullet(0,junban,2);
			}
			// States 0 and 1 alternate: wait 1.5 s, then stay 0.3 s in the firing state, firing
			// whenever gunok is set.
			chr.movesct(0,0.3f);
		}

		teki_death_pub(3);
		
	}

	void panels()
	{
		transform.Translate(chr.spd*Time.deltaTime,0,0);


		//base avoiding null assaert
		teki_death_pub();
	}
	void panels_ko()
	{
		if(chr.sct==0)
		{
			if(chr.checkdandori(0))
			{
				// The rest position and the sine phase are fixed once, so each numbered panel bobs
				// offset from the others.
				firstpos=transform.localPosition;
				if(enemytype=="panels_ko_1"){sinyoko=sinyoko;}
				if(enemytype=="panels_ko_2"){sinyoko=sinyoko+0.2f;}
				if(enemytype=="panels_ko_3"){sinyoko=sinyoko+0.4f;}
				if(enemytype=="panels_ko_4"){sinyoko=sinyoko+0.5f;}
				if(enemytype=="panels_ko_5"){sinyoko=sinyoko+0.7f;}
				if(enemytype=="panels_ko_6"){sinyoko=sinyoko+0.9f;}
			}
			if(gunok)
			{
				passbullet(0,1);
			}
		}
		
		Vector3 yursrol=Vector3.zero;
		sinyoko+=Time.deltaTime;
		// Bob of 0.07 units at 6 radians per second, about one cycle every 1.05 s. It is rebuilt
		// from firstpos each frame, so it never drifts.
		yursrol.y=Mathf.Sin(sinyoko*6)*0.07f;
		transform.localPosition=firstpos+yursrol;


		//base avoiding null assaert
		teki_death_pub();
	}
	void tower()
	{
		//tati scroll nomiduri
		if(chr.sct==0)
		{
		}
		if(chr.sct==1)
		{
			if(chr.checkdandori(0))
			{
				camm.shake=0.5f;
				
				// Sends every child ud_chara on anchors 0 to 29 to state 19991, so those children
				// are removed without score.
				for(int i=0;i<30;i++)
				{
					if(pos_tr[i]==null){continue;}
					ud_chara c=pos_tr[i].GetComponent<ud_chara>();
					if(c!=null){c.movesct(19991);}
				}
				passexp(30,0,1);
			}
			
			for(int i=0;i<6;i++)
			{
				float timeprm=0.08f;
				// Staggers six explosions across anchors 31 to 36, each 0.08 s after the last; the
				// sixth fires at 0.4 s.
				if(chr.checkdandori(1+i,(timeprm)*i))
				{
					passexp(31+i,1,1);
				}
			}
			chr.movesct(2,1.5f);
		}
		if(chr.sct==2)
		{
			transform.Translate(new Vector3(0,0,10)*Time.deltaTime);
			if(chr.grd>2)
			{
				dest();//もう消してよいのだ
			}
			
		}
	}
	
	void tower_core()
	{
		//tati scroll nomiduri
		if(chr.sct==0)
		{
			
		}
		
		
		// Passes the core's death on by sending anchor 1's ud_chara to state 1.
		if(chr.sct==5000 && chr.checkdandori(8))
		{
			pos_tr[1].GetComponent<ud_chara>().movesct(1);
		}
		teki_death_pub();
	}
	
	void chuboss_craft()
	{

		Vector3 movedir=Vector3.zero;

		// Waypoint path: left until past anchor 1's x, up to anchor 2's y, right to anchor 3's x,
		// up to 4, left to 5, up to 6, then left forever. Each leg ends when one coordinate
		// crosses the next anchor.
		if(sct2==0 && nowpos.y < 2.8f)
		{
			sct2=-1;
		}
		if(sct2==-1)
		{
			//move frontway
			movedir.x=-1f;
			
			//change to vertical
			if(nowpos.x < pos_tr[1].position.x)
			{
				sct2=1;
			}
		}
		
		//up
		if(sct2==1)
		{
			//move frontway
			movedir.x=0;
			movedir.y=1;
			
			//change to vertical
			if(nowpos.y > pos_tr[2].position.y)
			{
				sct2=2;
			}
		}
		//l
		if(sct2==2)
		{
			//move frontway
			movedir.x=1;
			movedir.y=0;
			
			//change to vertical
			if(nowpos.x > pos_tr[3].position.x)
			{
				sct2=3;
			}
		}
		//up
		if(sct2==3)
		{
			//move frontway
			movedir.x=0;
			movedir.y=1;
			
			//change to vertical
			if(nowpos.y > pos_tr[4].position.y)
			{
				sct2=4;
			}
		}
		//l
		if(sct2==4)
		{
			//move frontway
			movedir.x=-1;
			movedir.y=0;
			
			//change to vertical
			if(nowpos.x < pos_tr[5].position.x)
			{
				sct2=5;
			}
		}
		//up
		if(sct2==5)
		{
			//move frontway
			movedir.x=0;
			movedir.y=1;
			
			//change to vertical
			if(nowpos.y > pos_tr[6].position.y)
			{
				sct2=6;
			}
		}
		//up
		if(sct2==6)
		{
			//move frontway
			movedir.x=-1;
			movedir.y=0;
		}

		
		transform.Translate(movedir*chr.spd*Time.deltaTime);
		
		
		//intro anim
		if(chr.sct==0 && sct2==-1)
		{
			chr.movesct(1);
		}
		
		//body coming
		if(chr.sct==1)
		{
			pos_tr[18].Rotate(new Vector3(0,0,360)*0.1f*Time.deltaTime);
			
			
			// grd%1 below 0.3 allows shots only in the first 0.3 s of each second; grd 2.15 can
			// fire, grd 2.5 cannot.
			if(chr.grd%1f <0.3f)
			{
				if(gunok)
				{
					for(int i=0;i<8;i++)
					{
						passbullet(0,10+i);
					}
				}
			}
			// Phases go by life fraction: below 60% goes to phase 2 and below 30% to phase 3, each
			// disabling a part and switching to aimed shots.
			if(chr.life<chr.firstlife*0.6f)
			{
				chr.movesct(2);
			}
			
		}

		//damaged
		if(chr.sct==2)
		{
			if(chr.checkdandori(0))
			{
				camm.shake=0.5f;

				anim.Play("dmg");
				pos_tr[18].gameObject.SetActive(false);
			}
			
			if(chr.grd>2)
			{
				pos_tr[23].gameObject.SetActive(true);
			}
			
			
			if(chr.grd>3)
			{
				//barabara
				if(chr.grd%1f <0.3f)
				{
					if(gunok)
					{
						for(int i=0;i<4;i++)
						{
							passbullet_jikinerai(1,19+i);
						}
					}
				}
			}
			
			if(chr.life<chr.firstlife*0.3f)
			{
				chr.movesct(3);
			}
			
		}

		//damaged2
		if(chr.sct==3)
		{
			if(chr.checkdandori(0))
			{
				camm.shake=0.5f;

				anim.Play("dmg");
				pos_tr[30].gameObject.SetActive(false);
				// Faster cadence for the final phase's single aimed muzzle, which fires bullet
				// prefab 2 at triple speed.
				gunrate=0.1f;
			}
			
			if(chr.grd>3)
			{
				//barabara
				if(chr.grd%1f <0.3f)
				{
					if(gunok)
					{
							passbullet_jikinerai(2,29,3);
					}
				}
			}
			
			
		}
		
		
		//dead
		if(chr.sct==5000)
		{
			
			if(chr.checkdandori(0))
			{
				camm.shake=0.5f;

				anim.Play("dmg");
			}
			
			// Slows to a stop, then is removed with score after 2 s.
			chr.spd=chr.dectoKAZU(chr.spd,0,1,true);
			
			if(chr.grd>2)
			{
				dest();
			}
		}
	}


	void bullets()
	{
		if(chr.sct==0)
		{
			
			// The fireball grows from 0.2 at 0.4 per second and is capped at 0.5, which it reaches
			// at grd 0.75.
			float fire_sca=0.2f+chr.grd*0.4f;
			fire_sca=Mathf.Min(fire_sca,0.5f);
			pos_tr[1].localScale=new Vector3(fire_sca,fire_sca,fire_sca);
			pos_tr[1].Rotate(new Vector3(1,0.2f,0.2f)*360*0.2f*Time.deltaTime);
			transform.Translate(new Vector3(chr.spd,0,0)*Time.deltaTime);
		}
	}

	//many bullets
	void vate()
	{
		teki_death_boss();

		if(chr.sct==-1)
		{
			chr.movesct(0,2);
		}
		//(10.2.AK)shirushi
		if(chr.sct==0)
		{
			gunrate=0.8f;
			if(gunok)
			{
				for(int i=4;i<=9;i++)
				{
					if(pos_tr[i]!=null)
					{
						passbullet(0,i);
					}
				}
			}
			//next
			chr.movesct(1,8);
		}

		//beam
		if(chr.sct==1)
		{
			// Local anim and as_ belong to anchor 10's child and hide the field anim inside this
			// block.
			Animator anim=pos_tr[10].GetComponent<Animator>();
			ud_animstate as_=pos_tr[10].GetComponent<ud_animstate>();
			if(chr.checkdandori(0))
			{
				anim.Play("open");
				gunrate=0.03f;
				sct2=0;
			}
			
			// While the child reports "shoot", shots rotate through muzzles 11 to 15 at a 0.03 s
			// cadence.
			if(gunok && as_.nowstate=="shoot")
			{
				//waves
				passbullet(1,11+sct2,1.1f);
				sct2++;
				if(sct2>=5){sct2=0;}
			}
			
			if(chr.grd>7)
			{
				chr.movesct(2,0);
			}
		}
		
		//repake
		if(chr.sct==2)
		{
			if(chr.checkdandori(0))
			{
				gunrate=0.6f;
			}
			if(gunok)
			{
				// sct2 carries over from the beam phase; its parity alternates aimed shots between
				// muzzles 16 and 19.
				sct2++;
				//wayes
				if(sct2%2==0)
				{passbullet_jikinerai(2,16);}
				if(sct2%2==1)
				{passbullet_jikinerai(2,19);}
			}
			if(chr.grd>5)
			{
				chr.movesct(0,0);
			}
		}
		
		//subgun--------------------------------------
		if(chr.sct<100)
		{
			// Once both side parts at anchors 0 and 1 are destroyed, the pattern moves to the
			// 100-series states.
			if(pos_tr[0]==null && pos_tr[1]==null)
			{
				chr.movesct(100);
			}
		}
		//extention
		if(chr.sct==100)
		{
			if(chr.checkdandori(0))
			{
				anim.Play("pro_das");
			}
			chr.movesct(101,2);
		}
		
		//destroy
		if(chr.sct==101)
		{
			pos_tr[2].GetComponent<ud_chara>().movesct(1);
			pos_tr[3].GetComponent<ud_chara>().movesct(1);
			//next
			chr.movesct(200,0);
		}


		//beam(new)
		if(chr.sct==200)
		{
			gunrate=0.8f;
			// Fires only in the first half of each 0.5 s window, sending paired shots 20 degrees
			// either side of each muzzle's heading.
			if(gunok && chr.grd%0.5f<0.25f)
			{
				for(int i=4;i<=9;i++)
				{
					if(pos_tr[i]!=null)
					{
						passbullet_plusway(0,i,1,20);
					}
					passbullet_plusway(0,i,1,-20);
				}
			}
			//next
			chr.movesct(201,8);
		}
		//wait new
		if(chr.sct==201)
		{
			chr.movesct(202,2);
		}
		//repake new
		if(chr.sct==202)
		{
			gunrate=0.3f;
			if(gunok)
			{
				sct2++;
				// Fan angle steps 30 degrees per shot from -90: sct2 1 gives -60, 3 gives 0 and 6
				// gives 90. sct2 is not reset here.
				passbullet_plusway(2,22,1,-(90)+(30*sct2));
			}
			chr.movesct(200,10);
		}


		teki_death_boss(30,23,31,new Vector3(2,3));
	}
	void vate_ko()
	{
		if(chr.sct==1)
		{
			Vector3 tmprol=new Vector3(0,0,360);
			pos_tr[0].Rotate(tmprol*2*Time.deltaTime);
		}
		teki_death_pub(0,0,1);	
	}
	/// <summary>
	/// Boss death: on entry it disables hitboxes, shakes the camera, shows the smoke anchor,
	/// freezes the animator and sends hero 0 to state 2000. After 3 s the boss sinks while random
	/// explosions go off. 7 s in, a flash plays, then a final blast, and the object is destroyed
	/// with Destroy, not dest, so score_ageru is not called here.
	/// </summary>
	void teki_death_boss(int renbaku,int renbaku_center,int kemuri,Vector3 haba)
	{
		if(chr.sct==5000)
		{
			if(chr.checkdandori(0))
			{
				hanteignore_attack();
				hanteignore_damage();
				camm.shake=1;
				GameObject.Find("snd_bossdefeat").audio.Play();
				if(pos_tr[kemuri]!=null){pos_tr[kemuri].gameObject.SetActive(true);}
				anim.speed=0;
				chr.heroes[0].GetComponent<ud_chara>().movesct(2000);
			}
			if(chr.grd>3)
			{
				transform.Translate(Vector3.down*0.5f*Time.deltaTime);
				// gunrate becomes the explosion cadence. Each roll place an explosion anywhere
				// within plus or minus haba around the centre anchor, using one of death effects 0
				// to 3.
				gunrate=0.075f;
				if(gunok && Random.Range(0,100)<70)
				{
					Vector3 cetpos=pos_tr[renbaku_center].position;
					pos_tr[renbaku].position=cetpos+new Vector3(Random.Range(-haba.x,haba.x),Random.Range(-haba.y,haba.y),0);
					pos_tr[renbaku].rotation=Quaternion.Euler(0,0,Random.Range(0,360));
					passexp(renbaku,Random.Range(0,4),1);
				}
				if(gunok && Random.Range(0,100)<20)
				{
					camm.shake=0.4f;
				}
			}
			chr.movesct(5001,7);
		}
		if(chr.sct==5001)
		{
			GameObject.Find("bossflash").GetComponent<Animator>().Play("flash");
			chr.movesct(5002,0.3f);
		}
		if(chr.sct==5002)
		{
			if(chr.checkdandori(0))
			{
				passexp(renbaku_center,4,0);
				camm.shake=2;
				chr.heroes[0].GetComponent<ud_chara>().movesct(2001);
			
			}
			// The second checkdandori slot, timed 0.2 s, hides the flash and removes the boss.
			if(chr.checkdandori(1,0.2f))
			{
				GameObject.Find("bossflash").gameObject.SetActive(false);
				Destroy(gameObject);
			}
		}
	}
	
	
	
	
	void chapu()
	{
		//base  AKA chapu
		if(chr.sct==0)
		{
			if(chr.checkdandori(0))
			{
				anim.Play("tsukkomi");
			}
			//gun
			Vector3 sp=pos_tr[2].position;
			gunrate=0.05f;
			// Fires only while the muzzle is within x -4 to 4. Rolls below 70 spawn prefab 0 and
			// the rest spawn prefab 1, so the split is 70/30. These bullets are not parented or
			// z-flattened.
			if(gunok && sp.x<4 && sp.x>-4)
			{
				int roll=Random.Range(0,100);
				if(roll<70)
				{
					Instantiate(pref_bullet[0],pos_tr[2].position,Quaternion.identity);
				}
				if(roll>=70)
				{
					Instantiate(pref_bullet[1],pos_tr[2].position,Quaternion.identity);
				}
			}
			
			chr.movesct(1,3);
		}
		if(chr.sct==1){
			if(chr.checkdandori(0))
			{
				anim.Play("tsukkomi2");
			}

			Vector3 sp=pos_tr[2].position;
			gunrate=0.05f;
			if(gunok && sp.x<4 && sp.x>-4)
			{
				int roll=Random.Range(0,100);
				if(roll<70)
				{
					Instantiate(pref_bullet[0],pos_tr[2].position,Quaternion.identity);
				}
				if(roll>=70)
				{
					Instantiate(pref_bullet[1],pos_tr[2].position,Quaternion.identity);
				}
			}
			
			chr.movesct(2,3);
		}
		//doku
		if(chr.sct==2)
		{
			if(chr.checkdandori(0))
			{
				anim.Play("tsukkomi3");
			}
			
			if(animst.nowstate=="attack")
			{
				// Renaming the state to "attack_r" makes the sct2 reset run once per attack event,
				// while the fan continues under the new name.
				animst.nowstate=animst.nowstate+"_r";
				sct2=0;
			}
			if(animst.nowstate=="attack_r")
			{
				gunrate=0.2f;
				if(gunok)
				{
					if(sct2<8)
					{
						sct2++;
						// Up to eight shots stepping down 15 degrees: 165, 150 and so on to 60.
						pos_tr[2].rotation=Quaternion.Euler(0,0,(180-(sct2*15)));
						passbullet(2,2);
					}
				}
			}
			if(animst.nowstate=="goup")
			{
				Vector3 sp=pos_tr[2].position;
				gunrate=0.05f;
				if(gunok && sp.y<6)
				{
					int roll=Random.Range(0,100);
					if(roll<70)
					{
						Instantiate(pref_bullet[0],pos_tr[2].position,Quaternion.identity);
					}
					if(roll>=70)
					{
						Instantiate(pref_bullet[1],pos_tr[2].position,Quaternion.identity);
					}
				}
			}
			
			chr.movesct(3,10);
		}
		//kiri1
		if(chr.sct==3)
		{
			if(chr.checkdandori(0))
			{
				anim.Play("main1");
			}
			if(animst.nowstate=="attack")
			{
				animst.nowstate=animst.nowstate+"_r";
				sct2=0;
			}
			if(animst.nowstate=="attack_r")
			{
				gunrate=0.1f;
				if(gunok)
				{
					if(sct2<8)
					{
						sct2++;
						// Eight shots from 105 to 210 degrees; state 4 below uses 195 to 300.
						pos_tr[2].rotation=Quaternion.Euler(0,0,(90+(sct2*15)));
						passbullet(3,2);
					}
				}
			}
			chr.movesct(4,10);
		}
		//kiri2
		if(chr.sct==4)
		{
			if(chr.checkdandori(0))
			{
				anim.Play("main2");
			}
			
			if(animst.nowstate=="attack")
			{
				animst.nowstate=animst.nowstate+"_r";
				sct2=0;
			}
			if(animst.nowstate=="attack_r")
			{
				gunrate=0.1f;
				if(gunok)
				{
					if(sct2<8)
					{
						sct2++;
						pos_tr[2].rotation=Quaternion.Euler(0,0,(180+(sct2*15)));
						passbullet(3,2);
					}
				}
			}
			// Full cycle is 0, 1, 2, 3, 4 and back to 0, staying 3, 3, 10, 10 and 10 seconds.
			chr.movesct(0,10);
		}
		
		
		
		//sub_bullet
		pos_tr[1].Rotate(new Vector3(0,1,0)*360*2*Time.deltaTime);
		
		
		teki_death_boss(4,5,6,new Vector3(2,3));
	}
	void chapu_mine_a()
	{
		// The heading is drawn once at spawn, and every frame the mine moves along anchor 0's
		// right vector.
		if(chr.sct==0 && chr.checkdandori(0))
		{
			pos_tr[0].rotation=Quaternion.Euler(0,0,Random.Range(-20,-160));
		}
		transform.Translate(pos_tr[0].right*chr.spd*Time.deltaTime);
		
		
		if(chr.sct==5000 && enemytype=="chapu_mine_b")
		{
			// Uses checkdandori slot 3 rather than 0. It fires four muzzles at five speeds from 1
			// down to 0.8, which is 20 bullets.
			if(chr.checkdandori(3))
			{
				for(int i=0;i<4;i++)
				{
						passbullet(0,2+i);
						passbullet(0,2+i,0.95f);
						passbullet(0,2+i,0.9f);
						passbullet(0,2+i,0.85f);
						passbullet(0,2+i,0.8f);
				}
			}
		}
		
		teki_death_pub();
		
		if(Mathf.Abs(nowpos.x)>6){Destroy(gameObject);}
		if(nowpos.y<-6){Destroy(gameObject);}
	}

	
	/// <summary>
	/// Turns anchor posnum toward the nearest hero through the shared houdir. It returns true
	/// within 1 degree, measured with DeltaAngle so that 359.5 against 0.2 counts.
	/// </summary>
	bool looktohero(int posnum,float lookspd)
	{
		bool ok=false;
		float dir=chr.nearesthero_dir_frompos(pos_tr[posnum].position).z;
		houdir=chr.dirtodir_static(houdir,dir,lookspd);
		pos_tr[posnum].rotation=Quaternion.Euler(0,0,houdir);
		if(Mathf.Abs(Mathf.DeltaAngle(dir,houdir))<1)
		{
			ok=true;
		}
		return ok;
	}

	void excell()
	{
		
		
		/////fire
		if(chr.sct==0)
		{	
			
			// Main gun fires only in the first half of each second. guns[1] adds three-bullet
			// bursts from the two side banks.
			if(gunok && chr.grd%1<0.5f)
			{
						passbullet(0,0,1);
			}
			
			if(guns[1].ok)
			{
				for(int i=0;i<3;i++)
				{
						passbullet(1,15+i,1);
						passbullet(1,20+i,1);
				}
			}
			
			// Destroying anchor 8 starts the second phase.
			if(pos_tr[8]==null)
			{
				chr.movesct(5);
			}
			
		}
		
		
		if(chr.sct==5)
		{
			if(chr.checkdandori(0))
			{
				pos_tr[7].GetComponent<Animator>().Play("start");
			}
			chr.movesct(6,2);
		}
		
		
		if(chr.sct==6)
		{
			if(chr.checkdandori(0))
			{
				houdir=pos_tr[0].rotation.eulerAngles.z;
			}
			// States 6 and 7 alternate: lock on at 0.6, then track slowly at 0.1 and fire a random
			// one of muzzles 10 to 12 at 2.5 times speed, and go back to lock-on after 2 s.
			if(looktohero(0,0.6f))
			{
				chr.movesct(7,0.5f);
			}
		}
		if(chr.sct==7)
		{
			
			pos_tr[1].Rotate(new Vector3(360,0,0)*Time.deltaTime);
			
			if(chr.grd>0.5f)
			{
				looktohero(0,0.1f);
				if(gunok)
				{
					passbullet(0,10+Random.Range(0,3),2.5f);
				}
			}
			
			chr.movesct(6,2);
		}
		
			if(chr.sct>=5 && chr.sct<10)
			{
				pos_tr[25].rotation=Quaternion.Euler(0,0,chr.getZdir(pos_tr[25].position,chr.nearesthero_pos));
				pos_tr[26].rotation=Quaternion.Euler(0,0,chr.getZdir(pos_tr[26].position,chr.nearesthero_pos));
				
				if(guns[3].ok)
				{
					for(int i=0;i<7;i++)
					{
							// Each fan fires offsets of 13 to 31 degrees in steps of 3 on both
							// sides, leaving a 26-degree gap centred on the hero.
							passbullet_plusway(1,25,1,10+((i+1)*3));
							passbullet_plusway(1,25,1,-10+((i+1)*-3));
					}
				}
				if(guns[4].ok)
				{
					for(int i=0;i<7;i++)
					{
							passbullet_plusway(1,26,1,10+((i+1)*3));
							passbullet_plusway(1,26,1,-10+((i+1)*-3));
					}
				}
			}
		
		
		
		if(sct2==0)
		{
			
			pos_tr[2].gameObject.SetActive(false);
			pos_tr[3].gameObject.SetActive(false);
		}
		
		
		
		//boss
		teki_death_boss(5,4,6,new Vector3(3,4));
	}

	void excell_ko()
	{
		if(chr.sct==0 && chr.checkdandori(0))
		{
			firstpos=transform.localPosition;
		}
		// Re-anchored to firstpos plus chr.randXY's offset every frame, so the offsets never build
		// up.
		transform.localPosition=firstpos+chr.randXY(0.02f,-1);
		teki_death_pub();
		
	}



	void nailed()
	{
		if(chr.sct==0)
		{
			
		}
		if(chr.sct==1)
		{
		}
		
		
		pos_tr[0].Rotate(new Vector3(0,360,0)*0.1f*Time.deltaTime);
		
		
		teki_death_pub();
	}

	void boss_factory()
	{
		if(chr.sct==0 && animst.nowstate=="ok")
		{
			chr.movesct(1);
		}
		if(chr.sct==1)
		{
			if(chr.checkdandori(0))
			{
				pos_tr[10].gameObject.SetActive(true);
			}

			// A destroyed anchor 10 compares equal to null, which moves the sequence on and
			// activates anchor 11.
			if(pos_tr[10]==null){
				chr.movesct(2);
			}
		}
		if(chr.sct==2)
		{
			if(chr.checkdandori(0))
			{
				
				pos_tr[11].gameObject.SetActive(true);
			}
		}


		
		//boss
		teki_death_boss(1,0,6,new Vector3(3,4));
	}
	
	void boss_factory_ko_oya()
	{
		if(chr.sct==0 && chr.checkdandori(0))
		{
			transform.localPosition=new Vector3(0,2,0);

		}
		if(pos_tr[1]==null){Destroy(gameObject);}
	}
	
	void boss_factory_ko()
	{
		if(chr.sct==0)
		{
			if(chr.checkdandori(0))
			{
				firstpos=transform.localPosition;
				int pattern=enemy_move_pattern;
				// Pattern 0 starts 10 units up, 1 starts left and 2 starts right. The part waits
				// 10 s, then flies home at 20 units per second and snaps into place within about
				// 0.45 units.
				if(pattern==0){transform.Translate(0,10,0);}
				if(pattern==1){transform.Translate(-10,0,0);}
				if(pattern==2){transform.Translate(10,0,0);}
			}
			chr.movesct(1,10);
		}
		if(chr.sct==1)
		{
			chr.movesct(2);
		}
		if(chr.sct==2)
		{
			Vector3 defo=firstpos-transform.localPosition;
			transform.localPosition=transform.localPosition+(defo.normalized*20*Time.deltaTime);
			if(defo.sqrMagnitude<0.2f)
			{
				
				transform.localPosition=firstpos;
				chr.movesct(3);
			}
		}
		if(chr.sct==3)
		{
			//破片皿に投げる
			
			if(chr.grd>0.5f)
			{
				int pattern=enemy_move_pattern;
				Vector3 moverpm=new Vector3(0,0,0);
				if(pattern==0){moverpm.y=10;}
				if(pattern==1){moverpm.x=-10;}
				if(pattern==2){moverpm.x=10;}
				// After 0.5 s, anchor 3 is pushed in world space in the same direction the part
				// arrived from.
				pos_tr[3].Translate(moverpm*Time.deltaTime,Space.World);
			}
			chr.movesct(10,1);
		}

		teki_death_pub();
		
	}
	
	void bosswaker()
	{
		if(chr.sct==0 && chr.checkdandori(0))
		{
			// Sets the hero's gamestate to 8 and removes itself on its first state-0 pass.
			GameObject.Find("hero").GetComponent<ad_hero>().gamestate=8;
			Destroy(gameObject);
		}
	}
	void koware_parts()
	{
		if(enemytype=="koware"){teki_death_pub();}
		// Variants map to teki_death_pub arguments: koware_no uses effect anchor 1, the line
		// variants use the anchor's rotation, and koware_noline deactivates instead of destroying.
		if(enemytype=="koware_no"){teki_death_pub(1);}
		
		if(enemytype=="koware_line"){teki_death_pub(0,0,0,true);}
		if(enemytype=="koware_noline")
		{
			teki_death_pub(0,0,1,true);
		}
	
	}
	
	void eff_randombaku()
	{
		// Only counts bombgrd down and reloads it to gunrate.
		bombgrd-=Time.deltaTime;
		if(bombgrd<0){bombgrd=gunrate;}
	}

	void items()
	{
		//in about
		if(chr.sct==0)
		{
			// Picked up in two stages: it starts moving toward the hero within sqrt 3 units and is
			// collected within sqrt 0.5, then removed one second later.
			if(chr.nearesthero_kyori_sq<3){chr.movesct(1);}
		}
		
		//moveheroi
		if(chr.sct==1)
		{
			
			transform.Translate(chr.nearesthero_possa*10*Time.deltaTime);
			if(chr.nearesthero_kyori_sq<0.5f)
			{
				chr.movesct(2);
				anim.Play("gets");
			}
			
		}
		
		if(chr.sct==2)
		{
			Destroy(gameObject,1);
		}
	}
	void atarihantei_shoumetsu()
	{
		if(atarana_i)
		{	for(int i=0;i<hanteis_damage.Length;i++)
			{	
				if(hanteis_damage[i]!=null) hanteis_damage[i].gameObject.SetActive(false);
			}
			for(int i=0;i<hanteis_attack.Length;i++)
			{	if(hanteis_attack[i]!=null)hanteis_attack[i].gameObject.SetActive(false);
			}
			// Hitboxes come back once the object is below y 4.5, so enemies spawned above the
			// screen cannot be hit before they enter it.
			if(nowpos.y<4.5f)
			{
				atarana_i=false;
				for(int i=0;i<hanteis_damage.Length;i++)
				{	if(hanteis_damage[i]!=null)
					hanteis_damage[i].gameObject.SetActive(true);
				}
				for(int i=0;i<hanteis_attack.Length;i++)
				{	if(hanteis_attack[i]!=null)
					hanteis_attack[i].gameObject.SetActive(true);
				}
			}
		}
	}
	void clears()
	{
		// Touch-collected marker: plays "gets", then calls chr.movesct with 3 after 2 s.
		if(chr.sct==0 && chr.nearesthero_kyori_sq<0.5f)
		{
			chr.movesct(2);
			anim.Play("gets");
		}
		if(chr.sct==2 && chr.grd>2)
		{	chr.movesct(3);
		}
		
	}
}
