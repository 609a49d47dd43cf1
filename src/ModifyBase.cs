/*
 * Maps integer slider values onto the local scale, position and rotation of named bones in this
 * object's hierarchy. Start turns each name in modifyBodyBonesKeys into an entry in
 * modifyBodyBones, so a subclass must fill the key list before calling base.Start. After that,
 * each Change method looks its bone up by name and sets one component to min + (max - min) *
 * barValue / 100. A single-axis method keeps that component's other two axes at their current
 * values.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModifyBase : MonoBehaviour
{
    /// <summary>
    /// 修改的骨骼容器
    /// </summary>
    protected Dictionary<string, Transform> modifyBodyBones = new Dictionary<string, Transform>();
    /// <summary>
    /// 声明初始化键值合集，用于初始化骨骼容器
    /// </summary>
    protected List<string> modifyBodyBonesKeys = new List<string>();

    /// <summary>
    /// 初化骨骼Dictionary
    /// </summary>
    protected virtual void Start()
    {
        // Runs once over whatever keys the subclass assigned before this point; an empty list
        // leaves the dictionary empty, and every later Change call then throws
        // KeyNotFoundException.
        foreach (var key in modifyBodyBonesKeys)
        {
            // Dictionary.Add throws ArgumentException on a repeated key, so each name in the key
            // list must be unique.
            modifyBodyBones.Add(key, Utility.FindChild(this.gameObject, key));
        }
    }
    /// <summary>
    /// 查找实例化的子物体
    /// </summary>
    protected virtual Transform FindChild(GameObject parent, string childName)
    {
        // The parameterless GetComponentsInChildren includes the parent's own Transform and skips
        // inactive objects, so a disabled bone is not found.
        var transforms = parent.transform.GetComponentsInChildren<Transform>();
        foreach (var item in transforms)
        {
            // Only the first match in hierarchy order is returned when several objects share a
            // name.
            if (item.name == childName)
            {
                return item;
            }
        }
        // Null is the not-found result, so callers must check it before use.
        return null;
    }
    /// <summary>
    /// 设置值为等向缩放
    /// </summary>
    protected virtual void SetLocalScaleXYZ(Transform t, float value)
    {
        t.localScale = new Vector3(value, value, value);
    }
    /// <summary>
    /// 改变骨骼缩放方法，骨骼角色相对放大、或者缩小
    /// </summary>
    /// <param name="barValue">缩放基数</param>
    /// <param name="boneName">骨骼名称</param>
    protected virtual void ChangeBonesScale(int barValue, string boneName, float minScale, float maxScale)
    {
        // The cast to float before dividing avoids integer division. With min 0.5, max 1.5 and
        // barValue 50, the scale is 0.5 + 1.0 * 0.5 = 1.0 on all three axes. If max is below min,
        // the value falls as the slider rises.
        SetLocalScaleXYZ(modifyBodyBones[boneName], (minScale + (maxScale - minScale) * (float)barValue / 100));
    }
    /// <summary>
    /// 改变骨骼某个方向的缩放
    /// </summary>
    protected virtual void ChangeBonesScaleX(int barValue, string boneName, float min, float max)
    {
        Transform bone = modifyBodyBones[boneName];
        // Only X is replaced; Y and Z are read back from the bone. Several per-axis calls on one
        // bone therefore combine instead of overwriting each other.
        bone.localScale = new Vector3(min + (max - min) * (float)barValue / 100, bone.localScale.y, bone.localScale.z);
    }
    protected virtual void ChangeBonesScaleY(int barValue, string boneName, float min, float max)
    {
        Transform bone = modifyBodyBones[boneName];
        bone.localScale = new Vector3(bone.localScale.x, min + (max - min) * (float)barValue / 100, bone.localScale.z);
    }
    protected virtual void ChangeBonesScaleZ(int barValue, string boneName, float min, float max)
    {
        Transform bone = modifyBodyBones[boneName];
        bone.localScale = new Vector3(bone.localScale.x, bone.localScale.y, min + (max - min) * (float)barValue / 100);
    }

    protected virtual void ChangeBonesPositionX(int barValue, string boneName, float min, float max)
    {
        Transform bone = modifyBodyBones[boneName];
        // The axis is set to an absolute value, not an offset from the rig's rest pose. For
        // example, min -0.05, max 0.05 and barValue 50 place the bone at exactly 0 on that axis.
        bone.localPosition = new Vector3(min + (max - min) * (float)barValue / 100, bone.localPosition.y, bone.localPosition.z);
    }
    protected virtual void ChangeBonesPositionY(int barValue, string boneName, float min, float max)
    {
        Transform bone = modifyBodyBones[boneName];
        bone.localPosition = new Vector3(bone.localPosition.x, min + (max - min) * (float)barValue / 100, bone.localPosition.z);
    }
    protected virtual void ChangeBonesPositionZ(int barValue, string boneName, float min, float max)
    {
        Transform bone = modifyBodyBones[boneName];
        bone.localPosition = new Vector3(bone.localPosition.x, bone.localPosition.y, min + (max - min) * (float)barValue / 100);
    }

    protected virtual void ChangeBonesEulerAnglesX(int barValue, string boneName, float min, float max)
    {
        Transform bone = modifyBodyBones[boneName];
        // localEulerAngles is rebuilt from the rotation when read, so the Y and Z kept here may
        // come back as different but equivalent angles in the 0–360 range. Negative results from
        // min and max are accepted as written.
        bone.localEulerAngles = new Vector3(min + (max - min) * (float)barValue / 100, bone.localEulerAngles.y, bone.localEulerAngles.z);
    }
    protected virtual void ChangeBonesEulerAnglesY(int barValue, string boneName, float min, float max)
    {
        Transform bone = modifyBodyBones[boneName];
        bone.localEulerAngles = new Vector3(bone.localEulerAngles.x, min + (max - min) * (float)barValue / 100, bone.localEulerAngles.z);
    }
    protected virtual void ChangeBonesEulerAnglesZ(int barValue, string boneName, float min, float max)
    {
        Transform bone = modifyBodyBones[boneName];
        bone.localEulerAngles = new Vector3(bone.localEulerAngles.x, bone.localEulerAngles.y, min + (max - min) * (float)barValue / 100);
    }
}
