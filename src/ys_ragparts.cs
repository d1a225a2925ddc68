/*
 * When centerbody is set, the first drop below y -3.5 spawns a 2-second eff_die at that height and
 * plays the water sound.
 */
using UnityEngine;

public class ys_ragparts : MonoBehaviour 
{

	public bool centerbody;
	public GameObject eff_die;
	bool isplayed;
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
		if(centerbody){
			if(transform.position.y <-3.5f && !isplayed){
				Vector3 golem=transform.position;
				golem.y=-3.5f;
				Destroy(Instantiate(eff_die,golem,Quaternion.identity),2);
				GameObject.Find("snd_water").audio.Play();
				isplayed=true;
			}	
		}
	}
}
