using UnityEngine;

[ExecuteInEditMode]
public class ud_spawner_another : MonoBehaviour {
	public Transform another;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// This runs in edit mode, so the red link to another shows in the Scene view while the
		// stage is being placed.
		Debug.DrawLine (transform.position,another.position,Color.red);
	}
}
