using UnityEngine;

/// <summary>
/// Empty component; attaching it adds no per-frame behaviour.
/// </summary>
public class ad_uvscroller_sin : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
