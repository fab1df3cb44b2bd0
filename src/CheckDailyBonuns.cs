/*
 * Decides at scene start whether to offer the daily bonus, and records each collection. On first
 * run, or once more than 24 hours have passed since the stored LoginDayTime, it waits one second,
 * opens the bonus panel and unlocks the current day's button through DailyBonusUiController.
 * RewardCollected advances the persisted gift counter, adds the reward to TotalCash, refreshes the
 * top bar and restarts the 24-hour clock.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckDailyBonuns : MonoBehaviour 
{
	public GameObject DailyBonus;
	private DailyBonusUiController refDailyBonusUIController;

	void Start () 
	{
		var loginTime = System.DateTime.Now;

        if (!PlayerPrefs.HasKey("HasLogin"))
        {
            PlayerPrefs.SetString("LoginDayTime", loginTime.ToString());
            Invoke("ShowDailyBonusPopUp", 1.0f);
            Invoke("ShowRewardButton", 1.0f);
        }
        else
        {
            // Parsed with the same local format that DateTime.ToString used when this key was
            // written.
            var LoginDayTime = System.Convert.ToDateTime(PlayerPrefs.GetString("LoginDayTime"));
            var TimeSpan = loginTime - LoginDayTime;

            // TotalDays > 1 already implies TotalHours > 24, so the hour test decides. For
            // example, 25 hours since the last collection passes, while 23 hours shows nothing.
            if(TimeSpan.TotalHours > 24 || TimeSpan.TotalDays > 1)
            {
                print("it is login after 24 hours");
                Invoke("ShowDailyBonusPopUp", 1.0f);
                Invoke("ShowRewardButton", 1.0f);
            }
        }        
	}

	void Awake () 
	{
		// Awake runs before Start, so this reference is ready when ShowRewardButton is invoked.
		// GetComponent also finds the component while the panel is inactive.
		refDailyBonusUIController = DailyBonus.GetComponent<DailyBonusUiController>();	
	}
	
	void Update () {	
	
	}

    public void ShowDailyBonusPopUp()
    {
        DailyBonus.SetActive(true);
    }

    public void ShowRewardButton()
    {
        if (refDailyBonusUIController != null)
        {
          refDailyBonusUIController.ActiveRewardImage();   
        } 
    }

    public int CurrentGiftStatus()
    {
        int giftStatus = PlayerPrefs.GetInt("CurrentGiftCollected", 0);

        return giftStatus;
    }

    public void RewardCollected(int reward)
    {
        // Once this key exists, Start takes the 24-hour branch instead of the first-run branch.
        PlayerPrefs.SetInt("HasLogin", 0);
        var giftStatus = PlayerPrefs.GetInt("CurrentGiftCollected",0);
		PlayerPrefs.SetInt("CurrentGiftCollected", giftStatus+1);
		var getCash = PlayerPrefs.GetInt("TotalCash",0);
		getCash+=reward;
		PlayerPrefs.SetInt("TotalCash",getCash);
        getCash= PlayerPrefs.GetInt("TotalCash",0);

        // giftStatus is the value read before the increment. After the seventh gift (old value 6,
        // stored 7), the counter returns to 0, so days cycle 0 to 6.
        if (giftStatus >= 6) PlayerPrefs.SetInt("CurrentGiftCollected", 0);

        FindObjectOfType<TopBarUI>().TotalCashUI();


		ResetTime();
	}

    public void ResetTime()
    {
        var loginTime = System.DateTime.Now;
        PlayerPrefs.SetString("LoginDayTime", loginTime.ToString());
    }
}
