/*
 * Drives a short-lived effect object. Start schedules its destruction after autodeath seconds,
 * spawns the first prefab once when oya_kana is set, and plays the AudioSource on the scene object
 * named by sound_name. Each frame Update samples effpos and counts down the timers, then runs
 * either eff_oya, which emits the prefabs at a jittered pose, or eff_ko, which slows down and
 * moves.
 */
using UnityEngine;

public class ad_effects : MonoBehaviour {
		public float autodeath=2;
		public float gunrate=.2f;
		public float gunrate2=.2f;
		public float gunrate3=.2f;
		//銃１エフェクト
		public float spd=10;
		public Transform effpos;
		public GameObject[] oya_effpref;
		public int oya_efftype=0;
		public Vector3 oya_randhaba=Vector3.zero;
		public Vector3 oya_randhaba_rol=Vector3.zero;
		public bool oya_kana;
		//銃２エフェクト
		public Transform ko_sprit;
		public bool ko_lockrol;


		public string sound_name;
		float grd=0;
		float grd2=0;
		float grd3=0;
		float grd4=0;

		Vector3 pos;
		Vector3 rol;

	// Use this for initialization
	void Start () {
		//時間がたったら自壊
		if(autodeath>0){
			// A value of zero or less leaves the object alive.
			Destroy(gameObject,autodeath);
		}
		if(oya_kana){
			Instantiate(oya_effpref[0],transform.position,Quaternion.identity);
		}


		//音があっぷ
		if(sound_name!=string.Empty){
			GameObject.Find(sound_name).audio.Play();
		}

	}
	void eff_oya(){
			// Each axis offset is drawn uniformly within plus or minus the matching half-width.
			Vector3 randtra=new Vector3(Random.Range(-oya_randhaba.x,oya_randhaba.x),
			                            Random.Range(-oya_randhaba.y,oya_randhaba.y),
			                           Random.Range(-oya_randhaba.z,oya_randhaba.z));
		Vector3 randrol=new Vector3(Random.Range(-oya_randhaba_rol.x,oya_randhaba_rol.x),
			                            Random.Range(-oya_randhaba_rol.y,oya_randhaba_rol.y),
			                            Random.Range(-oya_randhaba_rol.z,oya_randhaba_rol.z));
		randtra+=pos;
		randrol+=rol;
		// The timers start at zero and Update subtracts deltaTime before this runs, so every slot
		// fires on the first frame and then again every gunrate seconds.
		if(grd<0 && oya_effpref[0]!=null){
			grd=gunrate;
				Instantiate(oya_effpref[0],randtra,Quaternion.Euler(randrol));
			}
		if(grd2<0 && oya_effpref[1]!=null){
			grd2=gunrate2;
			Instantiate(oya_effpref[1],randtra,Quaternion.Euler(randrol));
		}
		if(grd3<0 && oya_effpref[2]!=null){
			grd3=gunrate3;
			Instantiate(oya_effpref[2],randtra,Quaternion.Euler(randrol));
		}
		if(oya_efftype==0){
		transform.Translate(Vector3.right*spd*Time.deltaTime);
		}
	}

	void eff_ko(){
		if(ko_lockrol){
			ko_sprit.rotation=Quaternion.identity;
		}

		// Speed falls by 100 per second to a floor of 2, so a speed of 10 reaches 2 in 0.08
		// seconds.
		if(oya_efftype==0){
			//銃エフェクト
			decspd(100,2);
		}
			transform.Translate(Vector3.right*spd*Time.deltaTime);

	}

	void decspd(float dec=1,float lim=0){
		spd-=dec*Time.deltaTime;
		spd=Mathf.Max (spd,lim);
				}
	// Update is called once per frame
	void Update () {
		pos=effpos.position;
		rol=effpos.rotation.eulerAngles;
		grd-=Time.deltaTime;
		grd2-=Time.deltaTime;
		grd3-=Time.deltaTime;
		grd4-=Time.deltaTime;


		if(oya_kana){
			eff_oya();
		}
		
		if(!oya_kana){
			eff_ko();
		}
	}
}
