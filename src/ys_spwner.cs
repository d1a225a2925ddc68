/*
 * Creates the first prefab_spwn entry here once, unrotated.
 */
using UnityEngine;

public class ys_spwner : MonoBehaviour 
{

	public GameObject[] prefab_spwn=new GameObject[1];
	void Start ()
	{
		Instantiate(prefab_spwn[0],transform.position,Quaternion.identity);		
	}
}
