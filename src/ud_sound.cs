/*
 * Scales an AudioSource's volume from the ud_god on the object named god, using sound-effect,
 * voice or BGM volume for korebgm 0, 1 or 2. BGM objects survive scene loads; at start one
 * destroys itself when a readyexist BGM has the same kyokuid and destroys readyexist BGMs with
 * other ids. Looping jumps playback back to loopin once it passes loopout.
 */
using UnityEngine;

public class ud_sound : MonoBehaviour {

	public int korebgm;
	public bool readyexist;
	public int kyokuid;
	private ud_god glb;

	public bool looping;
	public float loopin = 7.109f;
	public float loopout = 74.122f;
	public float looptest = 60.0f;



	//rand
	public bool randompitch;
	public float[] randomhaba = new float[2];

	//vols
	private float initvol = 1;
	private float nowvol=0.2f;
	private float pastvol=0.2f;
	private float initpitch = 1;


	void Start () {
		glb = GameObject.Find("god").GetComponent<ud_god>();
		initvol = gameObject.audio.volume;
		initpitch = gameObject.audio.pitch;
		editvol();
		if(korebgm==2){
			DontDestroyOnLoad(gameObject);
			var ss = FindObjectsOfType(typeof(ud_sound)) as ud_sound[];
			for(int i=0 ; i<ss.Length ; i++){
				if(ss[i].korebgm==2 && ss[i].readyexist){
					if(ss[i].kyokuid == kyokuid){
						Destroy(gameObject);
					}
					if(ss[i].kyokuid != kyokuid){
						Destroy(ss[i].gameObject);
					}
				}
			}
			readyexist=true;
		}
	}

	public void sndplay(Vector3 pos){
		if(randompitch){
			gameObject.audio.pitch = Random.Range(randomhaba[0],randomhaba[1]);
		}
		transform.position = pos;
		audio.Play();
	}

	void editvol(){
		if(korebgm==0){
			nowvol = initvol*glb.sevol;
		}
		if(korebgm==1){
			nowvol = initvol*glb.voicevol;
		}
		if(korebgm==2){
			nowvol = initvol*glb.bgmvol;
		}
		// Writes the volume only when it changed; since pastvol starts at 0.2, a first computed
		// value of exactly 0.2 is not written.
		if(nowvol!=pastvol){
			pastvol = nowvol;
			gameObject.audio.volume = nowvol;
		}

	}

	void loop(){
		if(gameObject.audio.time > loopout){
			gameObject.audio.time = loopin;
		}
	}


	void Update () {
		editvol();
		if(looping){
			loop();
		}
	}
}
