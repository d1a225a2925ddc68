/*
 * Scrolls the main texture offset by spd per second, optionally adding a sine sway of up to 0.3
 * horizontally and 0.1 vertically.
 */
using UnityEngine;

public class ad_uvscroller : MonoBehaviour {
  Vector2 texoff = Vector2.zero;
  Vector2 texoff_wave = Vector2.zero;
  public Vector2 spd = new Vector3(1,0);
  public bool wave;
  
  // Update is called once per frame
  void Update () {
    texoff += spd*Time.deltaTime;
    if(wave == true){
      texoff_wave.x = Mathf.Sin(Time.time)*0.3f;
      texoff_wave.y = Mathf.Sin(Time.time*2)*0.1f;
    }
    renderer.material.SetTextureOffset("_MainTex",texoff+texoff_wave); //オフセット値の設定
  }
}
