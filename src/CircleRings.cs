/*
 * Gives each ring one of four colours and a matching point value when it spawns. The integer
 * Random.Range(0, 4) excludes 4, so exactly one branch runs, for example 2 gives blue worth 250.
 */
using UnityEngine;

public class CircleRings : MonoBehaviour {

    [HideInInspector]
    public int RingPointsCounter;

	void Start () {

        int rand = Random.Range(0, 4);
        if (rand == 0)
        {           
            GetComponent<MeshRenderer>().materials[0].color = Color.red;
            RingPointsCounter = 150;
        }
        if (rand == 1)
        {
            GetComponent<MeshRenderer>().materials[0].color = Color.green;
            RingPointsCounter = 200;
        }
        if (rand == 2)
        {
            GetComponent<MeshRenderer>().materials[0].color = Color.blue;
            RingPointsCounter = 250;
        }
        if (rand == 3)
        {
            GetComponent<MeshRenderer>().materials[0].color = Color.cyan;
            RingPointsCounter = 300;
        }
	}	
}
