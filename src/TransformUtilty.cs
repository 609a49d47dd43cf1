/*
 * Extension methods for Unity Transforms: conversion between screen points and parent-local
 * positions, activation that also activates inactive ancestors, and setters that change one
 * component of position, rotation or scale. Because Vector3 properties return copies, each
 * per-axis method reads the whole vector, changes one component and assigns the whole vector back.
 * Most methods take setLocal to choose between local and world space; scale methods always write
 * localScale. Reset combines the whole-vector resets into one call.
 */
using UnityEngine;

public static class TransformUtilty
{
    /// <summary>
    /// Returns a point in the same space as tran.localPosition, which fits when the result is
    /// assigned to tran.localPosition.
    /// </summary>
    public static Vector3 ConvertScreenPosToLocalPos(this Transform tran, Camera cam, Vector3 screenPos)
    {
        // Placing the point on the near clip plane gives ScreenToWorldPoint a defined depth; with
        // z left at 0 every screen point would map to the camera position.
        screenPos.z = cam.nearClipPlane;
        Vector3 pos = cam.ScreenToWorldPoint(screenPos);
        // Requires tran to have a parent, since the result is expressed in the parent's space.
        Vector3 localPos = tran.parent.InverseTransformPoint(pos);
        // Depth is dropped, so the result lies on the parent's z = 0 plane.
        localPos.z = 0;
        return localPos;
    }

    /// <summary>
    /// Reverse of ConvertScreenPosToLocalPos; the returned z is the distance from the camera in
    /// world units, not 0.
    /// </summary>
    public static Vector3 ConvertLocalPosToScreen(this Transform tran, Camera cam, Vector3 localPos)
    {
        Vector3 pos = tran.parent.TransformPoint(localPos);
        return cam.WorldToScreenPoint(pos);
    }


    /// <summary>
    /// Activating an object under an inactive ancestor leaves it inactive in the hierarchy, so the
    /// method climbs and activates ancestors until the chain is active.
    /// </summary>
    public static void SetActive(this Transform tran, bool active)
    {
        if (active)
        {
            tran.gameObject.SetActive(true);
            if (!tran.gameObject.activeInHierarchy)
            {
                //参见https://forum.unity3d.com/threads/cant-activate-child-thats-inactive-in-prefab-editor-mode.174140/
                SetActive(tran.parent, active);
            }
        }
        else
        {
            // Deactivation affects only this object; the ancestors are left as they are.
            tran.gameObject.SetActive(false);
        }
    }
    public static void SetParent(this Transform tran, Transform parent)
    {
        // Assigning the parent property keeps the world position, so the local values change to
        // match the new parent.
        tran.parent = parent;
    }
    //位置、角度归零，缩放归一
    public static void Reset(this Transform tran, bool setLocal = true)
    {
        // Zeroes position and rotation and sets scale to one; setLocal applies to position and
        // rotation only.
        ResetPosition(tran, setLocal);
        ResetScale(tran, setLocal);
        ResetEulerAngles(tran, setLocal);
    }

    /// <summary>
    /// With setLocal false the object moves to the world origin whatever its parents' transforms
    /// are.
    /// </summary>
    public static void ResetPosition(this Transform tran, bool setLocal = true)
    {
        if (setLocal)
        {
            tran.localPosition = Vector3.zero;
        }
        else
        {
            tran.position = Vector3.zero;
        }
    }
    public static void ResetScale(this Transform tran, bool setLocal = true)
    {
        // Scale is written as localScale in both modes because Unity's world scale, lossyScale, is
        // read-only.
        tran.localScale = Vector3.one;
    }
    public static void ResetEulerAngles(this Transform tran, bool setLocal = true)
    {
        if (setLocal)
        {
            tran.localEulerAngles = Vector3.zero;
        }
        else
        {
            tran.eulerAngles = Vector3.zero;
        }
    }

