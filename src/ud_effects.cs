/*
 * Randomly tilts this object's z angle once at start and holds the optional kotei transform at
 * identity rotation each frame.
 */
using UnityEngine;

public class ud_effects : MonoBehaviour {
	public float randrol;

	public Transform kotei;
	private Quaternion koteirol;

	// Use this for initialization
	void Start () {
		Vector3 loTemp = transform.rotation.eulerAngles;
		loTemp.z += Random.Range(-randrol , randrol);
		transform.rotation = Quaternion.Euler(loTemp);
	}
	

	void Update () {
		if(kotei!=null){
			kotei.transform.rotation = Quaternion.identity;
		}
	}
}
