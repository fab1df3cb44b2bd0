/*
 * A reusable dialog. The spawner calls setPopUp right after Instantiate to fill the title, message
 * and button label and to store an action string. When the button is pressed, PopUpAction matches
 * that string against fixed names to grant cash, buy missile packs or vehicles, start rewarded
 * videos or start a paid spin, logging most choices through IntegrationManager. Every matched
 * branch ends in closePopUp, which plays a click and destroys the dialog after 0.2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
public class PopUp : MonoBehaviour
{

    public Text title;
    public Text msg;
    public Text buttonText;
    public string action;
    public GameObject videobtn;
    public AudioClip clicked;
    public AudioClip popupSound;
    TopBarUI topBarUI;
	// Use this for initialization
	void Start () {
        // Looked up in Start; setPopUp, called by spawners right after Instantiate and so before
        // Start, does not use it.
        topBarUI = FindObjectOfType<TopBarUI>();
	}

    public void setPopUp(string label, string des, string btnText, string act)
    {

        action = act;

        title.text = label;
        msg.text = des;
        buttonText.text = btnText;
        // The video button is only ever switched on, for the store popup; other popups keep the
        // prefab's state.
        if (action.Equals("StoreButton"))
        {
            videobtn.SetActive(true);
        }
       
    }

    public void PopUpAction()
    {
        
        // The sound controller may be absent, so the click is guarded.
        if (Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.ButtonClick();
    }
        // Action names are compared exactly, so an unknown name plays the click and leaves the
        // popup open with no other effect.
        if (action.Equals("watch_video"))
        {
            IntegrationManager.Instance.Call_ChartBoostRewardedVid();
            IntegrationManager.Instance.LogEvent("WatchVideo Button", "Click", "True");
            closePopUp();
        }

        else if (action.Equals("StoreButton"))
        {

            topBarUI.StoreBtnPressed();
            IntegrationManager.Instance.LogEvent("Store Button", "Click", "True");
            closePopUp();

        }
        else if (action.Equals("Congrats"))
        {
            IntegrationManager.Instance.LogEvent("Congratulations Panel", "Click", "True");
            Constants.SetTotalCash(100);
            topBarUI.TotalCashUI();

            closePopUp();
        }
        else if (action.Equals("Close"))
        {
            IntegrationManager.Instance.LogEvent("Close Panel", "Click", "True");
            closePopUp();
        }
        else if (action.Equals("MissilePack0"))
        {

            // Missile packs charge cash and add missiles: pack 0 costs 2000 for 3, pack 1 costs
            // 5000 for 10, pack 2 costs 9000 for 15.
            Constants.SetTotalCash(-2000);
            topBarUI.TotalCashUI();

            Constants.SetTotalMissile(3);

            IntegrationManager.Instance.LogEvent("MissilePack1 buy", "Click", "True");
            closePopUp();
        }

        else if (action.Equals("MissilePack1"))
        {


            Constants.SetTotalCash(-5000);
            topBarUI.TotalCashUI();
            Constants.SetTotalMissile(10);

            IntegrationManager.Instance.LogEvent("MissilePack2 buy", "Click", "True");
            closePopUp();
        }
        else if (action.Equals("MissilePack2"))
        {

            Constants.SetTotalCash(-9000);
            topBarUI.TotalCashUI();
            Constants.SetTotalMissile(15);

            IntegrationManager.Instance.LogEvent("MissilePack3 buy", "Click", "True");
            closePopUp();
        }

        else if (action.Equals("Vehicle_1"))
        {

            IntegrationManager.Instance.LogEvent("Robot_1 Purchased", "Click", "True");

            // Each vehicle purchase writes 0 under its "RobotBuy_n" key, charges its price (1500,
            // 10000, 25000 or 55000) and asks VehicleSelection to redraw.
            PlayerPrefs.SetInt("RobotBuy_1", 0);
            Constants.SetTotalCash(-1500);
            FindObjectOfType<VehicleSelection>().VehicleUI();
            topBarUI.TotalCashUI();
            closePopUp();
        }
        else if (action.Equals("Vehicle_2"))
        {

            IntegrationManager.Instance.LogEvent("Robot_2 Purchased", "Click", "True");

            PlayerPrefs.SetInt("RobotBuy_2", 0);

            Constants.SetTotalCash(-10000);
            FindObjectOfType<VehicleSelection>().VehicleUI();
            topBarUI.TotalCashUI();
            closePopUp();
        }

        else if (action.Equals("Vehicle_3"))
        {

            IntegrationManager.Instance.LogEvent("Robot_3 Purchased", "Click", "True");

            PlayerPrefs.SetInt("RobotBuy_3", 0);

            Constants.SetTotalCash(-25000);
            FindObjectOfType<VehicleSelection>().VehicleUI();
            topBarUI.TotalCashUI();
            closePopUp();
        }

        else if (action.Equals("Vehicle_4"))
        {

            IntegrationManager.Instance.LogEvent("Robot_4 Purchased", "Click", "True");

            PlayerPrefs.SetInt("RobotBuy_4", 0);

            Constants.SetTotalCash(-55000);
            FindObjectOfType<VehicleSelection>().VehicleUI();
            topBarUI.TotalCashUI();
            closePopUp();
        }

        // A second, independent chain of checks starts here and runs after the first; since action
        // holds one name, at most one branch across all the chains matches.
        if (action.Equals("Notification"))
        {
            IntegrationManager.Instance.LogEvent("Notification", "Click", "True");
            Constants.SetTotalCash(100);
            closePopUp();

        }
        else if (action.Equals("FreeSpinVideo"))
        {
            IntegrationManager.Instance.ShowHeyzApp_RewardsVideo();

             closePopUp();
        }

        else if (action.Equals("IncCash"))
        {
            // Congrats, Notification, IncCash and FreeCashOk each add 100 cash.
            Constants.SetTotalCash(100);
            topBarUI.TotalCashUI();
            closePopUp();
        }

        else if(action.Equals("playSpin"))
        {
            // Reached from the popup offered when no free spin is left; checkAndSpin decides
            // between charging 100 cash and the out-of-cash popup.
            FindObjectOfType<DailySpinUIController>().checkAndSpin();
            closePopUp();
        }
        if (action.Equals("ok"))
        {
            closePopUp();
        }

         if(action.Equals("FreeCashOk"))
        {
            Constants.SetTotalCash(100);
            topBarUI.TotalCashUI();
            closePopUp();
        }
    }

    void UIUpdate()
    {
        topBarUI.TotalCashUI();
    }

    public void closePopUp()
    {

        if (Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.ButtonClick();
        }
        Destroy(gameObject, 0.2f);
    }
}
