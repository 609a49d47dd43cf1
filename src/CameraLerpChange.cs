/*
 * Eases a camera rig toward a target pose and reports when it arrives. Change sets the target
 * position, Euler angles and zoom depth and clears stop. Each Update then moves the rig's local
 * position, rotation and first child's local z a fraction speed × deltaTime of the remaining gap,
 * so motion slows as it nears the target. Once all three are close enough, stop is set and a
 * single Camera ChangeFinish notification is pushed.
 */
using UnityEngine;

public class CameraLerpChange : MonoBehaviour
{
    private static CameraLerpChange m_instance;

    public static CameraLerpChange instance { get { return m_instance; } }

    public Vector3 pointPosition;
    public Vector3 pointeulerAngles;
    public float cameraZ;

    private Quaternion originalRotation;
    private Quaternion targetRotation;
    private bool stop;
    /// <summary>
    /// At 60 fps the lerp factor is 7/60 ≈ 0.117, so each frame covers about 11.7% of the remaining
    /// gap.
    /// </summary>
    private float speed = 7f;
    private void Awake()
    {
        m_instance = this;
    }

    private void Update()
    {
        if (!stop)
        {
            // The check uses all three targets, so ChangeFinish fires only once position, angle
            // and zoom depth have each settled. The angle is compared as rotations, so a target
            // of -170 matches the 190 that the engine reads back.
            if (Vector3.Distance(transform.localPosition, pointPosition) < 0.01f
                && Quaternion.Angle(transform.localRotation, Quaternion.Euler(pointeulerAngles)) < 0.1f
                && Vector3.Distance(transform.GetChild(0).localPosition, new Vector3(0, 0, cameraZ)) < 0.01f)
            {
                stop = true;
                Notification.Push(NotificationType.Camera, CameraEvent.ChangeFinish);
            }
            else
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, pointPosition, speed * Time.deltaTime);
                // The local Euler target is turned into a world rotation by briefly applying it
                // and reading transform.rotation, then the old rotation is restored. This lets the
                // blend happen between two quaternions rather than between raw angles.
                originalRotation = transform.rotation;
                transform.localEulerAngles = pointeulerAngles;
                targetRotation = transform.rotation;
                transform.rotation = originalRotation;
                transform.rotation = Quaternion.Lerp(originalRotation, targetRotation, speed * Time.deltaTime);
                // The first child carries the zoom depth, so at least one child is required. Its x
                // and y are pulled to 0.
                transform.GetChild(0).localPosition = Vector3.Lerp(transform.GetChild(0).localPosition, new Vector3(0, 0, cameraZ), speed * Time.deltaTime);
            }
        }


    }

    public void Change(float px, float py, float pz, float ax, float ay, float az, float cz)
    {
        stop = false;
        pointPosition = new Vector3(px, py, pz);
        pointeulerAngles = new Vector3(ax, ay, az);
        // The stored depth is already scaled by the zoom. For example, cz -3 with zoom 1.5 gives
        // -4.5.
        cameraZ = cz * GameManager.instance.zoom;
    }
    public bool Change(CameraFloatData cfd)
    {
        // Exact equality is tested against the stored targets, with cz scaled the same way as when
        // it was stored. A repeat request returns false and does not restart the motion, but a
        // change in zoom alone makes it restart.
        if (pointPosition == new Vector3(cfd.px, cfd.py, cfd.pz)
        && pointeulerAngles == new Vector3(cfd.ax, cfd.ay, cfd.az)
        && cameraZ == cfd.cz * GameManager.instance.zoom)
        {
            return false;
        }
        else
        {
            stop = false;
            pointPosition = new Vector3(cfd.px, cfd.py, cfd.pz);
            pointeulerAngles = new Vector3(cfd.ax, cfd.ay, cfd.az);
            cameraZ = cfd.cz * GameManager.instance.zoom;
            return true;
        }
    }

    [ContextMenu("PrintCameraData")]
    public void PrintCameraData()
    {
        // The values are printed in the same order as the Change parameters. The second line
        // negates x position, y angle and z angle, which gives the pose mirrored across the x = 0
        // plane.
        Debug.Log(transform.localPosition.x + "," + transform.localPosition.y + "," + transform.localPosition.z + "," + transform.localEulerAngles.x + "," + transform.localEulerAngles.y + "," +
        transform.localEulerAngles.z + "," + transform.GetChild(0).localPosition.z);
        Debug.Log(-transform.localPosition.x + "," + transform.localPosition.y + "," + transform.localPosition.z + "," + transform.localEulerAngles.x + "," + -transform.localEulerAngles.y + "," +
        -transform.localEulerAngles.z + "," + transform.GetChild(0).localPosition.z);
    }
}
