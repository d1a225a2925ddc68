/*
 * Launches the ragdoll with x randomised within plus or minus vecto.x, and z between 0 and
 * vecto.z.
 */
using UnityEngine;

public class ys_rag : MonoBehaviour
{
	public Vector3 vecto=Vector3.zero;
	void Start ()
	{
		vecto.x=Random.Range(-vecto.x,vecto.x);
		vecto.z=Random.Range(0,vecto.z);
		rigidbody.velocity=vecto;	
	}
	
	void Update ()
	{
	
	}
}
