using UnityEngine;

public class Camera_Follow : MonoBehaviour {

	public GameObject Follower;
	public GameObject Player;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Closes 5 × deltaTime of the remaining gap each frame, about 8% per frame at 60 fps.
		this.gameObject.transform.position = Vector3.Lerp (this.gameObject.transform.position, Follower.transform.position, 5 * Time.deltaTime);
	}
}
