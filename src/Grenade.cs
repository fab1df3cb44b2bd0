/*
 * On any collision, scans colliders within 5 units. Player-tagged objects receive 10 damage, and
 * every non-Enemy collider triggers detaching and enabling the explosion object and destroying the
 * grenade.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{
    public GameObject explosionObj;
    float Damage = 10f;

    void Start ()
    {
	
	}

    void OnCollisionEnter()
    {      
        foreach (Collider collision in Physics.OverlapSphere(transform.position, 5))
        {
            // Enemies in the blast are skipped; they take no damage from it.
            if (collision.gameObject.transform.tag.Equals("Enemy"))
            {
                continue;
            }
            else if (collision.gameObject.transform.tag.Equals("Player"))
            {
                // Sent to the root so a handler anywhere up the hierarchy receives it.
                // DontRequireReceiver avoids an error when none exists.
                collision.gameObject.transform.root.SendMessage("TakeDamage", Damage, SendMessageOptions.DontRequireReceiver);
            }

            explosionObj.gameObject.transform.parent = null;
            explosionObj.GetComponent<Detonator>().enabled = true;
            explosionObj.GetComponent<DetonatorForce>().enabled = true;
            // Destroy is deferred to the end of the frame, so the loop continues over the
            // remaining colliders.
            Destroy(gameObject);
        }
        return;
    }	
}
