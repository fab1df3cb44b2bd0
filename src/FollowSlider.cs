using UnityEngine;

/// <summary>
/// Keeps this object facing the target every frame.
/// </summary>
public class FollowSlider : MonoBehaviour {

	public Transform target;

	// Update is called once per frame
	void Update () {
		// LookAt needs target to be assigned.
		transform.LookAt (target);
	}
}
