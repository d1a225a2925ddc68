/*
 * Each frame eases a stored camera position toward the target plus offset, optionally clamped in x
 * and y to the box from limitation[0] to limitation[1], keeping its own z. The child ko then gets
 * a random jitter sized by shake, which drains one unit per second.
 */
using UnityEngine;



public class ud_camera : MonoBehaviour
{
	
	public string targetname;	//カメラが追従するターゲット
	private Vector3 campos;	//ゲーム本来のカメラの位置を記憶しておく

	public Vector3 offset = new Vector3(1,2,0);
	public float spd = 5;//追従スピード倍率
	public bool limitation_enabled = true;
	public Vector3[] limitation = new Vector3[2];

	public Transform tgt;	//カメラのターゲットとなるゲームオブジェクト
	public Transform ko;	//カメラの子の位置を親のカメラと同じにするために

	//画面を揺らす
	public float shake;
	
	//フラッシュ画面
	public GameObject[] flashes;


	void  Start()
	{
		campos = transform.position;

		if (targetname != string.Empty)
		{
			tgt = GameObject.Find(targetname).transform;
		}
			
	}

	void Update()
	{
		if (tgt != null)
		{
			Vector3 axis = tgt.transform.position + offset;
			
			if (limitation_enabled)
			{
				axis.x = Mathf.Clamp (axis.x, limitation[0].x , limitation[1].x);
				axis.y = Mathf.Clamp (axis.y, limitation[0].y , limitation[1].y);
			}


			axis.z = campos.z;

				
			// axis now holds the remaining gap; under 0.005 squared it snaps, otherwise
			// spd*deltaTime of it is covered, so spd 5 at 60 fps closes about 1/12 per frame.
			axis -= campos;
			
			if (axis.sqrMagnitude < 0.005f)
			{
				campos += axis;
			}
			else
			{
				Vector3 movevec = axis * spd * Time.deltaTime;

				campos += movevec ;

			}


		}else{
			campos = transform.position;
		}



	
		if(shake > 0)
		{
			shake-= Time.deltaTime;
		}
		
		shake = Mathf.Max(shake, 0);
		

		Vector3 koreru = new Vector3(Random.Range(-shake, shake), Random.Range(-shake, shake), 0);

		koreru *= 0.3f;
	
		
		transform.position = campos;

		ko.transform.localPosition = koreru;
		
	}
	
	public void flaseh()
	{
		flashes[0].SetActive(true);
	}

		
}
