/*
 * Holds scene references to the menu panels and their back buttons so other scripts can toggle
 * them; TopBarUI uses backMoreGame to show and hide the more-games back button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHandler : MonoBehaviour
{
    public GameObject mainMenuPanel;
    public GameObject missionSelectionPanel;
    public GameObject vehicleSelectionPanel;
    public GameObject missileScreenUI;
    public GameObject backExitBtn;
    public GameObject backMissionSelectionBtn;
    public GameObject backSpin;
    public GameObject backVehicleScreenBtn;
    public GameObject backMissileScreenBtn;
    public GameObject backInapp;
    public GameObject backMoreGame;



}
