/*
 * Spins its object around its local up axis at speed degrees per second, independent of frame
 * rate.
 */
using UnityEngine;

public class Rotaion : MonoBehaviour {
	
	public float speed = 250.0f;
	
	void Start () {
	
	}
	
	
	void Update () {
		
		transform.Rotate(Vector3.up * Time.deltaTime * speed,Space.Self);
	}
}
