using UnityEngine;

public class ud_lasermeab : MonoBehaviour
{
	public float scl = 1;
	public Vector2 spd = new Vector3(1, 0);
	private Vector2 texoff = Vector2.zero;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		texoff += spd * Time.deltaTime;
		
		// Tiling follows the x scale, so a stretched laser repeats the texture; the offset scrolls
		// by spd per second.
		scl = transform.localScale.x;
		renderer.material.SetTextureScale("_MainTex", new Vector2(scl, 1));
		renderer.material.SetTextureOffset("_MainTex", texoff);
	}
}
