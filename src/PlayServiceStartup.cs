using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class PlayServiceStartup : MonoBehaviour {

    public Image Bar;
    private AsyncOperation LevelOp;

    // Use this for initialization
    void Start () {
        LevelOp = SceneManager.LoadSceneAsync("MainMenuScene");
        
    }
	
	// Update is called once per frame
	void Update () {
        // Mirrors the load progress every frame until the loaded scene replaces this one.
        Bar.fillAmount = LevelOp.progress;
	}
}
