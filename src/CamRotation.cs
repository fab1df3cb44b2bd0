/*
 * Exposes orbit settings (a center transform, axis, radius and two speeds) as Inspector fields;
 * Start and Update run no code.
 */
using UnityEngine;

public class CamRotation : MonoBehaviour {

	GameObject cube;

    public Transform center;
    public Vector3 desiredPosition;
    public Vector3 axis = Vector3.up;
    public float radius = 2.0f;
    public float radiusSpeed = 0.5f;
    public float rotationSpeed = 80.0f;
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
			
	}

}
