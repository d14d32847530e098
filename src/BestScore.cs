/*
 * Holds the score labels and the best score: SaveRecords stores a score only when it beats the
 * saved one (0 when none is saved), then saves and shows the stored best.
 */
using UnityEngine;

public class BestScore : MonoBehaviour
{
    public static BestScore Instance;

    public UILabel[] scoreLabels;
    public UILabel bestLabel;

    void Awake()
    {
        Instance = this;
    }

    public void UpdateCurrentScore(int score, int index)
    {
        scoreLabels[index].text = score.ToString();
    }

    public void SaveRecords(int score)
    {
        if (score > PlayerPrefs.GetInt("BestScore"))
        {
            PlayerPrefs.SetInt("BestScore", score);
        }
        PlayerPrefs.Save();

        bestLabel.text = PlayerPrefs.GetInt("BestScore").ToString();
    }
}
