/*
 * Plays the audio of a scene object found by name, or removes this object.
 */
using UnityEngine;

public class ud_soundevent : MonoBehaviour
{
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}



	public void playsnd (string namae)
	{
		GameObject.Find (namae).audio.Play ();
	}

	public void dest ()
	{
		Destroy (gameObject);
	}
}
