/*
 * Spawns three enemy types in waves at fixed spawn points. Each Update runs one routine per type,
 * and each routine spawns at most one enemy per call at a randomly picked free point. It counts up
 * to that type's size for the current wave and its overall cap, then switches that type off. A
 * later wave starts when Start_Next_Wave sees the death count reach the threshold for the current
 * wave. StartAllWave then re-enables all three types, and the next FreeArrayNow marks every point
 * free and advances WaveCount.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour {

	[HideInInspector]
	int Attacker_Count;
	[HideInInspector]
	int HeavyRobot_Count;
	[HideInInspector]
	int idleRobot_Count;
	public int TotalWaves;
	public int TotalAtackerEnemies;
	public int TotalHeavyRobot;
	public int TotalIdleRobot;

	public GameObject[] AttackerEnemyPrefab;
	public GameObject[] HeavyRobotPrefab;
	public GameObject[] IdleRobotPrefab;


	public GameObject[] Atacker_Instant_Pos;
	public GameObject[] HeavyRobotInstanPos;
	public GameObject[] idle_Instant_Pos;


    public int[] TotalAttackerRobotInWave;
    public int[] TotalHeavyRobotInWave;
    public int[] TotalIdleRobotInWave;

    /// <summary>
    /// Per-point occupancy, sized in Awake to match each position array: 0 is free, 1 is taken.
    /// Points are released only all at once, by FreeArrayNow.
    /// </summary>
    int[] AttackerAvailableSlot;
    int[] IdleRobotAvaibleSlot;
    int[] HeavyRobotAvailbeSlot;

    int IdleRobotInstantiateCount;

    /// <summary>
    /// Shared by all three routines and only ever set to true, so after the first spawn of any type
    /// each do-while makes a single pick per call, and picking a taken point spawns nothing that
    /// frame.
    /// </summary>
    bool Now_End;

	bool FreeArray;

	/// <summary>
	/// Wave numbers are 1-based and index the per-wave count arrays with -1; each type advances its
	/// own.
	/// </summary>
	int AttackerCurrentWave = 1;
    int HeavyRobotCurrentWave = 1;
    int IdleRobotCurrentWave = 1;

	/// <summary>
	/// Number of the next enemy within the current wave, starting at 1.
	/// </summary>
	int AttackerWaveEnim = 1;
	int IdleWaveEnim = 1;
	int HeavyWaveEnim = 1;

    bool GenerateAttackerWave = true;
    bool GenerateHeavyRobotWave = true;
    bool GenerateIdleRobotWave = true;

	int BossEnim = 1;

	int HeavyRobotCurrentWaveIndex;

    public int[] NextWaveAfterDeadCount;
    /// <summary>
    /// Count of wave restarts so far; it indexes NextWaveAfterDeadCount, so entry 0 is the death
    /// count that starts the second wave.
    /// </summary>
    int WaveCount;

    void Awake()
    {
        AttackerAvailableSlot = new int[Atacker_Instant_Pos.Length];
        IdleRobotAvaibleSlot = new int[idle_Instant_Pos.Length];
        HeavyRobotAvailbeSlot = new int[HeavyRobotInstanPos.Length];
    }

    void Update () {
        
		AttackerWave ();
		HeavyRobotWave ();
		IdleRobotWave ();

        // The slot reset runs after the spawn routines, so a wave restarted earlier in the frame
        // first spawns against the previous wave's occupancy.
        FreeArrayNow();

	    
	}

    void FreeArrayNow()
    {
        if (FreeArray)
		{
            for (int i = 0; i < AttackerAvailableSlot.Length; i++)
            {
                AttackerAvailableSlot[i] = 0;
            }

            for (int i = 0; i < IdleRobotAvaibleSlot.Length; i++)
            {
                IdleRobotAvaibleSlot[i] = 0;
            }

            for (int i = 0; i < HeavyRobotAvailbeSlot.Length; i++)
            {
                HeavyRobotAvailbeSlot[i] = 0;
            }

            WaveCount++;
			FreeArray = false;
		}
    }

	/// <summary>
	/// Only sets flags; the slot reset and the WaveCount increment happen in the next FreeArrayNow.
	/// </summary>
	public void StartAllWave()
	{
        GenerateAttackerWave = true;
        GenerateHeavyRobotWave = true;
        GenerateIdleRobotWave = true;

        FreeArray = true;
	}

    public void Start_Next_Wave()
    {
        if (WaveCount < TotalWaves)
        {
            if (WaveCount >= NextWaveAfterDeadCount.Length)
            {
                return;
            }
            else
            {
                // Equality, not >=, so a wave starts only on the exact death that reaches the
                // threshold: with {5, 12}, the 5th death starts wave two and the 12th starts wave
                // three.
                if (Singleton<GameController>.Instance.ref_InGameController.DeadCount == NextWaveAfterDeadCount[WaveCount])
                {
                    StartAllWave();
                }  
            }
        }
    }

    void AttackerWave() {
        if (GenerateAttackerWave)
        {
            if (AttackerCurrentWave <= TotalWaves && Attacker_Count < TotalAtackerEnemies)
            {
                // Enim counts from 1, so with 3 in TotalAttackerRobotInWave[0], enemies 1, 2 and 3
                // spawn, and the call that sees 4 ends the wave.
                if (AttackerWaveEnim <= TotalAttackerRobotInWave[AttackerCurrentWave - 1])
                {
                    do
                    {

                        int rnd = Random.Range(0, Atacker_Instant_Pos.Length);


                        if (AttackerAvailableSlot[rnd] == 0)
                        {
                            Instantiate(
                                        AttackerEnemyPrefab[Random.Range(0, AttackerEnemyPrefab.Length)],
                                        Atacker_Instant_Pos[rnd].transform.position,
                                        Quaternion.identity);

                            AttackerAvailableSlot[rnd] = 1;
                            Attacker_Count++;
                            AttackerWaveEnim++;

                            Now_End = true;


                        }
                    }
                    while (!Now_End);
                }
                else
                {
                    // Ends this type's wave on the call after its last spawn; generation stays off
                    // until StartAllWave.
                    AttackerCurrentWave++;
                    AttackerWaveEnim = 1;
                    GenerateAttackerWave = false;
                }
            }
        }

		
	}

    void HeavyRobotWave() {
        if (GenerateHeavyRobotWave)
        {
            if (HeavyRobotCurrentWave <= TotalWaves && HeavyRobot_Count < TotalHeavyRobot)
            {
                // Same scheme as AttackerWave, using the heavy robot arrays, counters and cap.
                if (HeavyWaveEnim <= TotalHeavyRobotInWave[HeavyRobotCurrentWave - 1])
                {
                    do
                    {

                        int rnd = Random.Range(0, HeavyRobotInstanPos.Length);

                        if (HeavyRobotAvailbeSlot[rnd] == 0)
                        {
                            Instantiate(
                                        HeavyRobotPrefab[Random.Range(0, HeavyRobotPrefab.Length)],
                                        HeavyRobotInstanPos[rnd].transform.position,
                                        Quaternion.identity);

                            HeavyRobotAvailbeSlot[rnd] = 1;
                            HeavyRobot_Count++;
                            HeavyWaveEnim++;

                            Now_End = true;
                        }
                    }
                    while (!Now_End);
                }
                else
                {
                    HeavyRobotCurrentWave++;
                    HeavyWaveEnim = 1;
                    GenerateHeavyRobotWave = false;
                }
            }
        }
		
	}

    void IdleRobotWave() {
        if (GenerateIdleRobotWave) { 
            if (IdleRobotCurrentWave <= TotalWaves && idleRobot_Count < TotalIdleRobot)
            {
                // Same scheme as AttackerWave, using the idle robot arrays, counters and cap.
                if (IdleWaveEnim <= TotalIdleRobotInWave[IdleRobotCurrentWave - 1])
                {
                    do
                    {

                        int rnd = Random.Range(0, idle_Instant_Pos.Length);

                        if (IdleRobotAvaibleSlot[rnd] == 0)
                        {
                            Instantiate(
                                        IdleRobotPrefab[Random.Range(0, IdleRobotPrefab.Length)],
                                        idle_Instant_Pos[rnd].transform.position,
                                        Quaternion.identity);

                            IdleRobotAvaibleSlot[rnd] = 1;
                            idleRobot_Count++;
                            IdleWaveEnim++;

                            Now_End = true;
                        }
                    }
                    while (!Now_End);
                }
                else
                {
                    IdleRobotCurrentWave++;
                    IdleWaveEnim = 1;
                    GenerateIdleRobotWave = false;
                }
            }
        }
	}

}
