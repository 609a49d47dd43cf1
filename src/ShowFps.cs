/*
 * Shows an on-screen frames-per-second reading. Update counts frames and, once more than
 * SampleTime seconds of real time have passed, divides the count by that time and restarts the
 * count. OnGUI colours the latest value green, yellow or red against goodFrame and badFrame and
 * draws it with one decimal.
 */
using UnityEngine;

public class ShowFps : MonoBehaviour
{
    public int fontSize = 20;
    public float goodFrame = 50.0f;
    public float badFrame = 30.0f;

    public float SampleTime = 1.0f; //1秒记一次FPS

    private int m_frameCount = 0;
    private float m_fps = 0.0f;
    private float m_lastSampleTime = 0;
    private Rect m_rect;
    private GUIStyle m_guiStyle;
    void Start()
    {
        m_guiStyle = new GUIStyle();
        m_guiStyle.fontSize = fontSize;
        // The rect is built once in Start, so a later screen size change does not move the label.
        m_rect = new Rect(0, Screen.height * 0.5f, 500, 50);
    }

    void Update()
    {
        m_frameCount++;

        // realtimeSinceStartup does not follow Time.timeScale, so pausing the game does not
        // distort the reading.
        var time = Time.realtimeSinceStartup;
        var useTime = time - m_lastSampleTime;

        if (useTime > SampleTime)
        {
            // Example: 55 frames over 1.1 seconds give 50.0. That is not above goodFrame 50, so
            // the label is yellow.
            m_fps = m_frameCount / useTime;
            m_lastSampleTime = time;
            m_frameCount = 0;
        }
    }

    void OnGUI()
    {
        // Both comparisons are strict, so exactly 30 fps shows red.
        if (m_fps > goodFrame)
        {
            m_guiStyle.normal.textColor = Color.green;
        }
        else if (m_fps > badFrame)
        {
            m_guiStyle.normal.textColor = Color.yellow;
        }
        else
        {
            m_guiStyle.normal.textColor = Color.red;
        }
        GUI.Label(m_rect, string.Format("{0:0.0}", m_fps), m_guiStyle);

    }
}
