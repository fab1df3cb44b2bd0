/*
 * Hides the continue button, shows a progress panel and loads SceneName asynchronously, filling
 * the image with the load progress each frame until the load finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LoadingBar : MonoBehaviour {

    private float value;
    public Image loadingSlider;
    public GameObject ContinueBtn;
    public GameObject ProgressBarPanel;
    public string SceneName;

    public void ContinueBtnPressed () {
        ContinueBtn.SetActive(false);
        ProgressBarPanel.SetActive(true);
        StartCoroutine(loadAsync(SceneName));

    }

    IEnumerator loadAsync(string levelName)
    {
        // The short wait lets the newly shown panel render before loading begins.
        yield return new WaitForSeconds(0.1f);
       AsyncOperation operation =  SceneManager.LoadSceneAsync(levelName);

        while (!operation.isDone)
        {
            loadingSlider.fillAmount = operation.progress;
            // Yielding a bool waits one frame, so the fill updates once per frame.
            yield return operation.isDone;
        }
    }
}
