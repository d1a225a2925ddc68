/*
 * Passes a named play request to the matching child's ud_sound component.
 */
using UnityEngine;
using System.Collections.Generic;

public class ud_soundmanager : MonoBehaviour
{
	public List<ud_sound> sndlist;
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}

	public void sndplay (string sndname, Vector3 sndpos)
	{
		// A name with no matching child is ignored, so nothing plays.
		Transform child = transform.FindChild (sndname);
		if (child != null) {
			child.gameObject.GetComponent<ud_sound> ().sndplay (sndpos);
		}
	
	}


}
