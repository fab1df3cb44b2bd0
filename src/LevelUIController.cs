/*
 * Runs the level selection screen. On start it locks or unlocks each stage button. The play and
 * back actions play a click, wait briefly, then load the next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LevelUIController : MonoBehaviour
{

    public GameObject[] stagesArray;

    public GameObject loadingPanel;
    public GameObject StoreUI;

    /// <summary>
    /// Stage indices below this count are treated as playable.
    /// </summary>
    private int unlockedLevels = 1;

    void Start()
    {
        StartCoroutine(InstantiateStages());
        print("uk : Level Selection");
    }

    void Update()
    {
        // On Android the back key also arrives as Escape, so it returns to mission selection.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("MissionSelection");
            Resources.UnloadUnusedAssets();
        }
    }

    IEnumerator InstantiateStages()
    {
        Debug.Log("unlocked stages " + unlockedLevels);
        for (int i = 0; i < stagesArray.Length; i++)
        {
            // Each stage entry is a child of a Button. Unlocked stages hide the entry and enable
            // the parent button; locked stages show it and disable the button.
            if (i < unlockedLevels)
            {
                stagesArray[i].SetActive(false);

                stagesArray[i].transform.parent.GetComponent<Button>().interactable = true;
            }
            else
            {
                stagesArray[i].SetActive(true);
                stagesArray[i].transform.parent.GetComponent<Button>().interactable = false;
            }
        }
        yield return new WaitForSeconds(0.2f);
    }

    public void Play()
    {
        // The banner is hidden by sending a message to the object tagged "Admob"; nothing is sent
        // when no such object exists.
        GameObject obj = GameObject.FindGameObjectWithTag("Admob");
        if(obj!= null)
        {
            obj.SendMessage("HideBanner");
        }

        StartCoroutine(waitforSound(2));
        // The loading panel appears right away while the coroutine waits before changing scene.
        loadingPanel.SetActive(true);
    }

    IEnumerator waitforSound(int id)
    {

        if (Constants.isSoundOn()  && GameController.Instance.soundController != null)
            GameController.Instance.soundController.ButtonClick();

        // The short delay lets the click sound start before the scene is replaced. WaitForSeconds
        // runs on scaled time, so it only elapses while Time.timeScale is above zero.
        yield return new WaitForSeconds(0.08f);

        // Ids 1, 2 and 3 load the mission selection, play and main menu scenes; any other id loads
        // nothing.
        switch (id)
        {
            case 1:
                Application.LoadLevel("MissionSelection");
                Resources.UnloadUnusedAssets();
                break;

            case 2:
                Application.LoadLevel("PlayScene");
                Resources.UnloadUnusedAssets();
                break;

            case 3:
                Application.LoadLevel("MainMenu");
                Resources.UnloadUnusedAssets();
                break;
        }
    }
    public void BackClicked()
    {

        StartCoroutine(waitforSound(1));
    }

}
