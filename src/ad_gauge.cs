using UnityEngine;

/// <summary>
/// Start and Update are both empty, so this component has no runtime effect.
/// </summary>
public class ad_gauge : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
