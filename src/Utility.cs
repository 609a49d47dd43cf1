/*
 * Static helpers to find a Transform by name or by number of levels up, and to format a number of
 * seconds as minutes and seconds.
 */
using UnityEngine;

public class Utility
{
    /// <summary>
    /// 在parent自身及其所有子物体（包括未激活的）中寻找名字为childName的Transform
    /// </summary>
    public static Transform FindChild(GameObject parent, string childName)
    {
        if (parent.name == childName)
            return parent.transform;
        // Returns the first match in the order GetComponentsInChildren lists objects, so with
        // duplicate names the earlier one wins.
        foreach (Transform trans in parent.transform.GetComponentsInChildren<Transform>(true))
            if (trans.name == childName)
                return trans;
        return null;
    }

    /// <summary>
    /// 往上遍历找指定层，例如generation=1时，返回child的parent
    /// </summary>
    public static Transform FindParent(GameObject child, int generation)
    {
        // A generation of 0 returns the child's own transform, and climbing past the root returns
        // null.
        GameObject go = child;
        for (int i = 0; i < generation; i++)
        {
            if (go.transform.parent != null)
            {
                go = go.transform.parent.gameObject;
            }
            else { return null; }
        }
        return go.transform;
    }

    /// <summary>
    /// 4800秒输出80:00
    /// </summary>
    public static string IntToTimeStr(int totalSeconds)
    {
        int minutes = totalSeconds / GlobalDefine.kSecondsPerMin;
        int seconds = totalSeconds % GlobalDefine.kSecondsPerMin;
        // Minutes are not capped, so with 60 seconds per minute 6000 gives "100:00".
        return minutes.ToString().PadLeft(2,'0') + ":" + seconds.ToString().PadLeft(2, '0');
    }
}
