/*
 * Tracks race progress and placing for the player car and the AI opponents using an ordered set of
 * checkpoint objects. It shows position, lap and wrong-way labels and ends the race by slowing
 * time into a finish panel. Start picks the cars and builds per-car checkpoint state. Each Update
 * moves cars to their next checkpoint, turns each car's progress into one number, ranks those
 * numbers and reads off the player's rank. Slot 0 of every per-car array is the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class calculatePosition : MonoBehaviour {
	
	
	
	int[] position;
	public GameObject[] totalAICars;
	public GameObject[] cams;
	public GameObject[] AIcars;
	public GameObject[] playerCars;
	/// <summary>
	/// Distance credited per checkpoint index: index 0 gets 0 and every later index gets
	/// lapDistance.
	/// </summary>
	float[] camsDistance;
	/// <summary>
	/// Index of the checkpoint each car last reached.
	/// </summary>
	int[] AICarsAssignedCameras;
	int[] CarsLaps;
	float[] CarsDistance;
	/// <summary>
	/// Progress value the wrong-way check compares the player against; it only follows the player
	/// in jumps of more than one unit.
	/// </summary>
	float CarsMinimumDistance;
	float totalLapDistance;
	public Text positionLabel;
	public Text lapsLabel;
	public Text wrongWay;
	public Text gameOverHealthLabel;
	
	float[] distanceFromCamera1Old;
	float[] distanceFromCamera2Old;
	float[] distanceFromCamera1new;
	float[] distanceFromCamera2new;
	
	float lapDistance;
	
	bool decreaseTimeScale;
	int Damage;
	string GameOverReason;
	
	int totalLaps;
	bool gameOver;
	
	bool gamestart = false;
	float timeTillGameStart;
	
	public GameObject startGameButton;
	
	bool wrongWayActivate;
	
	public GameObject resetCar;
	
	GameObject raceOverPanel;
	
	public GameObject[] counterSprites;
	
	GameObject gameOverUI;
	
	public GameObject wrongWayImg;
		
	void GameOver(string reason){
		gameOver = true;
		GameOverReason = reason;
		decreaseTimeScale = true;
	}
	void Start () {
		
		Time.timeScale = 1;
		
		totalLaps = Const.NoOfLaps;
		gameOver = false;
		decreaseTimeScale = false;
		Damage = 0;
		
		lapDistance = 1000;
		
		positionLabel.text = "NA";
		
		AIcars = new GameObject[Const.NoOfOpponents + 1];
		// The player's car is chosen by the saved "presentCar" index and placed in slot 0.
		AIcars [0] = playerCars [PlayerPrefs.GetInt ("presentCar")];
		
		Const.positionCar = AIcars [0].transform.position;
		
		
		for(int i = 0; i < Const.NoOfOpponents; i++){
			
			// Opponents come from the end of totalAICars: with 3 opponents, slots 1 to 3 get the
			// last, second-to-last and third-to-last cars.
			AIcars[i + 1] = totalAICars[totalAICars.Length -( i + 1)];
		}
		
		// Switches off the unpicked cars at the front of the list.
		for(int i = 0; i < totalAICars.Length - (AIcars.Length - 1); i++){
			totalAICars[i].SetActive(false);
		}
		
		position = new int[AIcars.Length];
		AICarsAssignedCameras = new int[AIcars.Length];
		CarsLaps = new int[AIcars.Length];
		
		camsDistance = new float[cams.Length];
		camsDistance[0] = 0;
		
		CarsDistance = new float[AIcars.Length];
		
		distanceFromCamera1Old = new float[AICarsAssignedCameras.Length];
		distanceFromCamera2Old = new float[AICarsAssignedCameras.Length];
		distanceFromCamera1new = new float[AICarsAssignedCameras.Length];
		distanceFromCamera2new = new float[AICarsAssignedCameras.Length];
		
		for(int i = 0; i < AICarsAssignedCameras.Length; i++){
			AICarsAssignedCameras[i] = 0;
			CarsLaps[i] = 0;
			
			distanceFromCamera1Old[i] = Vector3.Distance( cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);
			distanceFromCamera2Old[i] = Vector3.Distance( cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);
			distanceFromCamera1new[i] = Vector3.Distance( cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);
			distanceFromCamera2new[i] = Vector3.Distance( cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);
			
		}
		
		float temp = 1000000f;
		
		// With lapDistance 1000 and 5 checkpoints this gives 1,000,000 + 4 × 1000 = 1,004,000, so
		// one extra lap outweighs any progress within a lap.
		for(int i = 0 ; i < cams.Length - 1 ; i++){
			
			temp += lapDistance;
			camsDistance[i + 1] = lapDistance;
		}
		
		totalLapDistance = temp;
		
		gamestart = true;
		// Real time is used so the wrong-way timers keep running when Time.timeScale changes.
		timeTillGameStart = Time.realtimeSinceStartup;
        ButtonTriggered = false;
		CarsMinimumDistance = -5;
		
		// Only the first countdown sprite starts visible.
		for (int i = 0; i < counterSprites.Length; i++) {
			
			if(i == 0)
				counterSprites[i].SetActive(true);
			else
				counterSprites[i].SetActive(false);
		}
	}
	
	void Update () {
		
		if(gamestart){
			
			positionLabel.text = string.Empty + Const.position;
			
			if(decreaseTimeScale){
				// Because deltaTime shrinks along with timeScale, the slowdown eases off; the
				// scale snaps to 0 once it drops below 0.25.
				Time.timeScale -= Time.deltaTime * 0.5f;
				if(Time.timeScale < 0.25f)
					Time.timeScale = 0;
				
				
				if(Time.timeScale == 0){
					
					if(GameOverReason == "CarDamage")
					{
						// The panel is loaded from Resources and placed under the object tagged
						// "menuUI" with its x scale cut to 1/1.66. Clearing decreaseTimeScale
						// stops it being created again on the next frame.
						gameOverUI = (GameObject)Instantiate(Resources.Load("FinishPanel"));
						gameOverUI.transform.parent = GameObject.FindGameObjectWithTag("menuUI").transform;
						gameOverUI.transform.localScale = new Vector3(1/1.66f, 1, 1);
						decreaseTimeScale = false;
						
					}
					else if(GameOverReason == "RaceOver")
					{
						// The saved health is 100 minus the race damage.
						PlayerPrefs.SetInt("PlayerHealth",100 - Damage);
						raceOverPanel =(GameObject) Instantiate(Resources.Load("GameFinishPanel"));
						raceOverPanel.transform.parent = GameObject.FindGameObjectWithTag("menuUI").transform;
						raceOverPanel.transform.localScale = new Vector3(1/1.66f, 1, 1);
					

						decreaseTimeScale = false;
					}
				}
			}
			if(gameOver == false){
				
				for(int i = 0 ; i < CarsDistance.Length; i++){
				// Progress is laps × totalLapDistance, plus checkpoint index × its credited
				// distance, minus the distance to that checkpoint. On lap 1 at checkpoint 3, 40
				// units away, that is 1,004,000 + 3000 − 40 = 1,006,960.
				CarsDistance[i] = CarsLaps[i] * totalLapDistance + camsDistance[AICarsAssignedCameras[i]] * AICarsAssignedCameras[i] - Vector3.Distance( cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);
					distanceFromCamera1new[i] = Vector3.Distance( cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);
					
					// After the last checkpoint the next one wraps back to index 0.
					if(AICarsAssignedCameras[i] < cams.Length - 1)
						distanceFromCamera2new[i] = Vector3.Distance( cams [AICarsAssignedCameras [i] + 1].transform.position, AIcars [i].transform.position);
					else
						distanceFromCamera2new[i] = Vector3.Distance( cams [0].transform.position, AIcars [i].transform.position);
					
					// A car moves on when, since the last frame, it got farther from its current
					// checkpoint and closer to the next one while still within 150 units of the
					// current one.
					if( distanceFromCamera1new[i] > distanceFromCamera1Old[i] && distanceFromCamera2new [i] < distanceFromCamera2Old [i]
						&& (Vector3.Distance( cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position)) < 150){
						if(AICarsAssignedCameras[i] < cams.Length - 1)
							AICarsAssignedCameras[i] = AICarsAssignedCameras[i] + 1;
						else{
							// Passing the last checkpoint wraps the index to 0 and counts a lap.
							AICarsAssignedCameras[i] = 0;
							CarsLaps[i] = CarsLaps[i] + 1;
						}
					}
					
					// This frame's distances become the baseline for the next frame's comparison.
					distanceFromCamera2Old[i] = distanceFromCamera2new[i];
					distanceFromCamera1Old[i] = distanceFromCamera1new[i];
				}
				
				
				float[] temp = new float[CarsDistance.Length];
				for(int i = 0; i < temp.Length; i++){
					temp[i] = CarsDistance[i];
				}
				
				// Sorts a copy in descending order so rank 0 holds the largest progress.
				for(int i = 0; i < temp.Length - 1; i++){
					for( int j = i + 1; j < temp.Length; j++){
						if(temp[i] < temp[j]){
							float tempValue = temp[i];
							temp[i] = temp[j];
							temp[j] = tempValue;
						}
					}
                }
				
				
               
                for( int i = 0; i < temp.Length; i++){
					for(int j = 0; j < temp.Length; j++){
						if(CarsDistance[i] == temp[j]){
							// position maps a rank to a car index.
							position[j] = i;
							
							if(i == 0)
                            {
                                
								// Wrong way shows when all of these hold: the player's progress
								// falls more than one unit below the tracked value, the "BRAKE"
								// setting is not 1, wrong-way checks are on, and more than a real
								// second has passed since the timer last reset. The tracked value
								// follows the drop either way.
								if(CarsMinimumDistance - CarsDistance[i] > 1 && PlayerPrefs.GetInt("BRAKE") != 1 && wrongWayActivate)
								{
									if(Time.realtimeSinceStartup - timeTillGameStart > 1){
										wrongWay.text = "WrongWay";
										wrongWayImg.SetActive(true);
									}
									
									CarsMinimumDistance = CarsDistance[i];
								}
								else if(CarsMinimumDistance - CarsDistance[i] < -1)
								{
									timeTillGameStart = Time.realtimeSinceStartup;
									wrongWay.text = string.Empty;
									wrongWayImg.SetActive(false);
									CarsMinimumDistance = CarsDistance[i];
								}
								// Reaching totalLaps completed laps ends the race.
								if(CarsLaps[i] >= totalLaps){
									GameOver("RaceOver");
								}
								
								Const.position = j + 1;
								// The lap label shows completed laps over totalLaps minus one.
								lapsLabel.text = string.Empty + CarsLaps [0] + "/" + (totalLaps - 1);
							}
						}
					}
				}
            }


            // Wrong-way checks switch on once 10 real seconds pass since Start or the last forward
            // step, and then stay on.
            if (!wrongWayActivate && (Time.realtimeSinceStartup - timeTillGameStart) > 10)
                wrongWayActivate = true;
		}
	}
	
    bool ButtonTriggered;
    /// <summary>
    /// Only the first call resets the timer; Start clears ButtonTriggered.
    /// </summary>
    void gameStart() {

        if (!ButtonTriggered)
        {
            timeTillGameStart = Time.realtimeSinceStartup;
            ButtonTriggered = true;


        }

    }
}
