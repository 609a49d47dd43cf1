// Stand-in for NGUI's UIToggle: keeps its value; a click flips it; a toggle turned on switches off the others of its group; onChange runs on each change.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    /// <summary>Enabled toggles, the ones a group switch reaches.</summary>
    private static readonly List<UIToggle> active = new List<UIToggle>();

    /// <summary>0: no group. Within a group at most one toggle is on.</summary>
    public int group;
    /// <summary>When false, a click on the toggle that is on in its group leaves it on.</summary>
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] private bool mIsActive;

    public bool value
    {
        get { return mIsActive; }
        set { Set(value); }
    }

    private void OnEnable() { if (!active.Contains(this)) active.Add(this); }
    private void OnDisable() { active.Remove(this); }

    /// <summary>NGUI's click message: flips the value.</summary>
    public void OnClick()
    {
        if (!enabled) return;
        if (mIsActive && group != 0 && !optionCanBeNone) return;
        value = !mIsActive;
    }

    private void Set(bool state)
    {
        if (state == mIsActive) return;
        mIsActive = state;
        if (state && group != 0)
        {
            foreach (UIToggle other in active.ToArray())
            {
                if (other == null) { active.Remove(other); continue; }
                if (other != this && other.group == group && other.mIsActive) other.Set(false);
            }
        }
        EventDelegate.Execute(onChange);
    }
}
