/*
 * Enemy behaviour chosen by the enemytype string, run each frame before chr.run. togebou and
 * rollblade only spin pos_tr[0]. inu is a state machine on chr.sct: it waits, turns toward the
 * nearest hero, charges and bites.
 */
using UnityEngine;

public class ys_teki : MonoBehaviour
{
	ud_chara chr;
	
	public string enemytype;
	public Transform[] pos_tr=new Transform[1];
	public Animator[] anim=new Animator[1];
	public GameObject eff_die;
	void Start ()
	{
		chr=GetComponent<ud_chara>();
	}
	
	void Update ()
	{
		uniquerun ();
		chr.run();
	}
	
	void uniquerun ()
	{
		// An unmatched type string adds nothing, so only chr.run acts.
		if(enemytype=="togebou"){
			togebou();
		}
		
		if(enemytype=="rollblade"){
			rollblade();
		}
		if(enemytype=="inu"){
			inu();
		}
	}
	
	void rollblade ()
	{
		// rollblade makes spd full turns per second around y; togebou makes one turn per second
		// around z.
		pos_tr[0].Rotate(new Vector3(0,360,0)*chr.spd*Time.deltaTime);
	}
	void togebou ()
	{
		pos_tr[0].Rotate(new Vector3(0,0,360)*Time.deltaTime);
	}
	void inu ()
	{
		anim[0].SetInteger("sct",chr.sct);
		if(chr.sct==0){
			if(chr.checkdandori (0,0)){
				chr.selfmoving=Vector3.zero;
				anim[0].Play("wait");
			}
			// Wakes when the nearest hero is within 10 units, compared as squared distances.
			if(chr.nearesthero_kyori_sq<10*10){
				chr.movesct(1,0);
			}
		}
		if(chr.sct==1){
			if(chr.checkdandori (0,0)){
				chr.selfmoving=Vector3.zero;
				GameObject.Find("snd_gururu").audio.Play();
			}
			Vector3 golem=transform.rotation.eulerAngles;
	
			
		
// Turns at most 180 degrees per second toward getYdir's direction to the hero plus 90.
float	probe =chr.getYdir(transform.position,chr.nearesthero_pos)+90;
				golem.y=Mathf.MoveTowardsAngle(golem.y,probe,180 *Time.deltaTime);
			transform.rotation=Quaternion.Euler(golem);
			chr.movesct(5,1.5f);
		}
		if(chr.sct==5){
			if(chr.checkdandori (0,0)){
				GameObject.Find("snd_wanwan").audio.Play();
				anim[0].Play("run");
			}
			// Charges along its own facing at speed spd.
			chr.selfmoving=transform.TransformDirection(Vector3.forward)*chr.spd;
			chr.movesct(0,0.8f);
		}
		// ys_hero's contact handler sends a touched collider's parent into state 10; here that
		// stops the enemy, plays bite and enables pos_tr[0].
		if(chr.sct==10 && chr.checkdandori(0,0)){
			chr.selfmoving=Vector3.zero;
			anim[0].Play("bite");
			pos_tr[0].gameObject.SetActive(true);
		}
		// Dropping below y -6 stops the growl and bark sounds and plays the fall sounds. It then
		// leaves a 2-second splash at y -3.5 and removes the enemy.
		if(transform.position.y <-6){
				GameObject.Find("snd_wanwan").audio.Stop();
				GameObject.Find("snd_gururu").audio.Stop();
				GameObject.Find("snd_kyain").audio.Play();
				GameObject.Find("snd_water").audio.Play();
				Vector3 golem=transform.position;
					golem.y=-3.5f;
				Destroy(Instantiate(eff_die,golem,Quaternion.identity),2);
				
				Destroy(gameObject);
			}
		
	}
}
