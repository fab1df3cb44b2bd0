/*
 * On Start it moves the player to the spawn point of the level chosen by InGameController, points
 * the arrow script at that level's target, and then enables the player's NavMeshAgent. PlayerPos
 * and ArrowLookAt share the zero-based level index.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

    public GameObject[] levels;
    public GameObject Player;
    public Transform[] PlayerPos;
    public NavMeshAgent PlayerNavMesh;
    public Transform[] ArrowLookAt;


    public ArrowTargetScript ref_ArrowScript;



    void Awake()
    {

        if (ref_ArrowScript == null)
        {
            ref_ArrowScript = FindObjectOfType<ArrowTargetScript>();
        }
    }
    // Use this for initialization
    void Start () {
        ChangePlayerPosition();
    }

    void ChangePlayerPosition()
    {
        int LevelNumber = Singleton<GameController>.Instance.ref_InGameController.CurrentLevelNumber;

        Player.gameObject.transform.position = PlayerPos[LevelNumber].position;
        ref_ArrowScript.LookAtTarget = ArrowLookAt[LevelNumber];
        PlayerNavMesh.enabled = true;
    }
}
