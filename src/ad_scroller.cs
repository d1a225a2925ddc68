/*
 * Each frame places the horizontal layer at minus one fifth of the hero's x and moves the vertical
 * layer by spd per second.
 */
using UnityEngine;

public class ad_scroller:MonoBehaviour{
	public Transform targets;
	public Transform yokosc;
	public Transform tatesc;
	public float spd = -2;
	void Start(){
		targets = GameObject.Find("hero").transform;
	}
	void Update(){
		Vector3 chpos = yokosc.position;
		chpos.x = -(targets.position.x)*0.2f;
		yokosc.position = chpos;
		
		Vector3 chpos2 = tatesc.position;
		chpos2.y += spd*Time.deltaTime;
		tatesc.position = chpos2;
	}
}
