// Stand-in for NGUI's UIProgressBar, UISlider and UIScrollBar: keep a value 0..1, run onChange when it changes; a drag moves it by the drag over the foreground widget's size.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

    public FillDirection fillDirection = FillDirection.LeftToRight;
    /// <summary>The widget whose size a full drag spans (the same object's widget when unset).</summary>
    public UIWidget foregroundWidget;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }

    /// <summary>NGUI's drag message: the value follows the drag along the fill direction.</summary>
    public void OnDrag(Vector2 delta)
    {
        UIWidget w = foregroundWidget != null ? foregroundWidget : GetComponent<UIWidget>();
        if (w == null) return;
        switch (fillDirection)
        {
            case FillDirection.LeftToRight: if (w.width > 0) value = mValue + delta.x / w.width; break;
            case FillDirection.RightToLeft: if (w.width > 0) value = mValue - delta.x / w.width; break;
            case FillDirection.BottomToTop: if (w.height > 0) value = mValue + delta.y / w.height; break;
            case FillDirection.TopToBottom: if (w.height > 0) value = mValue - delta.y / w.height; break;
        }
    }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider { }
