/*
 * Drives the player on top of ud_chara. Each frame uniquerun handles the current chr.sct state,
 * then chr.run is called. In state 0 the hero walks, jumps and turns. Touching tagged triggers,
 * falling below y -4 or pressing R moves chr into states 5000 to 6000. In those states the active
 * model and shadow are hidden; all but 6000 also show a ragdoll. State 7000 is the goal. From the
 * death states a keyz of 1 reloads the scene, and the goal loads nextstage; both write time back
 * to chr.godde.
 */
using UnityEngine;

public class ys_hero : MonoBehaviour
{
	ud_chara chr;
	public GameObject[] hero_rag=new GameObject[3];
	public Transform laterol;
	public Animator[] anim;
	public GameObject hero_act,hero_shadow;
	public GameObject eff_die,clearmoji;
	public Sprite[] telop_moji=new Sprite[1];
	public SpriteRenderer telop;
	float nakamirol=90,nakamilaterol=90;
	public int localscore;
	public numberss scorenum;
	public float localtime;
	public numberss timenum;
	public Transform camm,target;
	public string nextstage;
	void Start ()
	{
		// ud_chara must be on the same object. localtime resumes from the stagetime that godde
		// keeps across a reload.
		chr=GetComponent<ud_chara>();
		localtime=chr.godde.stagetime;

	}
	
