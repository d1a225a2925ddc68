/*
 * Runs a dialogue sequence. chr.sct is the index into kaiwa_naiyou, and each entry picks a face
 * sprite and which side shows it. keyz advances to the next index. Past the last entry both faces
 * are hidden and kurai plays "end".
 */
using UnityEngine;

public class sa_kaiwa : MonoBehaviour {
	
	// インスペクタ名
	private ud_chara chr;
	private ud_camera camm;
	private sa_gamemaster mast;
	
	// 内容
	public int bigwindow; // 会話が大きい
	public Animator kurai;
	
	// 顔
	public SpriteRenderer heroface;
	public SpriteRenderer enemyface;
	
	// 会話内容
	public kaiwasequence[] kaiwa_naiyou = new kaiwasequence[3];
	
	// リンク
	void Start () {
		chr = GetComponent<ud_chara>();
		camm = GameObject.Find("camera_control").GetComponent<ud_camera>();
		mast = GameObject.Find("gamemaster").GetComponent<sa_gamemaster>();
	}
	
	// 曖昧だｗ
	void Update () {
		
		// ユニーク
		uniquerun();
		
		// 移動用関数
		chr.run();
	}
	
	// 顔の表示とかを設定する
	void uniquerun(){
		
		// 現在の状態
		int ns = 0;
		ns = chr.sct;
		
		// 要素数
		if(ns<kaiwa_naiyou.Length){
			
			// 左顔
			if(kaiwa_naiyou[ns].facenum==0){
				heroface.enabled = true;
				enemyface.enabled = false;
				
				heroface.sprite = kaiwa_naiyou[ns].spr_kao;
			}
			// A facenum other than 0 or 1 leaves both renderers as they were.
			if(kaiwa_naiyou[ns].facenum==1){
				heroface.enabled = false;
				enemyface.enabled = true;
				
				enemyface.sprite = kaiwa_naiyou[ns].spr_kao;
			}
			
			
			
			// Advancing needs keyz to be 1 and grd past 0.1, so one press cannot skip several
			// lines at once.
			if(chr.godde.keyz==1 && chr.grd>0.1f){
				chr.movesct(chr.sct+1);
			}
		}
		
		
		// もうないor押す
		if(ns>=kaiwa_naiyou.Length){
			heroface.enabled = false;
			enemyface.enabled = false;
			kurai.Play("end");
		}
		
	}
	
}

/// <summary>
/// One dialogue line: facenum 0 shows the sprite on the hero side and 1 on the enemy side.
/// </summary>
[System.Serializable]
public class kaiwasequence {
	public int facenum;
	public Sprite spr_kao;
	public string bunshou = "test";
}
