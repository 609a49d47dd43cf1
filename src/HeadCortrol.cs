/*
 * Turns a character's head toward the main camera within angle limits. Update finds the head bone
 * by name under this object the first time it can. It then calls LerpLookByLimit each frame. That
 * method aims the bone at the camera, reads the result, and turns the bone a fraction of the way
 * there, or back toward rest when the target is out of range or looking is off.
 */
using UnityEngine;

public class HeadCortrol : MonoBehaviour
{
    /// <summary>
    /// Remains null until a child named cf_s_head is found. The search runs again every frame until
    /// it succeeds.
    /// </summary>
    Transform headBoneTransform;
    Transform leftEyeBoneTransform;
    Transform rightEyeBoneTransform;

    #region 头部眼部移动设置
    /// <summary>
    /// 头水平移动度数
    /// </summary>
    int headLeftRightLimit = 70;
    /// <summary>
    /// 头上移动度数
    /// </summary>
    int headUpLimit = 45;
    /// <summary>
    /// 头下移动度数
    /// </summary>
    int headDowmLimit = 65;

    /// <summary>
    /// The roll limit. LerpLookByLimit applies it to whatever transform it receives, not only to
    /// the head.
    /// </summary>
    int headZLimit = 30;

    int eyeLeftRightLimit = 45;
    int eyeUpLimit = 45;
    int eyeDowmLimit = 45;
    #endregion

    #region 控制是否可以移动
    public bool headLook;
    public bool eyeLook;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        
        
    }

    // Update is called once per frame
    void Update()
    {
        if (headBoneTransform == null)
        {
            // GetComponentsInChildren also returns this object's own transform, so a root named
            // cf_s_head would match too.
            foreach (Transform item in transform.GetComponentsInChildren<Transform>())
            {
                if (item.name == "cf_s_head")
                {
                    headBoneTransform = item;
                    break;
                }
            }
        }

        if (headBoneTransform != null)
        {
            LerpLookByLimit(headBoneTransform, headLeftRightLimit, headUpLimit, headDowmLimit, headLook);
        }

        
    }

    /// <summary>
    /// 滑动插值看向相机
    /// </summary>
    void LerpLookByLimit(Transform goTransform, int leftRightLimit, int upLimit, int dowmLimt, bool lookEnabled)
    {
        // LookAt is applied only to measure the target angles. Both rotations are saved so the
        // bone can be put back before blending.
        Quaternion lastRotation = goTransform.rotation;
        Quaternion lastLocalRotation = goTransform.localRotation;

        goTransform.LookAt(Camera.main.transform.position);
        Quaternion newRotation = goTransform.rotation;
        // Local Euler angles read from 0 to 360. With a limit of 70, any yaw between 70 and 290 is
        // out of range, and so is any pitch between 180 and 315 (an up limit of 45) or between 65
        // and 180 (a down limit of 65).
        if ((goTransform.localEulerAngles.y > leftRightLimit && goTransform.localEulerAngles.y < 360 - leftRightLimit)||
            (goTransform.localEulerAngles.x < 360 - upLimit && goTransform.localEulerAngles.x > 180)||
            (goTransform.localEulerAngles.x > dowmLimt && goTransform.localEulerAngles.x < 180) ||
            (goTransform.localEulerAngles.z > headZLimit && goTransform.localEulerAngles.z < 360 - headZLimit)||
            lookEnabled == false)
        {
            goTransform.localRotation = lastLocalRotation;
            // Turns the bone back toward the identity local rotation. At 60 frames per second, t =
            // 3 / 60 = 0.05, so the bone covers 5% of the remaining angle each frame.
            goTransform.localRotation = Quaternion.Lerp(lastLocalRotation, new Quaternion(0, 0, 0, 1), Time.deltaTime * 3);
        }
        else
        {
            goTransform.rotation = lastRotation;
            // Blends in world space toward the look-at rotation, using the same frame-rate-scaled
            // step as the return to rest.
            goTransform.rotation = Quaternion.Lerp(lastRotation, newRotation, Time.deltaTime * 3);
        }
        
    }

    /// <summary>
    /// 滑动插值看向相机
    /// </summary>
    void LerpLookByLimitNoSpring(Transform goTransform, int leftRightLimit, int upLimit, int dowmLimt, bool lookEnabled)
    {
        Quaternion lastRotation = goTransform.rotation;
        Quaternion lastLocalRotation = goTransform.localRotation;

        goTransform.LookAt(Camera.main.transform.position);
        Quaternion newRotation = goTransform.rotation;

        // The version below uses a fixed step of 0.05 per call. That makes its speed depend on
        // frame rate, and it clamps the angles instead of snapping back.
        if (!lookEnabled)
        {
            goTransform.localRotation = lastLocalRotation;
            goTransform.localRotation = Quaternion.Lerp(lastLocalRotation, new Quaternion(0, 0, 0, 1f), 0.05f);
            return;
        }

        goTransform.rotation = lastRotation;

        goTransform.rotation = Quaternion.Lerp(lastRotation, newRotation, 0.05f);
        // After blending, the yaw is clamped to the limit on whichever side of 180 it falls, and
        // the pitch is clamped the same way below. Roll is not limited here.
        if (goTransform.localEulerAngles.y > leftRightLimit && goTransform.localEulerAngles.y < 180)
        {
            goTransform.localEulerAngles = new Vector3(goTransform.localEulerAngles.x, leftRightLimit, goTransform.localEulerAngles.z);
        }
        else if (goTransform.localEulerAngles.y < 360 - leftRightLimit && goTransform.localEulerAngles.y > 180)
        {
            goTransform.localEulerAngles = new Vector3(goTransform.localEulerAngles.x, 360 - leftRightLimit, goTransform.localEulerAngles.z);
        }

        if (goTransform.localEulerAngles.x < 360 - upLimit && goTransform.localEulerAngles.x > 180)
        {
            goTransform.localEulerAngles = new Vector3(360 - upLimit, goTransform.localEulerAngles.y, goTransform.localEulerAngles.z);
        }
        else if (goTransform.localEulerAngles.x > dowmLimt && goTransform.localEulerAngles.x < 180)
        {
            goTransform.localEulerAngles = new Vector3(dowmLimt, goTransform.localEulerAngles.y, goTransform.localEulerAngles.z);
        }

    }
}
