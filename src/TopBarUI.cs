/*
 * Top bar of the menu screens. On start it shows the cash total and the selected mission's
 * unlocked level count and asks for a banner ad. Its button handlers open the store, the
 * more-games panel, the rating page and a rewarded-video popup, and pass purchases to the
 * integration manager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class TopBarUI : MonoBehaviour
{
    public GameObject storeUI;
    public GameObject backBtn;
    public GameObject cam;
    public GameObject totalCash_txt;
    public GameObject popUp;
    public GameObject MoreGamesPanel;
    public GameObject dailybonus;
    public Text LevelNo;
    public Slider LevelNoSlider;
    UIHandler uiHandler;

    void Start()
    {
        TotalCashUI();
        // Looked up once here. MoreGames and ExitMoreGamePanel use it to toggle the shared
        // more-games back button, so it must exist in the scene.
        uiHandler = UIHandler.FindObjectOfType<UIHandler>();
        LevelNo.text = "Level No: " + (GameController.Instance.GetUnlockLevels()).ToString();
        // The slider takes the raw unlocked level count, so the range set in the scene decides how
        // full it looks.
        LevelNoSlider.value = GameController.Instance.GetUnlockLevels();
        IntegrationManager.Instance.ShowBanner();
    }

    public void StoreBtnPressed()
    {
        if (GameController.Instance.soundController != null)
            GameController.Instance.soundController.ButtonClick();
        storeUI.SetActive(true);
        backBtn.SetActive(true);
        cam.SetActive(false);
    }


    public void TotalCashUI()
    {
        // Public so other screens can refresh the label after the cash total changes.
        totalCash_txt.GetComponent<Text>().text = Constants.GetTotalCash().ToString();
    }

    public void MoreGames()
    {
        if (GameController.Instance.soundController != null)
            GameController.Instance.soundController.ButtonClick();
        MoreGamesPanel.SetActive(true);
        uiHandler.backMoreGame.SetActive(true);
    }

    public void dailyBonus()
    {
        dailybonus.SetActive(true);
    }

    public void RateUs()
    {
        if (GameController.Instance.soundController != null)
            GameController.Instance.soundController.ButtonClick();

        // The store page address is built from the app's own bundle identifier.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
    }
    public void ExitMoreGamePanel()
    {
        if (GameController.Instance.soundController != null)
            GameController.Instance.soundController.ButtonClick();
        MoreGamesPanel.SetActive(false);
        uiHandler.backMoreGame.SetActive(false);
        // Closing the panel also requests a skippable video ad.
        IntegrationManager.Instance.ShowUnity_SkipableVideo();
    }

    public void WatchVideo()
    {

        if (GameController.Instance.soundController != null)
            GameController.Instance.soundController.ButtonClick();

        GameObject obj = Instantiate(popUp);
        obj.GetComponent<PopUp>().setPopUp("Watch Video", "Watch Video to get Cash.", "Watch Video", "watch_video");
        // Passing false keeps the popup's own UI layout under this object instead of preserving
        // its world placement.
        obj.transform.SetParent(this.gameObject.transform, false);
        IntegrationManager.Instance.LogEvent("WatchVideo Button", "Click", "True");
    }
    /// <summary>
    /// The product id is passed to the integration manager exactly as given.
    /// </summary>
    public void PurchaseNonConsumable(string InAppID)
    {

        IntegrationManager.Instance.Purchase_NonConsumable(InAppID);
    }
}
