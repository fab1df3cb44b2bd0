using UnityEngine;

/// <summary>
/// Scores a level from its robots by kind, with the totals InGameController takes from the level's
/// spawner.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    public int attackerPoints = 100;
    public int idleRobotPoints = 50;
    public int heavyRobotPoints = 200;

    public int GetTotalScore()
    {
        InGameController level = Singleton<GameController>.Instance.ref_InGameController;
        return level.totalAtacker * attackerPoints + level.totalIdleRobot * idleRobotPoints + level.totalHavyRobot * heavyRobotPoints;
    }
}
