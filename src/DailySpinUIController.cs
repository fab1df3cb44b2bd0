/*
 * Runs the spin-wheel screen: it shows the spin count and the free-spin countdown, starts free or
 * paid spins through DailyBonusController, and pays out the landed sector's reward. Each frame it
 * reads DailySpinManager.isSpinAvailable to choose between the free-spin and buy panels. Starting
 * a spin disables the play, buy and back buttons until spinComplete re-enables them. rewardOK then
 * stamps the free-spin time and makes the manager block the next free spin.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailySpinUIController : MonoBehaviour {


    public DailyBonusController refBonus;
    public Button playBtn;
    public Button buyspinBtn;
    public GameObject rewardPanel;
    public GameObject ClaimPanel;

    private DailySpinManager manager;
    private StoreManager storeManager;

    public Text rewardText;
    public Text rewardText2;

    int spinsAvailable;
    public Text RemaingingSpins;

    private void Awake()
    {
       // Both are looked up once by type; without a DailySpinManager and a StoreManager in the
       // scene, later calls on these fields throw a NullReferenceException.
       manager = FindObjectOfType<DailySpinManager>();
        storeManager = FindObjectOfType<StoreManager>();
    }
    // Use this for initialization
    void Start () {
        // A missing "TotalSpins" key is seeded with one spin on first run.
        if (!PlayerPrefs.HasKey("TotalSpins"))
        {
            PlayerPrefs.SetInt("TotalSpins", 1);
            RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();
        }



        // With no spins left the play button starts disabled.
        if (PlayerPrefs.GetInt("TotalSpins") < 1)
        {
            playBtn.interactable = false;
            RemaingingSpins.text = "Remaining Spins  " + 0;
        }

        else
        {
            RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();
        }

    }

    public GameObject BuyPanel;
    public GameObject FreeSpinPanel;
    public GameObject TimerPanel;
    public Text HR;
    public Text Min;
    public Text Sec;
    public GameObject backSpin;
    public GameObject popUp;
    public GameObject popUpParent;
    public bool isFreeSpin;

	// Update is called once per frame
	void Update () {
        // Refreshed every frame, so spin changes from the store or from rewards show without an
        // explicit call.
        RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();

        if (!PlayerPrefs.HasKey("TotalSpins"))
        {
            PlayerPrefs.SetInt("TotalSpins", 1);
            RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();
        }

        if (!manager.isSpinAvailable)
        {
            // Counts down the whole seconds left of the 23 hours. An elapsed 2h10m5.5s displays
            // 20:49:54.
            HR.text = (22 - manager.hours()).ToString();
            Min.text = ":"+ (59 - manager.Min()).ToString();
            Sec.text = ":" + (59 - manager.Sec()).ToString();
            FreeSpinPanel.SetActive(false);
            // While the free spin is locked, the buy panel replaces the free-spin panel.
            BuyPanel.SetActive(true);
        }
        else
        {
            HR.text = "00";
            Min.text = ":00";
            Sec.text =":00";
            FreeSpinPanel.SetActive(true);
            BuyPanel.SetActive(false);
        }
       

	}

    public void ButtonPressed(string action)
    {
        switch (action)
        {
            case "Exit":
                break;

            // The free path: ChoiceRandom(true) starts the wheel, and isFreeSpin tells rewardOK to
            // restart the 23-hour timer.
            case "Play":
                Debug.Log("ButtonPressed "+ storeManager.GetTotalSpins());
                playBtn.interactable = false;
                buyspinBtn.interactable = false;
                refBonus.ChoiceRandom(true);
                isFreeSpin = true;
                backSpin.GetComponent<Button>().interactable = false;
                    break;
            // The paid path leaves the timer alone; checkAndSpin either charges cash or offers a
            // video.
            case "buySpin":
                isFreeSpin = false;
                checkAndSpin();
                backSpin.GetComponent<Button>().interactable = false;
                break;
            default:
                break;
        }
    }

    public void PurchaseSpingByPlay()
    {
        GameObject popUpObj = Instantiate(popUp);
        // The "playSpin" action makes the popup's button call checkAndSpin.
        popUpObj.GetComponent<PopUp>().setPopUp("No spin available", "Do you want to Spin for 100 Cash?", "YES", "playSpin");
        popUpObj.transform.SetParent(popUpParent.transform, false);
    }

    public void checkAndSpin()
    {
        // A paid spin costs 100 cash; PopUp passes SetTotalCash negative amounts for charges and
        // positive ones for rewards.
        if(Constants.GetTotalCash() >= 100)
        {
            refBonus.ChoiceRandom(false);
            buyspinBtn.interactable = false;
            playBtn.interactable = false;
            Constants.SetTotalCash(-100);
            FindObjectOfType<TopBarUI>().TotalCashUI();
        }
        else
        {
            GameObject popUpObj = Instantiate(popUp);
            // The "FreeSpinVideo" action sends the popup's button to the rewarded video instead.
            popUpObj.GetComponent<PopUp>().setPopUp("Warning", "Sorry ! \n You are out of Cash now.\nWatch Video to earn Free Spin.", "Watch Video", "FreeSpinVideo");
            popUpObj.transform.SetParent(popUpParent.transform, false);
        }

    }

    public void spinComplete(int choice, bool val = true)
    {
        // With val false no spin is counted. Otherwise, with spinsAvailable at zero or below, the
        // spin advances the login day; if spins remain, one stored spin is consumed and the count
        // is refreshed.
        if (val)
        {
            if (spinsAvailable <= 0)
            {
              
                manager.UpdateNextDay();
            }
            else
            {
                storeManager.consumeSpin();
                spinsAvailable = storeManager.GetTotalSpins();
            }
                 
        }

        // Play comes back only if the manager still reports a free spin; buy and back always come
        // back.
        if(manager.isSpinAvailable)
            playBtn.interactable = true;
        buyspinBtn.interactable = true;
        showRewardPopUp(choice);
        Debug.Log("Spin Complete");
        backSpin.GetComponent<Button>().interactable = true;
    }

    void showRewardPopUp(int id)
    {
        // Sector IDs map to rewards: 3, 5 and 8 give 200, 300 and 100 cash; 1, 4 and 7 give 2, 1
        // and 3 missiles; 2 and 6 give one spin. Any other ID pays nothing and leaves the previous
        // text.
        switch (id)
        {
            case 5:
                rewardText2.text = "you have got 300 Cash";
                
                storeManager.addCash(300);
                FindObjectOfType<TopBarUI>().TotalCashUI(); 
                break;
            case 8:
                rewardText2.text = "you have got 100 Cash";
                
                storeManager.addCash(100);
                FindObjectOfType<TopBarUI>().TotalCashUI();
                break;
            case 3:
                rewardText2.text = "you have got 200 Cash";

                storeManager.addCash(200);
                FindObjectOfType<TopBarUI>().TotalCashUI();
                break;
            case 4:
                rewardText2.text = "You have got 1 Missiles";

                storeManager.addMissile(1);
                break;
            case 1:
                rewardText2.text = "You have got 2 Missiles";

                storeManager.addMissile(2);
                break;
            case 2:
                rewardText2.text = "you have got 1 free Spin";
                storeManager.addSpins( 1);
                break;

            case 7:
                rewardText2.text = "You have got 3 Missile";

                storeManager.addMissile(3);
                break;

                case 6:
                rewardText2.text = "You have got 1 free spin";
                storeManager.addSpins(1);
                break;

        }
        rewardPanel.SetActive(true);
        RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();
    }

    public void rewardOK()
    {
        rewardPanel.SetActive(false);
        ClaimPanel.SetActive(true);

        if (isFreeSpin)
        {
            // Only a free spin restarts the timer, by stamping "LastSpin" with now.
            PlayerPrefs.SetString("LastSpin", System.DateTime.Now.ToBinary().ToString());
        }
        // Writing this key ends the first-run rule in CheckatStart that offers a spin regardless
        // of time.
        PlayerPrefs.SetString("SpinAvailable", "true");

        manager.CheckatStart();
        // CheckatStart still sees the elapsed time from the last frame, measured from the old
        // stamp, so the flag is cleared explicitly; the next Update measures from the new stamp.
        manager.isSpinAvailable = false;

    }

    public void ClaimPanelOff()
    {
        ClaimPanel.SetActive(false);
    }

    public void BackSpin()
    {
        backSpin.SetActive(false);
        gameObject.SetActive(false);
    }
}
