using UnityEngine;

/// <summary>
/// The daily spin's prizes and spin count, kept in PlayerPrefs. Cash and missiles go through
/// Constants.
/// </summary>
public class StoreManager : MonoBehaviour
{
    public int GetTotalSpins()
    {
        return PlayerPrefs.GetInt("TotalSpins", 0);
    }

    public void consumeSpin()
    {
        PlayerPrefs.SetInt("TotalSpins", Mathf.Max(GetTotalSpins() - 1, 0));
    }

    public void addSpins(int count)
    {
        PlayerPrefs.SetInt("TotalSpins", GetTotalSpins() + count);
    }

    public void addCash(int cash)
    {
        Constants.SetTotalCash(cash);
    }

    public void addMissile(int count)
    {
        Constants.SetTotalMissile(count);
    }
}
