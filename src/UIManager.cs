/*
 * Runs the in-game HUD. It freezes play behind a tap-to-start panel and shows the missile, cash,
 * pause, level-complete and level-failed panels. It also requests ads through the integration
 * manager. Panels that need input set Time.timeScale to 0 and turn the crosshair flag off, and the
 * matching close handlers set both back. It reaches the level's controller through GameController,
 * so that reference must be set before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Advertisements;

public class UIManager : MonoBehaviour
{
    public GameObject LevelComppleteUI_Prefab;
    public GameObject GameOverUI_Prefab;
    public GameObject Pause_Prefab;
    public GameObject UIParent;
    public GameObject CashCongratsPanel;
    public int TotalTargetKill;
    public Text missileCount_txt;
    public GameObject NotEnoughMissile;
    public GameObject TabButtonPanel;
    public Text Missile_Text;
    public GameObject WatchVideoButton;
    public GameObject MissileCongstPanel;
    private bool MotionBlurStatus = true;

    void Start()
    {
        if (GameController.Instance.soundController != null)
        {
            GameController.Instance.soundController.PlayerInGameSound();
        }

        // Every level begins frozen until TabToStart is called.
        WaitForTab();
        UpdateMissileText();
    }

    //turn on when Missile Down
    public void NotEvenMissleOpen()
    {
        // Freezes play and hides the crosshair. The watch-video button is enabled only when an ad
        // is ready.
        NotEnoughMissile.SetActive(true);
        isVideoReady();
        GameController.Instance.ref_InGameController.ref_MouseLooking.turnOfCrossHair = false;
        Time.timeScale = 0;
    }
    //turn off when Missile Down
    public void DisableMissilePanel()
    {
        NotEnoughMissile.SetActive(false);
        GameController.Instance.ref_InGameController.ref_MouseLooking.turnOfCrossHair = true;
        Time.timeScale = 1;
    }

    public void ShowMissileCongstPanel()
    {
        NotEnoughMissile.SetActive(false);
        // Time stays frozen here; DisableCongstPanel later restores it and asks for an
        // interstitial.
        MissileCongstPanel.SetActive(true);
    }

    public void DisableCongstPanel()
    {
        NotEnoughMissile.SetActive(false);
        MissileCongstPanel.SetActive(false);
        GameController.Instance.ref_InGameController.ref_MouseLooking.turnOfCrossHair = true;
        IntegrationManager.Instance.ShowAdmobInterstetials();
        Time.timeScale = 1;
    }

    public void TabToStart()
    {
        Time.timeScale = 1;
        GameController.Instance.ref_InGameController.ref_MouseLooking.turnOfCrossHair = true;
        TabButtonPanel.SetActive(false);
    }

    public void ShowCashCongrats()
    {
        CashCongratsPanel.SetActive(true);
    }

    public void DisableCashCongrats()
    {
        CashCongratsPanel.SetActive(false);
    }

    //turn on when game start or get killed
    public void WaitForTab()
    {
        TabButtonPanel.SetActive(true);
        GameController.Instance.ref_InGameController.ref_MouseLooking.turnOfCrossHair = false;
        Time.timeScale = 0;
    }

    public void isVideoReady()
    {
        if (Advertisement.IsReady())
            WatchVideoButton.GetComponent<Button>().interactable = true;

        else
            WatchVideoButton.GetComponent<Button>().interactable = false;
    }

    public void ShowRewardedVideo()
    {
        IntegrationManager.Instance.ShowUnityAds_RewardedVideo("Missile", 2);
    }

    public void _ShowRewardedVideoCash()
    {
        IntegrationManager.Instance.ShowUnityAds_RewardedVideo("Cash", 100);

    }

    public void UpdateMissileText()
    {
        // Reads the key directly with a default of 0, then adds the level's own allotment. With 3
        // stored and 5 for the level, the label reads "Missile Left: 8".
        int number = PlayerPrefs.GetInt("TotalMissile");

        number += GameController.Instance.ref_InGameController.TotalMissileForLevel;

        Missile_Text.text = "Missile Left: " + number;
    }
    void MissileCountUI()
    {
        int getTotalMissile = Constants.GetTotalMissile();
        missileCount_txt.text = getTotalMissile.ToString();
    }

    public void LevelCompleted()
    {
        StartCoroutine(LevelCompletedPopUp());
    }

    IEnumerator LevelCompletedPopUp()
    {
        // WaitForSeconds uses scaled time, so the popup appears only after two unpaused seconds.
        yield return new WaitForSeconds(2.0f);
        GameController.Instance.ref_InGameController.ref_MouseLooking.turnOfCrossHair = false;

        GameObject obj = Instantiate(LevelComppleteUI_Prefab);
        // Passing false keeps the prefab's UI layout relative to UIParent.
        obj.transform.SetParent(UIParent.transform, false);
        IntegrationManager.Instance.ShowUnity_SkipableVideo();
    }

    public void LevelFailed()
    {
        StartCoroutine(MissionFailedPopUp());
    }

    public IEnumerator MissionFailedPopUp()
    {
        yield return new WaitForSeconds(0.5f);
        GameController.Instance.ref_InGameController.ref_MouseLooking.turnOfCrossHair = false;

        // The failed panel is an existing scene object switched on in place, while the complete
        // and pause panels are new prefab instances.
        GameOverUI_Prefab.SetActive(true);
        IntegrationManager.Instance.ShowChartBoost_Interstitial();
    }

    public void PauseBtnPressed()
    {
        Time.timeScale = 0;
        GameController.Instance.ref_InGameController.ref_MouseLooking.turnOfCrossHair = false;
        GameObject obj = Instantiate(Pause_Prefab);
        obj.transform.SetParent(UIParent.transform, false);
        // This is the only handler here that checks for a missing integration manager before using
        // it.
        if (IntegrationManager.Instance != null)
        {
            IntegrationManager.Instance.LogEvent("Pause  Button", "Click", "True");
        }
    }



}
