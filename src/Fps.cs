/*
 * Shows the average frame rate and the ping time to a configured IP in the top-right corner.
 * Update accumulates the per-frame rate and, about once a second, turns it into text. Each frame
 * it also checks reachability, reads a finished ping, and schedules a new one a second later.
 * OnGUI draws the two strings.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
/// <summary>
/// FPS和网络延迟监测
/// </summary>
public class Fps : MonoBehaviour {
    //时间更新速度记录
    private float _updateInterval = 1.0f;
    /// <summary>
    /// Sum of timeScale / deltaTime over the current interval, divided by _frames when the interval
    /// ends.
    /// </summary>
    private float _accum;
    private int _frames;
    private float _timeLeft;//上次更新经过的时间

    private GUIStyle _style;
    private GUIStyle _stylebg;
    //FPS显示的格式
    private string fpsFormat = "0";
    private StringBuilder sb = new StringBuilder();
    Color bestColor = new Color(0.5f, 0.63f, 0.39f);
    Color normalColor = new Color(1f, 1f, 0f);
    //网络的监测
    //网络IP地址
    public string ip = string.Empty;
    //显示的内容
    private string pingFormat = "0";
    //用于监测延时的名称
    private Ping ping;
    //网络是否断开的标志
    bool isNetWorkLose = false;

    // Use this for initialization
    void Start () {
        _timeLeft = _updateInterval;
        _style = new GUIStyle();
        _style.fontSize = 24;
        _style.fontStyle = FontStyle.Bold;
        _style.normal.textColor = Color.green;

        _stylebg = new GUIStyle();
        _stylebg.fontSize = 26;
        _stylebg.fontStyle = FontStyle.Bold;
        _stylebg.normal.textColor = Color.black;
        //初始化延迟
        SendPing();
    }

    // Update is called once per frame
    void Update () {
        //判断更新时间的时候减去上一帧的时间
        _timeLeft -= Time.deltaTime;
        // At 50 frames per second with timeScale 1, each frame adds 50. After about a second, 50
        // frames give 2500 / 50 = 50.
        _accum += Time.timeScale/Time.deltaTime;
        //增加帧数
        ++_frames;

        //判断当前是否有超过计算的时间
        if (_timeLeft <= 0.0)
        {
            // 这儿是计算一定时间内的平均帧数
            float fps = _accum / _frames;

            // A value of 59.874 is shown as 59.87FPS.
            fpsFormat = System.String.Format("{0:F2}FPS", fps);

            //一定要重新初始化记录
            _timeLeft = _updateInterval;
            _accum = 0.0f;
            _frames = 0;
        }

        //监测网络是否连通
        PingNet();
    }
    void PingNet()
    {
        //判断是否具有连通可访问网络
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            sb.Remove(0, sb.Length);
            pingFormat ="Ping : None";
            //网络未连通的情况下
            isNetWorkLose = true;
        }else{
            //网络连通的情况下
            //前提是ping已经存在，且网络刚刚连接通或者ping已经完成
            if (ping != null && (isNetWorkLose == true || ping.isDone))
            {
                isNetWorkLose = false;
                sb.Remove(0, sb.Length);
                sb.Append(ping.time);
                sb.Append("MS");
                pingFormat = "Ping:" + sb;
                //结束ping的动作
                ping.DestroyPing();
                ping = null;
                // The next ping starts one second later, so it is timed about once a second rather
                // than every frame.
                Invoke("SendPing", 1);
            }
        }
    }
    //发送ping
    void SendPing()
    {
        // Uses whatever ip holds at this moment, so a change to ip applies from the next ping.
        ping = new Ping(ip);
    }

    void OnGUI(){
        // Both labels sit 115 pixels from the right edge, with the ping label 30 pixels below the
        // FPS label.
        GUI.Label(new Rect(Screen.width - 115, 0 , 150, 60), fpsFormat, _style);
        GUI.Label(new Rect(Screen.width - 115, 30 , 150, 60), pingFormat, _style);
    }
}
