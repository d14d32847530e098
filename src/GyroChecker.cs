/*
 * A singleton that records whether the player chose gyroscope or touch input. When GGGame.Open
 * calls SetGyroChecker, it enables the matching component. On devices without a gyroscope, Start
 * shows a label and disables the gyro option's collider. Gyro is turned off on quit if it was
 * selected.
 */
using UnityEngine;

public class GyroChecker : MonoBehaviour
{
    public static GyroChecker Instance;

    GGGame GS;

    public GyroController gyroScript;
    public UnityStandardAssets.CrossPlatformInput.TouchPad touchScript;

    public GameObject gyroObject;
    public GameObject gyroLabel;

    bool isGyro;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GS = GGGame.Instance;

        CheckSystem();
    }

    void CheckSystem()
    {
        if(!SystemInfo.supportsGyroscope)
        {
            gyroLabel.SetActive(true);
            gyroObject.GetComponent<Collider>().enabled = false;
        }
    }

    public void SelectGyro()
    {
        isGyro = true;
        gyroScript.EnableGyro();
    }

    public void SelectTouch()
    {
        isGyro = false;
    }

    /// <summary>
    /// Touch is used unless SelectGyro was called, since isGyro starts false; this method only
    /// enables one script and disables neither.
    /// </summary>
    public void SetGyroChecker() 
    {
        if(isGyro)
        {
            gyroScript.enabled = true;
        }
        else
        {            
            touchScript.enabled = true;
        }
    }
    
    void OnApplicationQuit()
    {
        if(isGyro)
        {
            gyroScript.DisableGyro();
        }
    }

    public bool IsGyro()
    {
        return isGyro;
    }

}
