/*
 * Adds a value to the saved Currency, which is 0 when unset, and writes PlayerPrefs at once so the
 * total lasts beyond the run.
 */
using UnityEngine;

public class RewardedVideoController : MonoBehaviour
{
    public static RewardedVideoController Instance;

    void Awake()
    {
        Instance = this;
    }

    public void AddCurrency(int value)
    {
        PlayerPrefs.SetInt("Currency", PlayerPrefs.GetInt("Currency") + value);
        PlayerPrefs.Save();
    }
}
