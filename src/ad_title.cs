/*
 * When chr.godde.keyz equals 1, resets zanki to 2 and score to 0, then loads scene ad_stage01.
 */
using UnityEngine;

public class ad_title : MonoBehaviour {
  public ud_chara chr;

  void Start () {
    chr = GetComponent<ud_chara>();
  }
  
  // Update is called once per frame
  void Update () {
    if(chr.godde.keyz == 1){
      chr.godde.zanki = 2;
      chr.godde.score = 0;
      Application.LoadLevel("ad_stage01");
    }
  }
}
