/*
 * Holds stage positions and enemy prefabs. At start it finds the object named hero and keeps its
 * transform.
 */
using UnityEngine;


public class sa_stages : MonoBehaviour {
	
	// プレイヤー位置
	public Transform hero_pos;
	
	// 現在地
	public int nowpos;
	
	// 場所
	public Transform[] pos_tr;
	
	// 敵
	public GameObject[] enemy_pref;
	
	private float grd;
	
	// ヒーローを見つける
	void Start () {
		hero_pos = GameObject.Find("hero").transform;
	}
	
	void Update () {
		
		// 敵のリスト
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
	}
}
