/*
 * A collectible that shows one random model and spins. When the hero comes near, it homes in and
 * adds one to the hero's localscore.
 */
using UnityEngine;

public class ys_item : MonoBehaviour
{
	ud_chara chr;
	public GameObject[] itemgraph;
	Transform heroe;
	float homing;
	public GameObject nakami;
	void Start ()
	{
		chr=GetComponent<ud_chara>();
		// Random.Range with ints excludes 6, so itemgraph needs at least six entries.
		itemgraph[Random.Range(0,6)].SetActive(true);
	}
	
	void Update ()
	{
		uniquerun ();
		chr.run();
	}
		void uniquerun ()
	{
		
		nakami.transform.Rotate(new Vector3(0,360,0)*Time.deltaTime);
		if(heroe ==null){
			heroe=GameObject.Find("hero").transform;
		}
		if(heroe !=null){
			Vector3 probe =(heroe.position+new Vector3(0,1,0))- transform.position;
			// The pickup box is 1.2 on x and z and 1.5 on y around a point one unit above the
			// hero. homing below 0.5 lets the sound play once.
			if(Mathf.Abs(probe.x)<1.2f && Mathf.Abs(probe.y)<1.5f&&Mathf.Abs(probe.z)<1.2f && homing<0.5f){
			GameObject.Find("snd_get").audio.Play();
			homing=1;
			}
			if(homing >0){
				nakami.layer=15;
				transform.Translate(probe.normalized*chr.spd*Time.deltaTime);
				// Collected within about 0.71 units, since the squared distance must fall below
				// 0.5.
				if(probe.sqrMagnitude <0.5f){
					heroe.gameObject.GetComponent<ys_hero>().localscore++;
					Destroy(gameObject);
				}
			}
		}
	}
	
}
