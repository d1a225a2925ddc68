/*
 * Runs in edit mode too, making this object follow the positions transform with a scaled depth and
 * offset, optionally resetting rotation, mirroring x scale when the target faces backward, and
 * shading a SpriteRenderer by depth.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ud_parts : MonoBehaviour {

	public Transform positions;
	public bool pos_ok = true;
	public Vector3 pos_offset = Vector3.zero;
	public float posz_bai = 4f;

	public bool rot_ok;
	public Vector3 rotates;

	public bool sin_ok;
	public float sinfast = 3f;
	private float sinyoko;
	public float sinoffset;

	public Vector3 scl = Vector3.one;

	public Vector3 oyarol;
	public bool xkaitenrev;

	public bool colorOK;
	public float color_kijun;
	public float color_kijun_opac = 0.25f;


	// Use this for initialization
	void Start () {
		scl = transform.localScale;
	}

	public float GetAim(Vector2 p2){
		float x = p2.x;
		float y = p2.y;
		float rag = Mathf.Atan2(y,x);
		return rag * Mathf.Rad2Deg;
	}


	// Update is called once per frame
	void Update () {
		if(pos_ok){
			// A missing target also skips the rotation, flip and color steps below.
			if(positions==null)return;		
			var pp = positions.position;
			// Example: target z 2 with posz_bai 4 gives z 8 before pos_offset is added.
			pp.z *= posz_bai;
			transform.position = pp + pos_offset;
		}

		if(rot_ok){
			transform.rotation = Quaternion.Euler(0,0,0);
		}

		if(xkaitenrev){
			oyarol = positions.rotation.eulerAngles;
			Vector3 loTemp = scl;
			if(oyarol.y>90 && oyarol.y<270){
				loTemp.x *= -1;
			}
			transform.localScale = loTemp;
		}

		if(colorOK){
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			float col = 1f;
			// Example: z 2 above color_kijun at 0.25 gives 1.5; results below 0.2 are raised to
			// 0.2.
			col = 1f + (transform.position.z - color_kijun) * color_kijun_opac;
			col = Mathf.Max(col, 0.2f);
			sr.color = new Color(col, col, col, 1f);
		}

	}

}
