// Stand-in for NGUI's widgets, panel and root (UIWidget, UILabel, UISprite, UITexture, UIPanel, UIRoot, NGUITools): they keep their values; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
    public int depth;
    public float alpha = 1f;
}

public class UIRoot : MonoBehaviour
{
    public bool fitWidth;
}

public static class NGUITools
{
    /// <summary>Volume of NGUI's own UI sounds (0 mutes them).</summary>
    public static float soundVolume = 1f;
}
