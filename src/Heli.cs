/*
 * SetRotaion resets the object's rotation relative to its parent to zero.
 */
using UnityEngine;

public class Heli : MonoBehaviour {
	void Start () {
		
	}
	
	void Update () {
	
	}

    public void SetRotaion()
    {
		gameObject.transform.localRotation = Quaternion.Euler(0,0,0);
    }
}
