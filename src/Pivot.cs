/*
 * Each frame places this object height above Pelvis, using an offset fixed in Start, so later
 * changes to height have no effect. For an enemy it also turns toward Pelvis's rotation by at most
 * 2 degrees per frame.
 */
using UnityEngine;

public class Pivot : MonoBehaviour
{
    public Transform Pelvis;
    public float height = 0.1f;
    public float distance;
    Vector3 offsetX;

    public bool isEnemy;
    // Use this for initialization
    void Start()
    {
        offsetX = new Vector3(0, height, 0);
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = Pelvis.transform.position + offsetX;

        if (isEnemy)
        {
           transform.rotation =Quaternion.RotateTowards(transform.rotation,Pelvis.rotation,2);
            
        }

    }
}
