/*
 * Holds the player's current mission, level and vehicle choices and shared in-game references, and
 * keeps mission unlock flags and per-mission level progress in PlayerPrefs.
 */
using UnityEngine;

public class GameController : Singleton<GameController>
{
    public int SelectedMission;
    public int SelectedLevel;
    public int SelectedVehicle;

    public SoundController soundController;

    // InGame
    public bool isGameCompleted;
    public int cameFromLevelCompleted;
    public ScoreManager scoreManager;
    public InGameController ref_InGameController;

    public void MissionUnLock()
    {
        // Only missions 1 and 2 write a flag; any other selected mission leaves PlayerPrefs
        // unchanged.
        if (Singleton<GameController>.Instance.SelectedMission == 1)
        {
            PlayerPrefs.SetInt("Mission_1", 0);
        }

        else if (Singleton<GameController>.Instance.SelectedMission == 2)
        {
            PlayerPrefs.SetInt("Mission_2", 0);
        }

    }

    public int GetUnlockLevels()
    {
        // The key is the mission number followed by an underscore, so mission 2 uses "2_". The
        // value defaults to 1 when absent.
        int unlockedLevels = PlayerPrefs.GetInt(SelectedMission + "_", 1);
        print("levels unlock :" + unlockedLevels);
        return unlockedLevels;
    }

    public void SetUnlockLevels()
    {
        // Progress grows only when the level just played is the highest unlocked one. With 3
        // unlocked, finishing level 3 stores 4 and finishing level 2 changes nothing; the count
        // stops at 10.
        if(SelectedLevel == GetUnlockLevels())
        {
            int unlockedLevels = GetUnlockLevels();

            if( unlockedLevels != 10)
            {
                unlockedLevels++;
                PlayerPrefs.SetInt(SelectedMission + "_", unlockedLevels);
                print("Total Levels Unlock = " + GetUnlockLevels());
            }
        }
       
    }
    
}
