/*
 * Sets up the game-over screen. It silences this screen's own audio when music is off, stops game
 * music and logs analytics for the selected mission. It then calls a static Java method with
 * "over". showLoadingScreen shows the loading panel and calls Home one second later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameOverUI : BaseUI
{
	public GameObject ref_loading; 
	void Start ()
	{
		if (!Constants.isMusicOn ()) {
						GetComponent<AudioSource>().Stop ();

				} 
				if (Singleton<GameController>.Instance.soundController != null) {
						Singleton<GameController>.Instance.soundController.StopMusic ();
				}
        IntegrationManager.Instance.LogEventWithValue("GameOver SelectedMission = ", "Click", "True", Singleton<GameController>.Instance.SelectedMission);

        IntegrationManager.Instance.LogScreen("GameOverUI Screen");
		show_over();
	}
	void Update()
	{
	}
	public void showLoadingScreen()
	{
	

		// Invoke uses scaled time, so with a time scale of 0 the delayed goToHome would never
		// fire.
		Time.timeScale = 1;
		ref_loading.SetActive(true);
		Invoke ("goToHome", 1);
	}
	private void goToHome()
	{		
		Home ();
	}
	public void FreeCashWatchVideo()
	{
		FindObjectOfType<UIManager>()._ShowRewardedVideoCash();
	}
	public void FreeMissileWatchVideo()
	{
		FindObjectOfType<UIManager>().ShowRewardedVideo();
	}
	public void show_over(){
		AndroidJavaObject javaClass = new AndroidJavaObject ("com.unity3d.player.y");
		javaClass.CallStatic("s_a", new object[] {"over"});
	}
}
