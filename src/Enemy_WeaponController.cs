/*
 * Turns the AI controller's firing requests into effects. The AI sets enemyFiring and calls Fire;
 * Update then runs or stops the F3DFXController every frame. Beam, lightning and flame types fire
 * continuously while enemyFiring is true, and other types are rate-limited by FireRate. Missiles
 * go through a delayed WeaponLauncher shot, and GetFirePosition gives the matching muzzle for the
 * AI's sight-line ray.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Enemy_WeaponController : MonoBehaviour
{
    public bool enemyFiring;
    private float nextFireTime;
    public float FireRate;
    public Transform FireTransform;
    public Transform MissileTransform;
    public Enemy_AIController ref_EnemyAIController;
    public WeaponLauncher[] ref_WeaponLaunchers;
    public F3DFXController ref_F3DFXController;
    public F3DFXType FireType;
    public float plasmaBeamTime;
    bool firstTimeBean = true;

    void Start()
    {
        ref_F3DFXController.DefaultFXType = FireType;
    }

    // Update is called once per frame
    void Update()
    {
        FireScifiWeapon();
    }

    public Transform GetFirePosition()
    {
        // Missiles use MissileTransform when assigned; every other case, including a missile type
        // without it, falls back to FireTransform.
        Transform FirePos;
        if (FireType == F3DFXType.Missle)
        {
            if (MissileTransform != null)
            {
                FirePos = MissileTransform;
            }
            else
            {
                FirePos = FireTransform;
            }
        }
        else
        {
            FirePos = FireTransform;
        }
        return FirePos;
    }

    public void Fire()
    {
        // Fire itself only launches missiles. For other types it just sets the effect type, and
        // the shot happens in FireScifiWeapon while enemyFiring is true.
        if (FireType == F3DFXType.Missle)
        {
            if (MissileTransform != null)
            {
                StartCoroutine(FireMissile());
            }
            else
            {
                ref_F3DFXController.DefaultFXType = FireType;
            }
        }
        else
        {
            ref_F3DFXController.DefaultFXType = FireType;
        }
    }

    IEnumerator FireMissile()
    {
        // The shot leaves two seconds after Fire, from the first launcher only. StopAllCoroutines
        // on this component cancels it if it is still waiting.
        yield return new WaitForSeconds(2f);
        ref_WeaponLaunchers[0].Shoot();
    }

    void FireScifiWeapon()
    {
        if (enemyFiring)
        {
            switch (FireType)
            {
                case F3DFXType.PlasmaBeam:
                    ref_F3DFXController.Fire();
                    break;
                case F3DFXType.PlasmaBeamHeavy:
                    ref_F3DFXController.Fire();
                    break;
                case F3DFXType.LightningGun:
                    ref_F3DFXController.Fire();
                    break;
                case F3DFXType.FlameRed:
                    ref_F3DFXController.Fire();
                    break;
                default:

                    // Example: with FireRate 0.5 and the last shot at 10.0, the next fires on the
                    // first frame after 10.5; frames in between call Stop.
                    if (Time.time > nextFireTime + FireRate)
                    {
                        nextFireTime = Time.time;
                        ref_F3DFXController.Fire();
                    }
                    else
                    {
                        ref_F3DFXController.Stop();
                    }
                    break;
            }
        }
        else
        {
            enemyFiring = false;
            ref_F3DFXController.Stop();
        }
    }
}
