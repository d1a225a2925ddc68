using UnityEngine;

[ExecuteInEditMode]
public class ud_camera_back : MonoBehaviour {

	public Transform maincam;
	public float bai = 0.5f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Runs in edit mode too, so the background follows in the scene view; with bai 0.5 a main
		// camera at (10,4,-10) puts this at (5,2,-5).
		transform.position = maincam.position*bai;
	}
}
