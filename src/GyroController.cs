using UnityEngine;

/// <summary>
/// Turns its object with the phone's gyro attitude while enabled.
/// </summary>
public class GyroController : MonoBehaviour
{
    void OnEnable()
    {
        Input.gyro.enabled = true;
    }

    void Update()
    {
        transform.localRotation = Input.gyro.attitude;
    }
}
