using UnityEngine;

public class MouseAimCamera : MonoBehaviour {
	
	public GameObject target;
	public float rotateSpeed = 1.5f;
	Vector3 offset;
	
	
	// Use this for initialization
	void Start () {
		// Captured once in Start, so later changes to the spacing are not picked up.
		offset = target.transform.position - transform.position;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		float horizontal = target.transform.eulerAngles.y;
		Quaternion rotation = Quaternion.Euler(0, horizontal, 0);
		// Only the target's yaw turns the offset. The camera swings around the target horizontally
		// and ignores its pitch and roll.
		transform.position = target.transform.position - (rotation * offset);
		transform.LookAt(target.transform);

	}
}
