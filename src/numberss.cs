using UnityEngine;

/// <summary>
/// Number display: shows allnum in the TextMesh of its GameObject.
/// </summary>
public class numberss : MonoBehaviour {
	public int allnum;
	TextMesh moji;

	void Start () {
		moji = GetComponent<TextMesh>();
	}

	// Written in LateUpdate, so a value set in any Update shows in the same frame.
	void LateUpdate () {
		moji.text = allnum.ToString();
	}
}
