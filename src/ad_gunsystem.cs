/*
 * Serializable data holder: a fire rate, two timers and a ready flag.
 */
using UnityEngine;

[System.Serializable()]
public class ad_gunsystem{
  public float rate = 0.1f;
  public float grd = 0;
  public float gate = 0;
  public bool ok = false;
}
