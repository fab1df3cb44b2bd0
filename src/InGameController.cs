/*
 * Runs one level's enemy bookkeeping. Awake registers this instance on the GameController
 * singleton, resolves the level index, activates that level object and takes its EnemySpawner, and
 * Start then totals the spawner's enemy counts. Each EnemyDie updates the remaining-enemy text and
 * lets the spawner check its next-wave threshold. Once deaths reach the total, it reports the
 * level as completed.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameController : MonoBehaviour
{

	public int DeadCount;
	public int testingLevelNo;
	public int TotalEnemyLeft;
    public int CurrentLevelNumber;
    public bool LoadThisLevel;
    public int TotalEnemies;
    
    public LevelManager levelManger;
    public EnemySpawner enemySpawner; 

    [HideInInspector]
    public int totalAtacker;
    [HideInInspector]
    public int totalIdleRobot;
    [HideInInspector]
    public int totalHavyRobot;

    public UIManager ref_UIManager;
	public MouseLooking_TC ref_MouseLooking;

	public Text TotalEnemyText;

    [HideInInspector]
    public bool isMissionCompleted;

    public int[] levelMissile;

    [HideInInspector]
    public int TotalMissileForLevel;


    void Awake()
    {
        // Registered first, since other components reach this controller through the singleton,
        // and LevelManager reads CurrentLevelNumber from it in its Start.
        Singleton<GameController>.Instance.ref_InGameController = this;


        if (levelManger == null)
        {
            levelManger = FindObjectOfType<LevelManager>();
        }

        if(ref_UIManager == null)
        {
            ref_UIManager = FindObjectOfType<UIManager>();
        }

        if (!LoadThisLevel)
        {
            CurrentLevelNumber = Singleton<GameController>.Instance.SelectedLevel;
            if (CurrentLevelNumber > 0)
            {
                // SelectedLevel is treated as 1-based: 3 becomes index 2, while 0 stays 0. With
                // LoadThisLevel set, the inspector index is used as is.
                CurrentLevelNumber = CurrentLevelNumber - 1;
            }
        }

        
		
		if (ref_MouseLooking == null) {
			ref_MouseLooking = FindObjectOfType<MouseLooking_TC>();
		}

        // levelMissile and levelManger.levels are both indexed by this zero-based number, so each
        // needs an entry per level.
        TotalMissileForLevel = levelMissile[CurrentLevelNumber];

        if (IntegrationManager.Instance)
        {
            IntegrationManager.Instance.LogEvent("GameStart", "Loaded Level No"
          + CurrentLevelNumber, "True");
        }

        enemySpawner = levelManger.levels[CurrentLevelNumber].GetComponent<EnemySpawner>();
        levelManger.levels[CurrentLevelNumber].SetActive(true);

    }
		

	void Start()
	{
		DeadCount = 0;
        // Start runs after every Awake, so enemySpawner is already set here.
        TotalEnemies = enemySpawner.TotalAtackerEnemies + enemySpawner.TotalHeavyRobot + enemySpawner.TotalIdleRobot;
		TotalEnemyLeft = TotalEnemies;
        TotalEnemyText.text = "TOTAL ENEMY: " + TotalEnemyLeft.ToString();


        SetScoreValue();

        if (IntegrationManager.Instance)
        {
            IntegrationManager.Instance.HideBanner();
        }
    }

    void SetScoreValue()
    {
        totalAtacker = enemySpawner.TotalAtackerEnemies;
        totalIdleRobot = enemySpawner.TotalIdleRobot;
        totalHavyRobot = enemySpawner.TotalHeavyRobot;
    }

	public void EnemyDie()
	{
		TotalEnemyLeft -= 1;

		// The remaining count stops at 0 while DeadCount keeps rising.
		if (TotalEnemyLeft < 0) {
			TotalEnemyLeft = 0;
		}

		TotalEnemyText.text = "TOTAL ENEMY: " + TotalEnemyLeft.ToString();
        DeadCount += 1;
        // Called after DeadCount is incremented so the spawner compares its threshold against the
        // new count.
        enemySpawner.Start_Next_Wave();

		// Uses >=, so every death at or past the total calls LevelCompleted again.
		if (DeadCount>=TotalEnemies)
		{
            isMissionCompleted = true;

            if (IntegrationManager.Instance)
            {
                IntegrationManager.Instance.LogEvent("Level Completed", "Loaded Level No"
            + CurrentLevelNumber, "true");
            }

            
            ref_UIManager.LevelCompleted();
			
		}

	}

    public void LevelFailed()
    {
        if (IntegrationManager.Instance)
        {
            IntegrationManager.Instance.LogEvent("Level Failed", "Loaded Level No" + CurrentLevelNumber, "True");
        }
        ref_UIManager.LevelFailed();
        
    }

    
}
