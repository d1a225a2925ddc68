/*
 * Drives two blink effects on this sprite. While tenbyou counts down, the renderer is switched on
 * and off. While flabyou counts down, the material's _Tenmetsu colour pulses. flabyou is refilled
 * from affectchr every frame.
 */
using UnityEngine;

public class ud_tenmetsu : MonoBehaviour {
	GameObject tenmesh;
	public float tensec=0.06f;
	public float tenbyou;
	
	public float flasec=0.06f;
	public float flabyou;
	public Color flairo =new Color(1,0.5f,0,0);
	
	public ud_chara affectchr;
	SpriteRenderer sprr;
	float flayoko;
	void Start () {
		tenmesh = this.gameObject;
		sprr=GetComponent<SpriteRenderer>();

	}
	
	void Update ()
	{
		
		if (tenbyou > 0) {
			tenbyou -= Time.deltaTime;
			// On for the second half of each tensec period; with 0.06 it flips every 0.03 s.
			if (Time.time % tensec >= tensec * 0.5f) {
				tenmesh.renderer.enabled = true;
			}
			if (Time.time % tensec < tensec * 0.5f) {
				tenmesh.renderer.enabled = false;
			}
			// Turns the renderer back on if the countdown ends during an off phase.
			if (tenbyou < 0) {
				tenmesh.renderer.enabled = true;
			}
		}
		// Keeps flabyou at 0.2 while affectchr.sct is 5000 or more and its grd is below 0.03.
		if(affectchr.sct>=5000 && affectchr.grd <0.03f){
			flabyou=0.2f;	
		}
		// Each frame the flash time is at least affectchr.damaged_tenmetsu.
		flabyou=Mathf.Max(flabyou,affectchr.damaged_tenmetsu);
		if(flabyou>0){
			flabyou-=Time.deltaTime;
			float golem=0;
			// Alternates flairo between full and half strength.
			if (Time.time % flasec >= flasec * 0.5f) {
				golem=1;
			}
			if (Time.time % flasec < flasec * 0.5f) {
				golem=0.5f;
			}
			sprr.material.SetColor("_Tenmetsu", flairo *golem);
		}
		if(flabyou<=0){
			sprr.material.SetColor("_Tenmetsu",new Color(0,0,0,0));
		}
		// Clamping keeps both timers from going negative, so the next refill starts from zero.
		tenbyou=Mathf.Max (tenbyou,0);
		flabyou=Mathf.Max (flabyou,0);
	}
}
