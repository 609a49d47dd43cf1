/*
 * Marks one step in a group of view toggles. On Awake, each toggle looks up its Yellow, Blue and
 * Grey icons and lines among its children, and registers itself in the static SetViewManager
 * dictionary under Group and Id. OnClick walks every toggle of its own group and shows exactly one
 * icon on each, chosen by comparing that toggle's Id with the clicked one.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetViewToggle : MonoBehaviour
{
    private GameObject YellowIcon = null;
    private GameObject BlueIcon = null;
    private GameObject GreyIcon = null;
    private Transform YellowLine = null;
    private Transform BlueLine = null;
    private Transform GreyLine = null;

    //所属组
    public int Group;
    //组内Id
    public int Id;

    /// <summary>
    /// Group and Id are read here, so they must already hold their serialized values; a value
    /// assigned from code after AddComponent would come too late.
    /// </summary>
    private void Awake()
    {

        YellowIcon = Utility.FindChild(this.gameObject, "Yellow").gameObject;
        BlueIcon = Utility.FindChild(this.gameObject, "Blue").gameObject;
        GreyIcon = Utility.FindChild(this.gameObject, "Grey").gameObject;
        YellowLine = Utility.FindChild(this.gameObject, "YellowLine");
        BlueLine = Utility.FindChild(this.gameObject, "BlueLine");
        GreyLine = Utility.FindChild(this.gameObject, "GreyLine");

        // The last toggle registered with a given Group and Id is kept, so a reloaded view
        // replaces the destroyed toggles of the one before it.
        if (SetViewManager.SetViewToggleDic.ContainsKey(Group))
        {
            SetViewManager.SetViewToggleDic[Group][Id] = this;
        }
        else
        {
            SetViewManager.SetViewToggleDic.Add(Group, new Dictionary<int, SetViewToggle>());
            SetViewManager.SetViewToggleDic[Group].Add(Id, this);
        }
    }

    /// <summary>
    /// Example: with Ids 0, 1 and 2 in one group, clicking Id 1 shows Blue on 0, Yellow on 1 and
    /// Grey on 2. Only the line references are null-checked before use.
    /// </summary>
    public void OnClick()
    {
        foreach (KeyValuePair<int, SetViewToggle> kvp in SetViewManager.SetViewToggleDic[Group])
        {
            kvp.Value.YellowIcon.SetActive(kvp.Key == Id);
            if (kvp.Value.YellowLine!=null)
            {
                TransformUtilty.SetActive(kvp.Value.YellowLine, kvp.Key == Id);
            }
            kvp.Value.BlueIcon.SetActive(kvp.Key < Id);
            if (kvp.Value.BlueLine != null)
            {
                TransformUtilty.SetActive(kvp.Value.BlueLine, kvp.Key < Id);
            }
            kvp.Value.GreyIcon.SetActive(kvp.Key > Id);
            if (kvp.Value.GreyLine != null)
            {
                TransformUtilty.SetActive(kvp.Value.GreyLine, kvp.Key > Id);
            }
 
        }

    }
}
