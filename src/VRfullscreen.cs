using UnityEngine;

/// <summary>
/// On-screen viewing: while enabled, turns the camera with the phone's gyroscope, which MouseLook
/// switches on. Cardboard mode disables it.
/// </summary>
public class VRfullscreen : MonoBehaviour
{
    void Update()
    {
        // The gyroscope's frame is right-handed and Unity's is left-handed, so z and w change sign.
        Quaternion actitud = Input.gyro.attitude;
        transform.localRotation = new Quaternion(actitud.x, actitud.y, -actitud.z, -actitud.w);
    }
}
