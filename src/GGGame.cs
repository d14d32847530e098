/*
 * A singleton that runs a timed session. Start freezes time with timeScale 0. Open activates the
 * chosen item and the world, lets GyroChecker enable the chosen input and unfreezes time. While
 * the session is started, Update counts timeInSeconds down from startLeftTime; when it crosses
 * zero, the game ends, the score is granted as reward and it is recorded with BestScore. The class
 * also keeps an isFire flag that Fire sets and StopFire clears at end of frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GGGame : MonoBehaviour
{
    public static GGGame Instance;

    [Header ("[Main Settings]")]
    public bool isStarted;
    public GameObject player;
    public GameObject gameWorld;

    [Header ("[Game Items]")]
    public GameObject[] gameItems;

    [Header ("[TimeLeft Settings]")]
    public UILabel timerLabel;
    public float startLeftTime;

    float timeInSeconds;
    int seconds;
    int minutes;

    [Header ("[Reward]")]
    public int currentScore;
    public UILabel scoreLabel;

    bool isFire;
    public bool IsFire { get { return isFire; } }

    void Awake()
    {
        Instance = this;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void Start()
    {
        timeInSeconds = startLeftTime;
        scoreLabel.text = "0";

        Time.timeScale = 0f;
    }

    void Update()
    {
        if(isStarted)
        {
            if(timeInSeconds > 0)
            {
                timeInSeconds -= Time.deltaTime;

                // This runs only on the frame the timer crosses zero, because the outer check then
                // stops further decrements and GameOver clears isStarted.
                if(timeInSeconds <= 0)
                {
                    GameOver();

                    AddReward(currentScore);

                    BestScore.Instance.UpdateCurrentScore(currentScore, 0);
                    BestScore.Instance.SaveRecords(currentScore);
                }
            }

            // On the final frame timeInSeconds may be slightly negative; both casts truncate
            // toward zero, so the label still reads "00:00".
            UpdateTime();
        }
    }

    public void Open(int index)
    {
        gameItems[index].SetActive(true);
        gameWorld.SetActive(true);

        GyroChecker.Instance.SetGyroChecker();

        Time.timeScale = 1f;
        isStarted = true;
    }

    public void GameOver()
    {
        GGSelect.Instance.ShowGameOver();
        isStarted = false;
        Time.timeScale = 0f;
    }

    void UpdateTime()
    {
        // e.g. 125.7 seconds gives minutes 2 and seconds 5, shown as "02:05".
        seconds = (int)(timeInSeconds % 60);
        minutes = (int)(timeInSeconds / 60);

        timerLabel.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    public void AddScore(int value)
    {
        currentScore += value;        
        BestScore.Instance.UpdateCurrentScore(currentScore, 0);
    }

    public void AddReward(int value)
    {
        RewardedVideoController.Instance.AddCurrency(value); 
    }

    public void Fire()
    {
        isFire = true;
    }

    public void StopFire()
    {
        StartCoroutine(StopShooting());
    }

    IEnumerator StopShooting()
    {
        // Waiting until end of frame lets other scripts updating in the same frame still read
        // IsFire as true.
        yield return new WaitForEndOfFrame();

        isFire = false;
    }

}
