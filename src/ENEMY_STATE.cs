/// <summary>
/// The attacker's states: Initial waits for the start, CHASE runs at the target, ATTACK fires,
/// IDLE looks for a new spot and ChangePosition moves to it.
/// </summary>
public enum ENEMY_STATE
{
    Initial,
    CHASE,
    IDLE,
    ATTACK,
    ChangePosition
}
