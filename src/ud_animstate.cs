using UnityEngine;

/// <summary>
/// Holds the state name that the object's animation reports through an animation event; readers
/// consume it by changing the string (nowstate += "_").
/// </summary>
public class ud_animstate : MonoBehaviour {
	public string nowstate;

	//アニメーションイベントから呼ばれる
	public void statechange (string statename) {
		nowstate = statename;
	}
}
