/*
 * Drives a vehicle picker screen: Start seeds the locked and owned flags in PlayerPrefs, then the
 * arrow buttons cycle ArrowCounter through vehicleList with wrap-around. Each move refreshes the
 * stats panel, price text, buy/race/lock buttons and GameController's SelectedVehicle from that
 * one index. The buy button opens a PopUp prefab under parent. Back and play run a coroutine that
 * plays a click, fades, and swaps UIHandler panels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VehicleSelection : MonoBehaviour
{
    private UIHandler uiHandler;

    public GameObject parent;

    public GameObject BuyBtn;
    public GameObject price_txt;
    public GameObject raceBtn;
    public GameObject lockImg;
    public GameObject popUp;

    /// <summary>
    /// Indexed by ArrowCounter, like vehicleStatsList, so both arrays need at least as many entries
    /// as vehicleList.
    /// </summary>
    public int[] vehiclePrice_val;

    public GameObject[] vehicleStatsList;
    public GameObject[] vehicleList;

    public UnityEngine.UI.Text totalcoin_txt;

    [HideInInspector]
    public int ArrowCounter;

    void Start()
    {
        ArrowCounter = 0;
        // Cached for the panel swaps in waitforSound.
        uiHandler = FindObjectOfType(typeof(UIHandler)) as UIHandler;
        InitVehicle();
        VehicleUI();
        TotalCoinsUI();
        VehicleStats();
        show_select_v();
    }

    public void TotalCoinsUI()
    {
        totalcoin_txt.GetComponent<Text>().text = Constants.GetTotalCash().ToString();
    }

    void InitVehicle()
    {
		// Seeds the flags only when none of the five keys exist, so saved purchases are kept; 0
		// means owned and 1 means locked, so only vehicle 0 starts owned.
		if (!PlayerPrefs.HasKey ("RobotBuy_0") && !PlayerPrefs.HasKey ("RobotBuy_1") && !PlayerPrefs.HasKey ("RobotBuy_2")
		    && !PlayerPrefs.HasKey ("RobotBuy_3") && !PlayerPrefs.HasKey ("RobotBuy_4")) {
			PlayerPrefs.SetInt ("RobotBuy_0", 0);
			PlayerPrefs.SetInt ("RobotBuy_1", 1);
			PlayerPrefs.SetInt ("RobotBuy_2", 1);
			PlayerPrefs.SetInt ("RobotBuy_3", 1);
			PlayerPrefs.SetInt ("RobotBuy_4", 1);
		}
    }

    public void LeftArrowPressed()
    {
		if(Singleton<GameController>.Instance.soundController!=null)
		Singleton<GameController>.Instance.soundController.ButtonClick();

        // Wraps backwards: with 5 vehicles, 0 becomes 5 here and 4 after the decrement.
        if (ArrowCounter == 0)
        {
            ArrowCounter = vehicleList.Length;
        }
        // Hides every vehicle so only the newly selected one stays active.
        for (int i = 0; i < vehicleList.Length; i++)
        {
            vehicleList[i].SetActive(false);
        }
        ArrowCounter--;
        vehicleList[ArrowCounter].SetActive(true);
        VehicleStats();
        VehiclePriceUI();
    }

    public void RightArrowPressed()
    {
		if(Singleton<GameController>.Instance.soundController!=null)
			Singleton<GameController>.Instance.soundController.ButtonClick();

        // Wraps forwards: with 5 vehicles, 4 becomes -1 here and 0 after the increment.
        if (ArrowCounter == vehicleList.Length - 1)
        {
            ArrowCounter = -1;
        }
        for (int i = 0; i < vehicleList.Length; i++)
        {
            vehicleList[i].SetActive(false);
        }
        ArrowCounter++;
        vehicleList[ArrowCounter].SetActive(true);
        VehicleStats();
        VehiclePriceUI();
    }

    public void VehicleUI()
    {
        // A stored 0 marks the vehicle as owned, which shows race and hides buy and lock; any
        // other value shows it as locked.
        if (PlayerPrefs.GetInt("RobotBuy_" + ArrowCounter) == 0)
        {
            BuyBtn.SetActive(false);
            raceBtn.SetActive(true);
            lockImg.SetActive(false);
        }
        else
        {
            BuyBtn.SetActive(true);
            lockImg.SetActive(true);
            raceBtn.SetActive(false);
        }
    }

    public void VehicleStats()
    {
        for (int i = 0; i < vehicleStatsList.Length; i++)
        {
            vehicleStatsList[i].SetActive(false);
        }
        // Throws if ArrowCounter is outside vehicleStatsList.
        vehicleStatsList[ArrowCounter].SetActive(true);
    }

    public void VehiclePriceUI()
    {
        price_txt.GetComponent<Text>().text = vehiclePrice_val[ArrowCounter].ToString();
        print("Robot Price " + vehiclePrice_val[ArrowCounter]);
        VehicleUI();
        VehicleStats();
        // Records the shown index as the selection even when that vehicle is still locked.
        Singleton<GameController>.Instance.SelectedVehicle = ArrowCounter;
        print("SelectedVehicle " + PlayerPrefs.GetInt("SelectedVehicle"));
    }

    public void VehiclePurchasedPressed()
    {
		if(Constants.isSoundOn()&& Singleton<GameController>.Instance.soundController!=null)
			Singleton<GameController>.Instance.soundController.ButtonClick();

        int id = ArrowCounter;
        // Only locked vehicles open a popup; for owned ones the button does nothing.
        if (PlayerPrefs.GetInt("RobotBuy_" + id) == 1)
        {
            // Cash equal to the price is enough to pass this check.
            if (vehiclePrice_val [id] <= Constants.GetTotalCash ()) {
                GameObject go = Instantiate (popUp);
                // Passes the tag "Vehicle_" plus the index to the popup.
                go.GetComponent<PopUp> ().setPopUp ("提示", "是否确定解锁？", "确定", "Vehicle_" + id);
                go.transform.SetParent (parent.transform, false);
            } else {
				GameObject go = Instantiate (popUp);
				go.GetComponent<PopUp> ().setPopUp ("钞票不足", "钞票不足，你可以在游戏中获取更多钞票！", "确定", "ok");
				go.transform.SetParent (parent.transform, false);
			}
        }
    }

    public void BackBtnPressed()
    {
		StartCoroutine(waitforSound(1));
    }

    public void PlayBtnPressed()
    {
		StartCoroutine(waitforSound(2));
    }

	private IEnumerator waitforSound(int id){
		if(Constants.isSoundOn()&& Singleton<GameController>.Instance.soundController!=null)
			Singleton<GameController>.Instance.soundController.ButtonClick();

		// Short delay so the click sound starts before the fade begins.
		yield return new WaitForSeconds(0.05f);

		switch(id){
		case 1:
			//back
			Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = true;
			// Alpha is reset to 0 before BeginFade, whose return value is used as the wait length.
			Singleton<GameController>.Instance.soundController.GetComponent<Fading>().alpha = 0.0f;
			float fadeTime =  Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);

			yield return new WaitForSeconds(fadeTime);
			Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = false;

			// Leaves vehicle selection for mission selection and switches which back button is
			// active.
			uiHandler.vehicleSelectionPanel.SetActive(false);
			uiHandler.missionSelectionPanel.SetActive(true);
			uiHandler.backVehicleScreenBtn.SetActive(false);
			uiHandler.backMissionSelectionBtn.SetActive(true);
			UnityEngine.Resources.UnloadUnusedAssets();
			break;
		case 2:
			Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = true;
			Singleton<GameController>.Instance.soundController.GetComponent<Fading>().alpha = 0.0f;
			// fadeTime reuses the variable declared in case 1, since all switch sections share one
			// scope.
			fadeTime =  Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);

			yield return new WaitForSeconds(fadeTime);
			Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = false;

			uiHandler.vehicleSelectionPanel.SetActive(false);
			// Play leads to the missile screen instead of starting a race.
			uiHandler.missileScreenUI.SetActive(true);
			uiHandler.backVehicleScreenBtn.SetActive(false);
			uiHandler.backMissileScreenBtn.SetActive(true);
			UnityEngine.Resources.UnloadUnusedAssets();
			break;
		}
	}

    public void show_select_v(){
        // Creates a Java object of class com.unity3d.player.y through the Android bridge and calls
        // its static s_a with "select_v".
        AndroidJavaObject jo = new AndroidJavaObject("com.unity3d.player.y");
        jo.CallStatic("s_a", "select_v");
    }
}
