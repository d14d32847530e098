/*
 * A singleton menu controller that cycles through selectItems, showing one at a time, and switches
 * between the select, control, game and game-over containers. LoadGame passes the chosen itemIndex
 * to GGGame.Open to start a session. Awake activates the first item, and Start opens the selection
 * screen with the joystick hidden.
 */
using UnityEngine;

public class GGSelect : MonoBehaviour
{
    public static GGSelect Instance;

    [Header ("[Main Containers]")]
    public GameObject selectContainer;
    public GameObject gameContainer;
    public GameObject endGameContainer;

    [Header ("[Select Items]")]
    public int itemIndex;
    public GameObject[] selectItems;
    int maxIndex;
    int prevIndex;

    [Header ("[Controls]")]
    public GameObject controlContainer;
    public GameObject JoyStick;
    
    void Awake()
    {
        Instance = this;

        // maxIndex is the last valid index; e.g. 4 items give 3.
        maxIndex = selectItems.Length - 1;

        if(selectItems.Length > 0)
        {
            selectItems[0].SetActive(true);
        }
    }

    void Start()
    {
        ShowSelect();

        JoyStick.SetActive(false);
    }

    public void SwitchLeft()
    {
        prevIndex = itemIndex;

        // Wraps around: from 0 it goes to maxIndex, so with 4 items index 0 becomes 3.
        if (itemIndex == 0)
        {
            itemIndex = maxIndex;
        }
        else
        {
            itemIndex--;
        }

        // The old item is hidden before the new one is shown; with a single item both indices are
        // 0, so it is re-enabled and stays visible.
        selectItems[prevIndex].SetActive(false);
        selectItems[itemIndex].SetActive(true);
    }

    public void SwitchRight()
    {
        prevIndex = itemIndex;

        // Wraps around: from maxIndex it goes back to 0.
        if (itemIndex == maxIndex)
        {
            itemIndex = 0;
        }
        else
        {
            itemIndex++;
        }

        selectItems[prevIndex].SetActive(false);
        selectItems[itemIndex].SetActive(true);
    }

    public void ShowSelect()
    {
        selectContainer.SetActive(true);
        gameContainer.SetActive(false);
        controlContainer.SetActive(false);
    }

    public void ShowSelectControls()
    {
        selectContainer.SetActive(false);
        gameContainer.SetActive(false);
        controlContainer.SetActive(true);
    }

    public void ShowGame()
    {
        selectContainer.SetActive(false);
        gameContainer.SetActive(true);
        controlContainer.SetActive(false);
    }

    public void ShowGameOver()
    {
        endGameContainer.SetActive(true);
        controlContainer.SetActive(false);
        gameContainer.SetActive(false);
        JoyStick.SetActive(false);
    }

    public void JoyStickOff()
    {
        JoyStick.SetActive(false);
    }

    public void LoadGame()
    {
        // The game UI and joystick are shown before Open unfreezes time and starts the timer.
        ShowGame();
        JoyStick.SetActive(true);
        GGGame.Instance.Open(itemIndex);
    }
}
