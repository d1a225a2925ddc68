/*
 * Drives a score pickup through states: 0 finds the hero and parents the pickup to yokoscroll, and
 * 1 drifts it with decaying speed while it falls and bounces off the side walls. Once the pickup
 * has existed 0.5 s and is near the hero, state 10 homes in. State 20 plays a sound, adds suten to
 * the score and destroys the pickup. Pickups that fall below y -7 are destroyed.
 */
using UnityEngine;

public class ad_items:MonoBehaviour{
	public ud_god godde;
	
	public Transform tgt;
	int state;
	public float spd = 3;
	public float absospd = 3;
	public float absokyori = 4;
	bool sesshoku;
	public int suten = 10;
	float byou;
	
	public Vector3 firstvec;
	public Transform nakami;
	float rotspd = 4;
	
	void Start(){
		if(godde == null){
			godde = GameObject.Find("god").GetComponent<ud_god>();
		}
	}
	void Update(){
		byou+=Time.deltaTime;
		// Spin decays by 5 turns per second down to a floor of 0.2 turns per second.
		rotspd = Mathf.Max(rotspd - 5*Time.deltaTime, 0.2f);
		nakami.Rotate(new Vector3(0,0,rotspd*360)*Time.deltaTime);
		
		
		Vector3 vecner = transform.position;
		Vector3 eularner = transform.rotation.eulerAngles;
		
		
		if(state == 0){
			tgt = GameObject.Find("hero").transform;
			transform.parent = GameObject.Find("yokoscroll").transform;
			state = 1;
		}
		
		
		if(state == 1){
			
			if(spd >0f) {
				spd -=3*Time.deltaTime;
				if(spd < 0){
					spd = 0;
				}
			}
			
			if(byou>0.5f && sesshoku == false){
				Vector2 aida =tgt.position-transform.position;
				// This compares squared distance, so absokyori 4 means within 2 units.
				if(aida.sqrMagnitude < absokyori){
					sesshoku = true;
				}
			}
			
			if(byou>0.5f && sesshoku == true){
				state = 10;
			}
			
			vecner += transform.TransformDirection(Vector3.right)*spd*Time.deltaTime;
			
			vecner.y += -5*Time.deltaTime;
			
			if(vecner.y < -7){
				Destroy(gameObject);
			}
			
			// The walls at x ±3.5 mirror the heading; for example, 30 degrees becomes 150.
			float miginori = 3.5f;
			if(vecner.x > miginori){
				vecner.x = miginori;
				eularner.z = 180-eularner.z;
			}
			if(vecner.x < -miginori){
				vecner.x = -miginori;
				eularner.z = 180-eularner.z;
			}
			
			transform.position = vecner;
			transform.rotation = Quaternion.Euler(eularner);
		}


		if(state == 10){
		
			Vector3 tgk = tgt.position-vecner;
			vecner += tgk.normalized*absospd*Time.deltaTime;
			// Speed grows 0.1% per frame and never drops below 10.
			absospd*= 1.001f;
			absospd = Mathf.Max(absospd,10);
			transform.position = vecner;
			
			
			if(tgk.sqrMagnitude < 0.15f){
				state = 20;
			}
		}
		
		
		if(state == 20){
			GameObject.Find("snd_item").audio.Play();
			godde.getscore(suten);
			Destroy(gameObject);
		}
	}
}
