/*
 * Logs an analytics event when shown. Resume restarts time at normal speed, sets the mouse-look
 * crosshair flag and hides the pause panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class PauseUI : BaseUI
{
	void Start ()
	{
        if (IntegrationManager.Instance != null)
        {
            IntegrationManager.Instance.LogEvent("PauseScreen ", "Click", "True");
        }        
	}

	public void Resume()
	{
		Time.timeScale = 1;
		Singleton<GameController>.Instance.ref_InGameController.ref_MouseLooking.turnOfCrossHair = true;
		gameObject.SetActive(false);
	}
}