	void Update ()
	{
		// uniquerun runs first so chr.run sees this frame's changes to movement and gravity.
		uniquerun ();
		chr.run();
	}
	void uniquerun ()
	{
		rigidbody.WakeUp();
		if(chr.sct==0){
			if(chr.checkdandori(0,0)){
				telopstart(0);
			}
			// Lever x maps to world x and lever y to world z. Normalizing gives speed spd in every
			// direction, and zero input stays zero.
			chr.selfmoving =new Vector3(chr.godde.leverdir.x,0,chr.godde.leverdir.y).normalized*chr.spd;
			// An aerial of exactly -1 plays the landing sound and stand. Any negative value then
			// picks walk or stand from the lever.
			if(chr.aerial==-1){
				GameObject.Find("snd_chakuti").audio.Play();
				anim[0].Play("stand");
			}
			if(chr.aerial<0){
				if (chr.godde.leverdir.sqrMagnitude>0){
					anim[0].Play("walk");
				}
				if (chr.godde.leverdir.sqrMagnitude==0){
					anim[0].Play("stand");
				}
			}
			// A keyz of 1 while aerial is negative starts a jump by loading grav_jump into
			// grav_now.
			if(chr.aerial<0 && chr.godde.keyz ==1){
				chr.animplay_saisho(anim[0],"jump",0);
				chr.grav_now =chr.grav_jump;
				}
			// The 0.1 deadzone keeps the last facing near rest. Otherwise nakamirol closes 18*dt
			// of the shortest angle each frame; at 60 fps a 90 degree gap shrinks by 27 degrees.
			if(chr.godde.leverdir.sqrMagnitude >0.1f){
			nakamirol+=Mathf.DeltaAngle(nakamirol,-chr.godde.leverdir_float)*18*Time.deltaTime;
			chr.nakami.rotation=Quaternion.Euler(0,nakamirol,0);
			}
			// laterol follows at a sixth of that rate, so it trails the body's turn.
			nakamilaterol+=Mathf.DeltaAngle(nakamilaterol,nakamirol)*3*Time.deltaTime;
			
			laterol.rotation=Quaternion.Euler(0,nakamilaterol,0);
			// Stage time accumulates only in state 0.
			localtime+=Time.deltaTime;
		}
	// Falling below y -4 and pressing R apply only before any state of 5000 or above.
	if(chr.sct<5000){
		if(transform.position.y<-4){
				GameObject.Find("snd_water").audio.Play();
				chr.movesct(5500,0);
				}
			if(Input.GetKeyDown(KeyCode.R)){
				GameObject.Find("snd_death").audio.Play();
				chr.movesct(5900,0);
				
			}
		}
		// Each death state shares one setup: telop 7, gravity and self-motion off, model and
		// shadow hidden. Each shows a different hero_rag entry, except 6000, which shows none.
		if(chr.sct==5000 && chr.checkdandori(0,0)){
			telopstart(7);
			chr.grav_now =0;
			chr.grav_ity_on=false;
			chr.fall_and_land=false;
			chr.selfmoving=Vector3.zero;
			hero_act.SetActive(false);
			hero_shadow.SetActive(false);
			hero_rag[0].SetActive(true);
		}
		if(chr.sct==5500 && chr.checkdandori(0,0)){
			telopstart(7);
			chr.grav_now =0;
			chr.grav_ity_on=false;
			chr.fall_and_land=false;
			chr.selfmoving=Vector3.zero;
			hero_act.SetActive(false);
			hero_shadow.SetActive(false);
			hero_rag[3].SetActive(true);
			Vector3 golem=transform.position;
			golem.y=-3.5f;
			// Leaves an eff_die at water height -3.5 that is removed after 2 s.
			Destroy(Instantiate(eff_die,golem,Quaternion.identity),2);
			
		}
		
		if(chr.sct==5700 && chr.checkdandori(0,0)){
			telopstart(7);
			
			chr.grav_now =0;
			chr.grav_ity_on=false;
			chr.fall_and_land=false;
			chr.selfmoving=Vector3.zero;
			hero_act.SetActive(false);
			hero_shadow.SetActive(false);
			hero_rag[1].SetActive(true);
		}
		
		if(chr.sct==5900 && chr.checkdandori(0,0)){
			telopstart(7);
			
			chr.grav_now =0;
			chr.grav_ity_on=false;
			chr.fall_and_land=false;
			chr.selfmoving=Vector3.zero;
			hero_act.SetActive(false);
			hero_shadow.SetActive(false);
			hero_rag[2].SetActive(true);
		}
		
		if(chr.sct==6000 && chr.checkdandori(0,0)){
			telopstart(7);
			
			chr.grav_now =0;
			chr.grav_ity_on=false;
			chr.fall_and_land=false;
			chr.selfmoving=Vector3.zero;
			hero_act.SetActive(false);
			hero_shadow.SetActive(false);
		}
		// Across the death states the target jumps back 4 units when checkdandori(2,0) holds. It
		// then drifts 3 units/s along world -z while grd is under 6, and the camera follows it.
		if(chr.sct >=5000 && chr.sct<=6000){
			if(chr.checkdandori(2,0)){
			target.Translate(new Vector3(0,0,-4));
			}
		
			if(chr.grd<6){
			target.Translate(new Vector3(0,0,-1)*3*Time.deltaTime,Space.World);
			}
			// A keyz of 1 after grd passes 2 restarts the scene, saving localtime into stagetime
			// and counting one more death.
			if(chr.godde.keyz ==1&&chr.grd>2){
				chr.godde.stagetime=localtime;
				chr.godde.deathtime++;
				Application.LoadLevel(Application.loadedLevel );
			}
		}
		if(chr.sct==7000){
			if(chr.checkdandori(0,0)){
				telopstart(6);
				GameObject.Find("snd_goal").audio.Play();
				chr.grav_now =0;
				chr.grav_ity_on=false;
				chr.fall_and_land=false;
				chr.selfmoving=Vector3.zero;
				hero_act.SetActive(false);
				hero_shadow.SetActive(false);
				hero_rag[3].SetActive(true);
			}
			if(chr.checkdandori(1,0)){
				clearmoji.SetActive(true);
			}
			// After grd passes 4, the stage score and time are added to the totals. stagetime is
			// cleared so the next stage starts at zero, then nextstage loads.
			if(chr.grd>4){
				chr.godde.score+=localscore;
				chr.godde.entiretime+=localtime;
				chr.godde.stagetime=0;
				Application.LoadLevel(nextstage);
			}
			
			
			
			
		}
		// F7 and F8 flip the sign of invert_y and invert_x; F9 toggles joy_disable.
		if(Input.GetKeyDown(KeyCode.F7)){
			GameObject.Find("snd_rev").audio.Play();
			chr.godde.invert_y*=-1;
		}
		if(Input.GetKeyDown(KeyCode.F8)){
			GameObject.Find("snd_rev").audio.Play();
			chr.godde.invert_x*=-1;
		}
		if(Input.GetKeyDown(KeyCode.F9)){
			GameObject.Find("snd_rev").audio.Play();
			chr.godde.joy_disable =!chr.godde.joy_disable;
		}
		// Time is shown in hundredths: 12.345 s displays as 1234.
		scorenum.allnum=localscore;
		timenum.allnum=(int)(localtime*100);
		cameracont();
	}
	/// <summary>
	/// Moves camm toward a point with the target's z, the hero's x and y 0. It covers 7*dt of the
	/// gap each frame, about 12% at 60 fps.
	/// </summary>
	void cameracont ()
	{
		Vector3 tgp=target.position;
		tgp.y=0;
		tgp.x=transform.position.x;
		Vector3 golem=tgp-camm.position;
		camm.Translate(golem*Time.deltaTime*7);
		Vector3 tggoo=Vector3.zero;
		
		tggoo.y=tgp.x;
	}
	/// <summary>
	/// Restarts anim[1]'s start state from time 0 and shows telop_moji[num], so num must index that
	/// array.
	/// </summary>
	void telopstart(int num){
anim[1].Play("start",0,0.0f);
telop.sprite=telop_moji[num];
	}
	/// <summary>
	/// Contacts are ignored in states of 5000 or more, so only the first deadly or goal contact
	/// counts. Blade, lifter and grabb also send the touched collider's parent ud_chara into state
	/// 10.
	/// </summary>
	void OnTriggerEnter (Collider aite)
	{
		if(chr.sct>=5000){return;}
		if(aite.gameObject.tag =="enemy"){
				GameObject.Find("snd_death").audio.Play();
				chr.movesct(5000,0);
			}
			if(aite.gameObject.tag =="hantei_enemy"){
				GameObject.Find("snd_water").audio.Play();
				chr.movesct(5500,0);
			}
			if(aite.gameObject.tag=="blade"){
				GameObject.Find("snd_death").audio.Play();
				chr.movesct(5700,0);
				aite.transform.parent.gameObject.GetComponent<ud_chara>().movesct(10,0);
			}
			if(aite.gameObject.tag=="lifter"){
				GameObject.Find("snd_death").audio.Play();
				chr.movesct(5900,0);
				aite.transform.parent.gameObject.GetComponent<ud_chara>().movesct(10,0);
			}
			
			if(aite.gameObject.tag=="grabb"){
				GameObject.Find("snd_death").audio.Play();
				chr.movesct(6000,0);
				aite.transform.parent.gameObject.GetComponent<ud_chara>().movesct(10,0);
			}
				if(aite.gameObject.tag =="nancy"){
					chr.movesct(7000,0);
					GameObject.Find("truck_goal").GetComponent<Animator>().Play("start");
					// Parenting the ragdoll under the goal object makes it move with that object.
					hero_rag[3].transform.parent=aite.transform;
				}
	}
	
}
