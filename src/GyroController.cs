using UnityEngine;

public class GyroController : MonoBehaviour
{
    void Update()
    {
        // Radians a second to degrees this frame; the gyroscope's axes turn the other way.
        Vector3 rate = Input.gyro.rotationRateUnbiased * (Mathf.Rad2Deg * Time.deltaTime);
        transform.Rotate(-rate.x, -rate.y, 0);
    }

    public void EnableGyro()
    {
        Input.gyro.enabled = true;
    }

    public void DisableGyro()
    {
        Input.gyro.enabled = false;
    }
}
