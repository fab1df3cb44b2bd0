/*
 * Reads and writes sound and music settings and the missile, cash and score counters in
 * PlayerPrefs. The counter setters take a change to add, not a new total, and clamp the result at
 * zero.
 */
using UnityEngine;

public static class Constants 
{
	public static bool isSoundOn()
	{
		// A stored 0, or no key at all, means sound is on; any other stored value means off.
		// isMusicOn works the same way.
		if(PlayerPrefs.GetInt("sound",0) == 0)
			return true;
		else
			return false;
	}
	
	public static bool isMusicOn()
	{
		if(PlayerPrefs.GetInt("music",0) == 0)
			return true;
		else
			return false;
	}
	
	public static void setMusic(int val)
	{
		PlayerPrefs.SetInt("music",val);
	}
	
	public static void setSound(int val)
	{
		PlayerPrefs.SetInt("sound",val);
	}

    // Missiles
    public static int GetTotalMissile()
    {
        return PlayerPrefs.GetInt("TotalMissile", 3);
    }

    public static void SetTotalMissile(int val)
    {
        // With 3 missiles stored and val of -5 the sum is -2, which is clamped to 0 before saving.
        int curVal = GetTotalMissile() + val;
        if (curVal <= 0)
            curVal = 0;

        PlayerPrefs.SetInt("TotalMissile", curVal);
    }


    // Total Cash
    public static int GetTotalCash()
    {
        return PlayerPrefs.GetInt("TotalCash", 0);
    }


    public static void SetTotalCash(int val)
    {
        int curVal = GetTotalCash() + val;
        if (curVal <= 0)
            curVal = 0;

        PlayerPrefs.SetInt("TotalCash", curVal);
    }

    // Total Score
    public static int GetTotalScore()
    {
        return PlayerPrefs.GetInt("TotalCash", 0);
    }


    public static void SetTotalScore(int val)
    {
        int curVal = GetTotalScore() + val;
        if (curVal <= 0)
            curVal = 0;

        PlayerPrefs.SetInt("TotalCash", curVal);
    }
}
