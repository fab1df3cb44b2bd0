/*
 * Tracks an enemy's hit points and shows them on an optional fill bar. On the first drop to zero
 * it tells the enemy AI it died, hides the health display and starts the burn-out effect. A hit
 * that does not kill plays a random hit sound and, unless the AI is already in its attack state,
 * flags that the player is attacking.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealth : MonoBehaviour 
{
	public Image HealthBar;
	public float Health = 100.0f;
    public float TotalHealth = 100.0f;
	
	bool isDead = false;
    public float Armer;
    public AudioClip[] HitSound;

	public BurnOutShader ref_burnOutTexutre;

    public Enemy_AIController ref_EnemyAIController;

    public GameObject DisableHealth;

    void Awake()
    {
        // Health always starts at TotalHealth, so any inspector value for Health is overwritten.
        Health = TotalHealth;
    }

    public void TakeDamage(float damage)
    {
        

        Health -= damage;

        if (Health <=0)
        {
            // Clamped so the bar never shows a negative fill; isDead makes later lethal hits skip
            // Dead, so it runs once.
            Health = 0;
            if (!isDead)
            {
                Dead();
                isDead = true;
            }
        }
        else
        {
            if (HitSound.Length > 0)
            {
                AudioSource.PlayClipAtPoint(HitSound[Random.Range(0, HitSound.Length)], transform.position);
            }

            if (Health > 0)
            {
                if (ref_EnemyAIController.states != ENEMY_STATE.ATTACK)
                {
                    if (!isDead)
                    {
                        ref_EnemyAIController.PlayerAttacking = true;
                    }
                }
            }
        }

        if (HealthBar != null)
        {
            // Fill is the remaining fraction: TotalHealth 100 after a 30-damage hit gives 70 / 100
            // = 0.7.
            HealthBar.fillAmount = Health / TotalHealth;
        }
    }


    void Dead()
    {
        ref_EnemyAIController.Dead();

        DisableHealth.SetActive(false);

		// Uses the assigned BurnOutShader, else one on this object; with neither, no burn effect
		// starts.
		if (ref_burnOutTexutre == null)
        {
			if (gameObject.GetComponent<BurnOutShader>()) {
				ref_burnOutTexutre = GetComponent<BurnOutShader>();
				ref_burnOutTexutre.burnedMesh = true;
			}
		}
        else
        {
			ref_burnOutTexutre.burnedMesh = true;
		}

	}
}
