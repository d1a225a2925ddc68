/*
 * Waits until this object is on screen, then places a copy of spawnerobj at its position and
 * rotation and destroys itself.
 */
using UnityEngine;

public class ud_spawner : MonoBehaviour {

	public GameObject spawnerobj;
	float grade;
	public float continuousgrade=2;
	public Vector3 gamennnaipos=Vector3.zero;
	public float inhantei=100;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		gamennnaipos=Camera.main.WorldToScreenPoint(transform.position);
		// Visible means within inhantei pixels of the view; with 100 on a 1920-wide view, x from
		// -100 to 2020 passes.
		if(gamennnaipos.x >-inhantei && gamennnaipos.y >-inhantei && gamennnaipos.x<Camera.main.pixelWidth+inhantei && gamennnaipos.y<Camera.main.pixelHeight+inhantei){
			grade-=Time.deltaTime;
		// grade starts at 0, so the first frame in view already drops it below zero.
		if(grade<0){
			grade=continuousgrade;
			Instantiate(spawnerobj,transform.position,transform.rotation);
			Destroy(gameObject);
		}
		}
	}
}
