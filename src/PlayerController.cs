using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The player's robot. It moves on the input axes, takes damage by message and fails the level
/// once when its health runs out, and fires missiles while any are left.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public float Health = 100f;
    public float speed = 6f;
    public WeaponLauncher missileLauncher;

    [HideInInspector]
    public bool isDead;
    [HideInInspector]
    public bool playerMoved;
    [HideInInspector]
    public bool RobotIsIdle = true;
    [HideInInspector]
    public float horizontal;
    [HideInInspector]
    public float vertical;

    void Update()
    {
        if (isDead)
            return;
        horizontal = CrossPlatformInputManager.GetAxis("Horizontal");
        vertical = CrossPlatformInputManager.GetAxis("Vertical");
        if (horizontal != 0 || vertical != 0)
        {
            transform.Translate(new Vector3(horizontal, 0, vertical) * speed * Time.deltaTime, Space.World);
            playerMoved = true;
            RobotIsIdle = false;
        }
    }

    public void TakeDamage(float damage)
    {
        if (isDead)
            return;
        Health -= damage;
        if (Health <= 0)
        {
            Health = 0;
            isDead = true;
            Singleton<GameController>.Instance.ref_InGameController.LevelFailed();
        }
    }

    /// <summary>
    /// Missiles are counted as UIManager.UpdateMissileText counts them: the stored ones plus the
    /// level's own, which are used first.
    /// </summary>
    public void FireMissile()
    {
        InGameController level = Singleton<GameController>.Instance.ref_InGameController;
        if (PlayerPrefs.GetInt("TotalMissile") + level.TotalMissileForLevel <= 0)
        {
            level.ref_UIManager.NotEvenMissleOpen();
            return;
        }
        if (level.TotalMissileForLevel > 0)
            level.TotalMissileForLevel--;
        else
            PlayerPrefs.SetInt("TotalMissile", PlayerPrefs.GetInt("TotalMissile") - 1);
        missileLauncher.Shoot();
        level.ref_UIManager.UpdateMissileText();
    }
}
