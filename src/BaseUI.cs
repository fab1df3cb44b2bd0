/*
 * Button handlers for in-game menu panels. Each plays the click sound when sound is on and a sound
 * controller exists, then sets time back to normal speed. Replay then reloads the current scene,
 * Home loads the main menu, and Resume closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class BaseUI : MonoBehaviour {


    public void Replay()
    {
        if (Constants.isSoundOn() && GameController.Instance.soundController != null)
            GameController.Instance.soundController.ButtonClick();
        // Time.timeScale carries over between scene loads, so a paused value of 0 would otherwise
        // freeze the reloaded scene.
        Time.timeScale = 1;
       
        Application.LoadLevel(Application.loadedLevel);
       AdsCalling();
    }

    public void Home()
    {
        if (Constants.isSoundOn() && GameController.Instance.soundController != null)
            GameController.Instance.soundController.ButtonClick();
        Time.timeScale = 1;
        Application.LoadLevel("MainMenuScene");
        AdsCalling();
    }
    public void Resume()
    {
        if (Constants.isSoundOn() && GameController.Instance.soundController != null)
            GameController.Instance.soundController.ButtonClick();
        Time.timeScale = 1;
        // Destroying the object this script sits on closes the panel; time is restored first so
        // play continues.
        Destroy(this.gameObject);
    }
    public void AdsCalling()
    {
    }

}
