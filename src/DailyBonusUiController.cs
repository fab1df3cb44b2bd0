/*
 * Drives the seven-day reward panel. Awake finds CheckDailyBonuns, labels every button with its
 * amount, locks all of them and ticks the days already collected. CheckDailyBonuns later unlocks
 * only the current day through ActiveRewardImage. Each RewardCollected_DayN handler passes its
 * amount to CheckDailyBonuns.RewardCollected, which stores cash and advances the counter. The
 * handler then ticks and locks its own button and plays the coin effect and sound. Days 2 to 7
 * first request a skippable video.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DailyBonusUiController : MonoBehaviour
{
    private CheckDailyBonuns refCheckDailyBonus;
    public List<Button> RewardImages;
    public List<int> RewardAmount;
    public GameObject CoinsEffect;
    public AudioClip CoinSound;

    void Start()
    {
      
    }

    void Awake()
    {       
        refCheckDailyBonus = FindObjectOfType<CheckDailyBonuns>();

        if (refCheckDailyBonus != null) 
        {
            int currentReward = refCheckDailyBonus.CurrentGiftStatus();

            // Needs at least seven entries in both RewardImages and RewardAmount. On each button,
            // child 0 is the collected tick and child 1 holds the amount Text.
            for (int i = 0; i < 7; i++)
            {
                RewardImages[i].interactable = false;
                RewardImages[i].gameObject.transform.GetChild(1).transform.gameObject.GetComponent<Text>().text = "X" + RewardAmount[i];
            }

            if (currentReward != 0)
            {               
                // The counter equals the number of days collected in the current cycle. For
                // example, 3 ticks days 1 to 3.
                for (int i = 0; i < currentReward; i++)
                {
                    RewardImages[i].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
                }
            }
        }        
    }
	
	void Update ()
    {       
    }

    //Close Button
    public void ClosePress()
    {
        this.gameObject.SetActive(false);
    }

    public void RewardCollected_Day1()
    {
        // Runs before the button is ticked, so the counter is already advanced and the cash
        // already saved when the visuals change.
        refCheckDailyBonus.RewardCollected(RewardAmount[0]);
        RewardImages[0].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardImages[0].interactable = false;
        ShowCoins_Effect_And_Sound(0);
    }

    public void RewardCollected_Day2()
    {
        //Show Skipable Video
        IntegrationManager.Instance.ShowUnity_SkipableVideo();

        refCheckDailyBonus.RewardCollected(RewardAmount[1]);
        RewardImages[1].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardImages[1].interactable = false;
        ShowCoins_Effect_And_Sound(1);
    }

    public void RewardCollected_Day3()
    {
        //Show Skipable Video
        IntegrationManager.Instance.ShowUnity_SkipableVideo();
        
        refCheckDailyBonus.RewardCollected(RewardAmount[2]);
        RewardImages[2].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardImages[2].interactable = false;
        ShowCoins_Effect_And_Sound(2);
    }

    public void RewardCollected_Day4()
    {
        //Show Skipable Video
        IntegrationManager.Instance.ShowUnity_SkipableVideo();

        refCheckDailyBonus.RewardCollected(RewardAmount[3]);
        RewardImages[3].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardImages[3].interactable = false;
        ShowCoins_Effect_And_Sound(3);
    }

    public void RewardCollected_Day5()
    {
        //Show Skipable Video
        IntegrationManager.Instance.ShowUnity_SkipableVideo();

        refCheckDailyBonus.RewardCollected(RewardAmount[4]);
        RewardImages[4].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardImages[4].interactable = false;
        ShowCoins_Effect_And_Sound(4);
    }

    public void RewardCollected_Day6()
    {
        //Show Skipable Video
        IntegrationManager.Instance.ShowUnity_SkipableVideo();

        refCheckDailyBonus.RewardCollected(RewardAmount[5]);
        RewardImages[5].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardImages[5].interactable = false;
        ShowCoins_Effect_And_Sound(5);
    }

    public void RewardCollected_Day7()
    {
        //Show Skipable Video
        IntegrationManager.Instance.ShowUnity_SkipableVideo();

        refCheckDailyBonus.RewardCollected(RewardAmount[6]);
        RewardImages[6].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardImages[6].interactable = false;
        ShowCoins_Effect_And_Sound(6);
    }

    public void ShowCoins_Effect_And_Sound(int id)
    {
        // Spawned at the panel's position, then parented to the button and moved onto it. The
        // effect is turned to -180 degrees on Y and removed after two seconds.
        GameObject CoinEffect = Instantiate(CoinsEffect, transform.position, Quaternion.identity);
        CoinEffect.transform.parent = RewardImages[id].transform;
        CoinEffect.transform.position = RewardImages[id].transform.position;
        CoinEffect.transform.eulerAngles = new Vector3(0, -180, 0);
        // Requires a SoundController in the scene.
        FindObjectOfType<SoundController>().audioOthers.PlayOneShot(CoinSound);
        Destroy(CoinEffect , 2.0f);
    }

    public void ActiveRewardImage()
    {
        // The counter value indexes the next uncollected day. Because CheckDailyBonuns wraps the
        // counter to 0 after seven gifts, the index stays within 0 to 6.
        int currentReward = refCheckDailyBonus.CurrentGiftStatus();
        RewardImages[currentReward].interactable = true;
    }
}
