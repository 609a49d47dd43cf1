/*
 * Turns RotateT as the view is dragged, keeps its pitch within UpLimit and DowmLimit, and removes
 * roll after every drag. TurnZeroAndClose sets a flag that Update acts on each frame, easing the
 * rotation back to identity. ActiveOrStopDrag toggles both dragging and the BoxCollider on this
 * object, which must be present.
 */
using UnityEngine;

/// <summary>
/// 拖动旋转脚本
/// </summary>
public class DragRotate : MonoBehaviour
{
    float speed = 7;
    /// <summary>
    /// 要旋转的物体
    /// </summary>
    public Transform RotateT;
    public int UpLimit;
    public int DowmLimit;
    /// <summary>
    /// Sign multiplier for both axes; with 1, a drag of (30, 0) yaws by 10 degrees.
    /// </summary>
    public int direction;

    /// <summary>
    /// 是否可以拖动
    /// </summary>
    bool canDrag = true;

    /// <summary>
    /// 是否归零
    /// </summary>
    bool TurningZero;

    void OnDrag(Vector2 delta)
    {
        if (canDrag)
        {
            //旋转
            RotateT.Rotate(-direction * delta.y / 3, direction * delta.x / 3, 0);


            //检测上下翻过度(避免翻转)
            if (RotateT.eulerAngles.x > UpLimit && RotateT.eulerAngles.x < 180)
            {
                // eulerAngles.x is read back in 0 to 360, so pitches just past UpLimit (below 180)
                // are pinned; with UpLimit 60, 70 becomes 60.
                RotateT.eulerAngles = new Vector3(UpLimit, RotateT.eulerAngles.y, 0);
            }
            else if (RotateT.eulerAngles.x < 360-DowmLimit && RotateT.eulerAngles.x > 180)
            {
                // Upward pitches come back near 360; anything under 360 minus DowmLimit is set to
                // -DowmLimit.
                RotateT.eulerAngles = new Vector3(-DowmLimit, RotateT.eulerAngles.y, 0);
            }
            else
            {
                RotateT.eulerAngles = new Vector3(RotateT.eulerAngles.x, RotateT.eulerAngles.y, 0);
            }
        }
    }
    void Update()
    {
        //归零以后关闭
        if (TurningZero)
        {
            // Stops easing once forward is within one degree of world +Z.
            if (Vector3.Angle(RotateT.forward, new Vector3(0, 0, 1)) < 1)
            {
                TurningZero = false;
            }
            else
            {
            //旋转归0
                RotateT.rotation = Quaternion.Lerp(RotateT.rotation, new Quaternion(0, 0, 0, 1), speed * Time.deltaTime);
            }
        }
    }

    public void TurnZeroAndClose()
    {
        TurningZero = true;
    }

    /// <summary>
    /// 禁用拖动
    /// </summary>
    /// <param name="isActive"></param>
    public void ActiveOrStopDrag(bool isActive)
    {
        canDrag = isActive;
        GetComponent<BoxCollider>().enabled = isActive;
    }
}
