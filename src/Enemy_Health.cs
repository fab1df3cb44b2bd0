/*
 * Tracks an enemy's health: each hit lowers it, a surviving hit plays a random sound, and an
 * optional slider shows the result.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enemy_Health : MonoBehaviour
{
    public Slider HealthSlider;
    public float Health = 100f;
    public float Armer = 0f;
    public AudioClip[] HitSound;

    public void TakeDamage(float damage)
    {
        Health -= damage;
        Debug.Log("health" + Health);
        // A hit leaving 0 or less kills; a negative result is clamped to 0.
        if (Health <= 0f)
        {
            Health = 0f;
            Dead();
        }
        else
        {
            // The int Random.Range excludes its upper bound, so the index stays within the array.
            if(HitSound.Length > 0)
                AudioSource.PlayClipAtPoint(HitSound[Random.Range(0, HitSound.Length)], transform.position);
        }
        // Shows the clamped value, so 30 damage at 20 health shows 0.
        if (HealthSlider != null)
        {
            HealthSlider.value = Health;
        }
    }
    void Dead()
    {

    }
}
