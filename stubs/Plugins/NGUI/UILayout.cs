// Stand-in for NGUI's UITable and UIScrollView: a table lays its active children out in rows by their widget sizes; a scroll view returns to where it started.
using UnityEngine;

public class UITable : MonoBehaviour
{
    /// <summary>Children per row; 0 puts them all in one row.</summary>
    public int columns;
    public Vector2 padding = Vector2.zero;

    /// <summary>Lays the active children out left to right, rows going down, each cell its widget's size plus padding.</summary>
    public void Reposition()
    {
        float x = 0f, y = 0f, rowHeight = 0f;
        int inRow = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            UIWidget w = child.GetComponent<UIWidget>();
            float cw = (w != null ? w.width : 0) + padding.x * 2f;
            float ch = (w != null ? w.height : 0) + padding.y * 2f;
            if (columns > 0 && inRow == columns)
            {
                x = 0f; y -= rowHeight; rowHeight = 0f; inRow = 0;
            }
            child.localPosition = new Vector3(x + padding.x, y - padding.y, child.localPosition.z);
            x += cw;
            rowHeight = Mathf.Max(rowHeight, ch);
            inRow++;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    private bool mHasStart;
    private Vector3 mStart;

    private void Awake() { Remember(); }

    private void Remember()
    {
        if (mHasStart) return;
        mHasStart = true;
        mStart = transform.localPosition;
    }

    /// <summary>Scrolls back to the start: the view's first position.</summary>
    public void ResetPosition()
    {
        Remember();
        transform.localPosition = mStart;
    }
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}
