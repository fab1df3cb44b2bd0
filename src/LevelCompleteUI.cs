/*
 * Handles the level-complete screen. It unlocks the next level, or a mission after level 10, stops
 * music and converts the score into cash. Both score and cash are added to PlayerPrefs, and a
 * static Java method is called with "complete". NextLevel reloads the current scene with the level
 * incremented, and shows an interstitial.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelCompleteUI : BaseUI
{
	public GameObject ref_loading; 
	private UIManager uiManager;
	int totalScore=0;
	int totalCash=0;
	public Text totalCashText;
	public Text totalScoreText;

	void Start ()
	{
        // Runs before the score is saved, using the same threshold of 10 as NextLevel.
        SetUnlockMissionAndLevel();
        
        if (!Constants.isMusicOn()) {
			GetComponent<AudioSource> ().Stop ();

				}    
				
				if (Singleton<GameController>.Instance.soundController != null) {
						Singleton<GameController>.Instance.soundController.StopMusic ();
				}
				uiManager = FindObjectOfType<UIManager> ();
                CalculateScore();

		show_complete();
	}
	
	public void showLoadingScreen()
	{
		
			// Time scale is restored first so the one-second Invoke can fire.
			Time.timeScale = 1;
			ref_loading.SetActive(true);
			Invoke ("goToHome", 1);
		
	}
	private void goToHome()
	{
		
		Home ();
	}
	
	void SetPlayerScore (int newScore)
	{
        // GetInt returns 0 when the key is missing, so the first saved score starts from zero.
        totalScore = PlayerPrefs.GetInt("player_score");
		
        PlayerPrefs.SetInt("player_score",totalScore+newScore);
		
		
	}
	
	private void CalculateScore()
	{
		totalScore = Singleton<GameController>.Instance.scoreManager.GetTotalScore();
		// Integer arithmetic truncates. For example, a score of 1234 gives 30850 / 100 = 308 cash.
		totalCash = totalScore*25/100;
		
		totalScoreText.text=totalScore.ToString();
		totalCashText.text=totalCash.ToString();
		SetPlayerScore(totalScore);
		int getExistingCash =PlayerPrefs.GetInt("TotalCash");

		PlayerPrefs.SetInt("TotalCash",getExistingCash+totalCash);
	}
	
	public void NextLevel() {
        if (Constants.isSoundOn () && Singleton<GameController>.Instance.soundController != null) Singleton<GameController>.Instance.soundController.ButtonClick();
				// Below level 10 the same scene reloads for the next level. At 10 the mission
				// unlock path runs instead.
				if (Singleton<GameController>.Instance.SelectedLevel < 10) {
						Singleton<GameController>.Instance.SelectedLevel++;
						Time.timeScale = 1.0F;
						Application.LoadLevel (Application.loadedLevel);
				} else {
						Time.timeScale = 1.0F;
						Singleton<GameController>.Instance.MissionUnLock ();
				}

                if (IntegrationManager.Instance != null)
                {
                    IntegrationManager.Instance.ShowAdmobInterstetials();                    
                }
		}
    private void SetUnlockMissionAndLevel()
    {
        if (Singleton<GameController>.Instance.SelectedLevel < 10)
        {
            Singleton<GameController>.Instance.SetUnlockLevels();
        }
        else
        {
            Singleton<GameController>.Instance.MissionUnLock();
        }

    }
	public void show_complete(){
		AndroidJavaObject javaClass = new AndroidJavaObject ("com.unity3d.player.y");
		javaClass.CallStatic("s_a", new object[] {"complete"});
	}
}