    public static void ResetScaleX(this Transform tran, bool setLocal = true)
    {
        SetScaleX(tran, 0, setLocal);
    }
    public static void ResetScaleY(this Transform tran, bool setLocal = true)
    {
        SetScaleY(tran, 0, setLocal);
    }
    public static void ResetScaleZ(this Transform tran, bool setLocal = true)
    {
        SetScaleZ(tran, 0, setLocal);
    }
    /// <summary>
    /// Zeroes one position component through SetPosX, SetPosY or SetPosZ, keeping the other two.
    /// </summary>
    public static void ResetPosX(this Transform tran, bool setLocal = true)
    {
        SetPosX(tran, 0, setLocal);
    }
    public static void ResetPosY(this Transform tran, bool setLocal = true)
    {
        SetPosY(tran, 0, setLocal);
    }
    public static void ResetPosZ(this Transform tran, bool setLocal = true)
    {
        SetPosZ(tran, 0, setLocal);
    }
    /// <summary>
    /// Zeroes one angle through the matching SetEulerAngles method, so the readback notes there
    /// apply.
    /// </summary>
    public static void ResetEulerAnglesX(this Transform tran, bool setLocal = true)
    {
        SetEulerAnglesX(tran, 0, setLocal);
    }
    public static void ResetEulerAnglesY(this Transform tran, bool setLocal = true)
    {
        SetEulerAnglesY(tran, 0, setLocal);
    }
    public static void ResetEulerAnglesZ(this Transform tran, bool setLocal = true)
    {
        SetEulerAnglesZ(tran, 0, setLocal);
    }

    /// <summary>
    /// Whole-vector setter; setLocal false writes world position, which Unity converts back through
    /// the parents.
    /// </summary>
    public static void SetPos(this Transform tran, Vector3 pos, bool setLocal = true)
    {
        if (setLocal)
        {
            tran.localPosition = pos;
        }
        else
        {
            tran.position = pos;
        }
    }
    /// <summary>
    /// Scale setters write localScale whatever setLocal is, for the same reason as ResetScale.
    /// </summary>
    public static void SetScale(this Transform tran, Vector3 scale, bool setLocal = true)
    {
        tran.localScale = scale;
    }
    public static void SetEulerAngles(this Transform tran, Vector3 angle, bool setLocal = true)
    {
        if (setLocal)
        {
            tran.localEulerAngles = angle;
        }
        else
        {
            tran.eulerAngles = angle;
        }
    }

