using UnityEngine;
using System.Collections;

/// <summary>
/// The daily spin wheel. ChoiceRandom draws a sector by its probability, turns the wheel to that
/// sector's angle over spinTime seconds, then hands the sector's ID to the spin screen.
/// </summary>
public class DailyBonusController : MonoBehaviour
{
    public BonusItem[] sectors;
    public DailySpinUIController spinUI;
    public float spinTime = 3f;
    public int fullTurns = 5;

    public void ChoiceRandom(bool val)
    {
        // ProbabilityController sorts the sectors in place, so the index is read from the same array.
        int index = ProbabilityController.ChoiceRandom(sectors);
        StartCoroutine(Spin(sectors[index], val));
    }

    IEnumerator Spin(BonusItem item, bool val)
    {
        float start = transform.localEulerAngles.z;
        float end = 360f * fullTurns + item.Angle;
        for (float t = 0; t < spinTime; t += Time.deltaTime)
        {
            transform.localEulerAngles = new Vector3(0, 0, Mathf.Lerp(start, end, t / spinTime));
            yield return null;
        }
        transform.localEulerAngles = new Vector3(0, 0, item.Angle);
        spinUI.spinComplete(item.ID, val);
    }
}
