/*
 * Gives an object a screen-space health panel. Start creates the panel under a canvas and finds
 * its two bars, and every Update places it at the screen projection of a point healthPanelOffset
 * above the object. Repeated SetHealthOn calls fill a loading bar while isdetected is set, and
 * once it is full they swap it for the health bar. SetHealthOFF hides both after three seconds,
 * and OnDestroy removes the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ModifiedHealthBar : MonoBehaviour
{

    public GameObject healthPanel;

    GameObject HP;
    public GameObject canvas;

    public Image LoadingBar;
    public Image HealthBar;
    public bool isdetected;
    float FOV;
    public float tempVal;
    public float Distance;
    public bool isActiveatStart;

    public float healthPanelOffset = 0.35f;

    Coroutine healthOffRoutine;

    void Start()
    {
        HP = Instantiate(healthPanel);
        HP.transform.SetParent(canvas.transform, false);

        // Fixed child paths: the health Image is child 0/0/0 and the loading Image is child 1/0 of
        // the panel, so the prefab must keep that layout.
        HealthBar = HP.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetComponent<Image>();
        LoadingBar = HP.transform.GetChild(1).transform.GetChild(0).transform.GetComponent<Image>();
    }

    void Update()
    {

        Vector3 pos = new Vector3(transform.position.x, transform.position.y + healthPanelOffset, transform.position.z);
        Vector3 viewPos = Camera.main.WorldToScreenPoint(pos);
        HP.transform.position = new Vector3(viewPos.x, viewPos.y, viewPos.z);

    }

    public void SetHealthOn()
    {
        if (isdetected && LoadingBar.fillAmount < 1)
        {
            LoadingBar.GetComponentInParent<CanvasGroup>().alpha = 1;

            // Adds twice deltaTime per call, so calls made every frame fill the bar from 0 to 1 in
            // about half a second.
            LoadingBar.fillAmount += Time.deltaTime * 2;

            CheckHealthOffset();

        }
        // Also runs after isdetected is cleared, so a full loading bar still switches to the
        // health bar once.
        if (LoadingBar.fillAmount >= 1 && HealthBar.GetComponentInParent<CanvasGroup>().alpha <= 0)
        {
            HealthBar.GetComponentInParent<CanvasGroup>().alpha = 1;
            LoadingBar.GetComponentInParent<CanvasGroup>().alpha = 0;
            CheckHealthOffset();
            isdetected = false;
        }
    }
    public void SetHealthOFF()
    {
        // Stopping the previous coroutine restarts the three-second delay; SetHealthOn does not
        // cancel a pending hide.
        if (healthOffRoutine != null)
        {
            StopCoroutine(healthOffRoutine);
        }
        healthOffRoutine = StartCoroutine(HealthOffWitDelay());
    }
    IEnumerator HealthOffWitDelay()

    {
        yield return new WaitForSeconds(3);

        isdetected = false;
        LoadingBar.fillAmount = 0;

        LoadingBar.GetComponentInParent<CanvasGroup>().alpha = 0;
        HealthBar.GetComponentInParent<CanvasGroup>().alpha = 0;

    }

    void CheckHealthOffset()
    {
        Distance = Vector3.Distance(Camera.main.GetComponent<Camera>().transform.position, this.transform.position);
        FOV = Camera.main.GetComponent<Camera>().fieldOfView;

        // FOV 30 or more gives 4 at any distance. FOV 10 or less gives 2.75 for distances over 20
        // up to 45, 3.75 above 45 and 3.5 at 20 or less; exactly 45 takes 2.75. An FOV between 10
        // and 30 leaves the offset unchanged.
        if (FOV >= 30 && Distance >= 45)
        {
            healthPanelOffset = 4;
        }
        else if (FOV >= 30 && Distance <= 45)
        {
            healthPanelOffset = 4f;

        }
        else if (FOV <= 10 && Distance <= 45 && Distance > 20)
        {
            healthPanelOffset = 2.75f;

        }
        else if (FOV <= 10 && Distance >= 45)
        {
            healthPanelOffset = 3.75f;

        }
        else if (FOV <= 10 && Distance <= 20)
        {
            healthPanelOffset = 3.5f;

        }

    }

    void OnDestroy()
    {
        // The panel lives under the canvas, so it goes with the enemy here.
        if (HP)
        {
            Destroy(HP);
        }
    }
}