    /// <summary>
    /// localPosition (1,2,3) with SetPosX(5) becomes (5,2,3); only the given axis changes.
    /// </summary>
    public static void SetPosX(this Transform transform, float x, bool setLocal = true)
    {
        if (setLocal)
        {
            transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
        }
        else
        {
            // The world path reads and writes position, so the local values may change on more
            // than one axis under a rotated or scaled parent.
            transform.position = new Vector3(x, transform.position.y, transform.position.z);
        }
    }
    public static void SetPosY(this Transform transform, float y, bool setLocal = true)
    {
        if (setLocal)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
        }
        else
        {
            transform.position = new Vector3(transform.position.x, y, transform.position.z);
        }
    }
    public static void SetPosZ(this Transform transform, float z, bool setLocal = true)
    {
        if (setLocal)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
        }
        else
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, z);
        }
    }
    
    /// <summary>
    /// Adds an offset to one axis: localPosition (1,2,3) with AddPosX(2) becomes (3,2,3).
    /// </summary>
    public static void AddPosX(this Transform transform, float x, bool setLocal = true)
    {
        if (setLocal)
        {
            transform.localPosition = new Vector3(transform.localPosition.x+x, transform.localPosition.y, transform.localPosition.z);
        }
        else
        {
            transform.position = new Vector3(transform.position.x + x, transform.position.y, transform.position.z);
        }
    }
    public static void AddPosY(this Transform transform, float y, bool setLocal = true)
    {
        if (setLocal)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + y, transform.localPosition.z);
        }
        else
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + y, transform.position.z);
        }
    }
    public static void AddPosZ(this Transform transform, float z, bool setLocal = true)
    {
        if (setLocal)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z + z);
        }
        else
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + z);
        }
    }

    public static void SetScaleX(this Transform transform, float x, bool setLocal = true)
    {
        // Only x is replaced; y and z are read from the current localScale.
        transform.localScale = new Vector3(x, transform.localScale.y, transform.localScale.z);
    }
    public static void SetScaleY(this Transform transform, float y, bool setLocal = true)
    {
        transform.localScale = new Vector3(transform.localScale.x, y, transform.localScale.z);
    }
    public static void SetScaleZ(this Transform transform, float z, bool setLocal = true)
    {
        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, z);
    }

    /// <summary>
    /// Adds to the current local scale: (1,1,1) with AddScaleX(0.5f) becomes (1.5,1,1), and a
    /// negative sum mirrors that axis.
    /// </summary>
    public static void AddScaleX(this Transform tran, float x, bool setLocal = true)
    {
        tran.localScale = new Vector3(tran.localScale.x + x, tran.localScale.y, tran.localScale.z);
    }
    public static void AddScaleY(this Transform tran, float y, bool setLocal = true)
    {
        tran.localScale = new Vector3(tran.localScale.x, tran.localScale.y + y, tran.localScale.z);
    }
    public static void AddScaleZ(this Transform tran, float z, bool setLocal = true)
    {
        tran.localScale = new Vector3(tran.localScale.x, tran.localScale.y, tran.localScale.z + z);
    }

    /// <summary>
    /// The other two angles come from reading eulerAngles, which Unity derives from the stored
    /// rotation, so they may come back in another equal form; for example a stored -10 reads back
    /// as 350.
    /// </summary>
    public static void SetEulerAnglesX(this Transform tran, float x, bool setLocal = true)
    {
        if (setLocal)
        {
            tran.localEulerAngles = new Vector3(x, tran.localEulerAngles.y, tran.localEulerAngles.z);
        }
        else
        {
            tran.eulerAngles = new Vector3(x, tran.eulerAngles.y, tran.eulerAngles.z);
        }
    }
    public static void SetEulerAnglesY(this Transform tran, float y, bool setLocal = true)
    {
        if (setLocal)
        {
            tran.localEulerAngles = new Vector3(tran.localEulerAngles.x, y, tran.localEulerAngles.z);
        }
        else
        {
            tran.eulerAngles = new Vector3(tran.eulerAngles.x, y, tran.eulerAngles.z);
        }
    }
    public static void SetEulerAnglesZ(this Transform tran, float z, bool setLocal = true)
    {
        if (setLocal)
        {
            tran.localEulerAngles = new Vector3(tran.localEulerAngles.x, tran.localEulerAngles.y, z);
        }
        else
        {
            tran.eulerAngles = new Vector3(tran.eulerAngles.x, tran.eulerAngles.y, z);
        }
    }
    /// <summary>
    /// The angle is read, added to and written back, so AddEulerAnglesX(30) on x = 350 writes 380,
    /// which Unity keeps as the same rotation as 20.
    /// </summary>
    public static void AddEulerAnglesX(this Transform tran, float x, bool setLocal = true)
    {
        if (setLocal)
        {
            tran.localEulerAngles = new Vector3(tran.localEulerAngles.x + x, tran.localEulerAngles.y, tran.localEulerAngles.z);
        }
        else
        {
            tran.eulerAngles = new Vector3(tran.eulerAngles.x + x, tran.eulerAngles.y, tran.eulerAngles.z);
        }
    }
    public static void AddEulerAnglesY(this Transform tran, float y, bool setLocal = true)
    {
        if (setLocal)
        {
            tran.localEulerAngles = new Vector3(tran.localEulerAngles.x, tran.localEulerAngles.y + y, tran.localEulerAngles.z);
        }
        else
        {
            tran.eulerAngles = new Vector3(tran.eulerAngles.x, tran.eulerAngles.y + y, tran.eulerAngles.z);
        }
    }
    public static void AddEulerAnglesZ(this Transform tran, float z, bool setLocal = true)
    {
        if (setLocal)
        {
            tran.localEulerAngles = new Vector3(tran.localEulerAngles.x, tran.localEulerAngles.y, tran.localEulerAngles.z + z);
        }
        else
        {
            tran.eulerAngles = new Vector3(tran.eulerAngles.x, tran.eulerAngles.y, tran.eulerAngles.z + z);
        }
    }
}
