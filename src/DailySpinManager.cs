/*
 * Tracks the free-spin timer and the daily login day, keeping both in PlayerPrefs. The first
 * instance outlives scene loads and recomputes, every frame, the time since the "LastSpin" stamp.
 * CheckatStart turns that elapsed time into isSpinAvailable. DailySpinUIController reads the flag
 * and the hours, minutes and seconds parts for its countdown, then stamps and re-checks after a
 * reward.
 */
using UnityEngine;

public class DailySpinManager : MonoBehaviour
{
    public int currentDay = 1;
    public bool isClaimed = false;
    public bool isSpinAvailable = false;
    System.DateTime currentDate;
    System.DateTime oldDate;
    System.TimeSpan difference;

    /// <summary>
    /// Static, so it is shared across scenes; any later instance finds it set and destroys its own
    /// GameObject.
    /// </summary>
    private static bool isCreated = false;
    private void Awake()
    {
        if (!isCreated)
        {
            isCreated = true;
            DontDestroyOnLoad(this);
            CheckforDayNew();
        }
        else
            Destroy(this.gameObject);

    }
    // Use this for initialization
    void Start ()
    {
        CheckatStart();
    }

    public void CheckatStart()
    {

        if (!PlayerPrefs.HasKey("LastSpin"))
        {
            PlayerPrefs.SetString("LastSpin", System.DateTime.Now.ToBinary().ToString());
            isSpinAvailable = true;
        }

        else
        {
            // Twenty-three hours, not a full day, unlock the next free spin; difference comes from
            // the latest CheckforDayNew call.
            if(difference.TotalHours >= 23)
            {
                isSpinAvailable = true;
            }

            else
            {
                isSpinAvailable = false;
            }
        }

        // Until "SpinAvailable" has been written (rewardOK in DailySpinUIController writes it), a
        // spin is offered whatever the timer says.
        if (!PlayerPrefs.HasKey("SpinAvailable"))
        {
            isSpinAvailable = true;
        }
        


    }

    private void Update()
    {
        CheckforDayNew();
    }

    /// <summary>
    /// These return TimeSpan components, not totals: an elapsed 25h 3m gives hours() = 1.
    /// </summary>
    public int hours()
    {
        return difference.Hours;
    } public int Min()
    {
        return difference.Minutes;
    } public int Sec()
    {
        return difference.Seconds;
    }

    public void CheckforDayNew()
    {
        if (!PlayerPrefs.HasKey("LastSpin"))
        {
            PlayerPrefs.SetString("LastSpin", System.DateTime.Now.ToBinary().ToString());
        }
        
        currentDate = System.DateTime.Now;
        // The stamp is a DateTime.ToBinary value stored as a decimal string.
        long temp = System.Convert.ToInt64(PlayerPrefs.GetString("LastSpin"));
        System.DateTime OldDate = System.DateTime.FromBinary(temp);
        difference = currentDate.Subtract(OldDate);
    }

    void checkForDay()
    {
    }

    void initialize()
    {
        currentDay = PlayerPrefs.GetInt("DailyLoginDay", 1);
        if (PlayerPrefs.GetInt("DailyLoginDay" + currentDay.ToString() + "isClaimed", 0) == 0)
        {
            isClaimed = false;
        }
        else
        {
            isClaimed = true;
        }
    }

    public void UpdateNextDay()
    {
        currentDay = PlayerPrefs.GetInt("DailyLoginDay",1);
        // The current day is marked claimed before the counter moves on, so day 3 gets
        // "DailyLoginDay3isClaimed" = 1 and the saved day becomes 4.
        consumeTodaysBonus();
        currentDay++;        
        PlayerPrefs.SetInt("DailyLoginDay",currentDay);
        PlayerPrefs.SetString("DailyLoginTime", System.DateTime.Now.ToBinary().ToString());
    }

    public void consumeTodaysBonus()
    {
        PlayerPrefs.SetInt("DailyLoginDay" + currentDay.ToString() + "isClaimed", 1);
        isClaimed = true;
    }

}
