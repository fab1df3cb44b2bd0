// Stand-in for the effects and weapons assets (F3DFXController, F3DFXType, WeaponLauncher,
// Detonator, DetonatorForce). A shot is a ray from the weapon's object along its forward: what it
// hits is sent TakeDamage by message at its root. Explosions only say that they went off.
using UnityEngine;

public enum F3DFXType { Vulcan, SoloGun, Sniper, ShotGun, Seeker, RailGun, PlasmaGun, PlasmaBeam, PlasmaBeamHeavy, LightningGun, FlameRed, LaserImpulse, Missle }

public class F3DFXController : MonoBehaviour
{
    public F3DFXType DefaultFXType;
    public float Damage = 10f;
    /// <summary>True while a beam type is held on.</summary>
    public bool beamOn;

    public void Fire()
    {
        beamOn = DefaultFXType == F3DFXType.PlasmaBeam || DefaultFXType == F3DFXType.PlasmaBeamHeavy
            || DefaultFXType == F3DFXType.LightningGun || DefaultFXType == F3DFXType.FlameRed;
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit))
            hit.collider.transform.root.SendMessage("TakeDamage", Damage, SendMessageOptions.DontRequireReceiver);
    }

    public void Stop() { beamOn = false; }
}

public class WeaponLauncher : MonoBehaviour
{
    public float Damage = 50f;
    /// <summary>A projectile that, when set, lands where the shot hits and is told of the impact instead.</summary>
    public GameObject Missile;

    public void Shoot()
    {
        Debug.Log("[weapon] " + name + " fires a missile");
        RaycastHit hit;
        if (!Physics.Raycast(transform.position, transform.forward, out hit)) return;
        if (Missile == null)
            hit.collider.transform.root.SendMessage("TakeDamage", Damage, SendMessageOptions.DontRequireReceiver);
        else
            ((GameObject)Instantiate(Missile, hit.point, transform.rotation)).SendMessage("OnCollisionEnter", null, SendMessageOptions.DontRequireReceiver);
    }
}

public class Detonator : MonoBehaviour
{
    public bool exploded;
    void OnEnable() { exploded = true; Debug.Log("[detonator] explosion at " + transform.position); }
}

public class DetonatorForce : MonoBehaviour
{
    public bool applied;
    void OnEnable() { applied = true; }
}
