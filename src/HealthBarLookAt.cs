/*
 * Each frame turns this object so its forward axis points at the main camera's position.
 */
using UnityEngine;

public class HealthBarLookAt : MonoBehaviour {


    void Update()
    {
        transform.LookAt(Camera.main.transform);
    }
}
