/*
 * Flies a debris sprite with a random look, heading and speed, slowing and falling each frame.
 * Once deathtime has passed, the sprite is destroyed, and the parent of its particle system is
 * unparented, stops emitting and is destroyed one second later.
 */
using UnityEngine;

public class ad_hahen : MonoBehaviour {
	
	public float spd=3;
	float grav;
	public float rol_rand_hanni;
	public float deathtime=1;
	float grd=0;

	public SpriteRenderer sprren;
	public Sprite[] ee;

	public ParticleSystem ko;
	//煙のオブジェクト
	// Use this for initialization
	void Start () {
		
		transform.rotation=Quaternion.Euler(0,0,transform.rotation.eulerAngles.z+Random.Range(-rol_rand_hanni,rol_rand_hanni));
		// Speed is picked between a quarter of the value and the full value, so the default gives
		// 0.75 to 3.
		spd=Random.Range(spd/4,spd);

		sprren.sprite=ee[Random.Range(0,ee.Length)];
	}
	
	 void Update(){
		Vector3 tro=transform.position;
		grd+=Time.deltaTime;
		//重力加速度的なやつ
		spd=Mathf.Max(1,spd-3*Time.deltaTime);
		// The fall speed grows by 2 per second until it reaches 6.
		grav=Mathf.Max(-6,grav-2*Time.deltaTime);
		if(grd>deathtime){
			//死ぬ前にパーティクルにだけなる
			if(ko!=null){
				Transform ok=ko.transform.parent;
				ko.enableEmission=false;
				ok.transform.parent=null;
				Destroy (ok.gameObject,1);
			}
			Destroy(gameObject);
		}
		tro.y+=grav*Time.deltaTime;
		
		transform.position=tro;
		
		transform.Translate(Vector3.right*spd*Time.deltaTime);
		
	}
}
