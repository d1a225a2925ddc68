using UnityEngine;

/// <summary>
/// Runs in the editor too, so tgt must be assigned or every editor frame throws.
/// </summary>
[ExecuteInEditMode()]
public class okusucroll : MonoBehaviour {
  public Transform tgt;
  // Use this for initialization
  void Start () {
  
  }
  
  // Update is called once per frame
  void Update () {
    Vector3 tmppos = tgt.position;
    Vector3 poyoopos = tmppos;
    // Y and Z of the target are swapped, e.g. target (1,2,3) places this object at (1,3,2).
    poyoopos.y = tmppos.z;
    poyoopos.z = tmppos.y;
    transform.position = poyoopos;
  }
}
