/*
 * Draws a month of training records as a 31-point line chart. On opening, it hides the chart and
 * starts a date fetch. RecordInitData runs when the date arrives: it sets the chosen month, marks
 * today, draws the chart, and only then binds the month and type controls. Month buttons move
 * ChooseData, a yyyymm integer, and redraw. The toggles save the chosen record type in PlayerPrefs
 * "RecordType" and redraw. Points and connecting lines are instantiated once from the scene
 * templates and then repositioned on every redraw.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 训练记录
/// </summary>
public class RecordView : ViewBase
{
    public override ViewType viewType
    {
        get
        {
            return ViewType.RecordView;
        }
    }
    private GameObject ReturnBtn;
    private GameObject LastMonthBtn;
    private GameObject NextMonthBtn;
    private List<GameObject> RecordToggleList = new List<GameObject>();

    private GameObject TodayMark;
    private UILabel UnitLabel;
    private List<UILabel> NumberLabelList = new List<UILabel>();
    private GameObject PointPre;
    private GameObject LoadingRecordLabel;
    private GameObject DataLine;
    private UILabel DataLabel;
    private GameObject LinePre;

    //记录指定日期
    private int ChooseData;
    //记录获取时间的携程
    private Coroutine getTimeCoroutine;

    protected override void Awake()
    {
        base.Awake();
        ReturnBtn = Utility.FindChild(gameObject, "ReturnBtn").gameObject;
        LastMonthBtn = Utility.FindChild(gameObject, "LastMonthBtn").gameObject;
        NextMonthBtn = Utility.FindChild(gameObject, "NextMonthBtn").gameObject;

        RecordToggleList.Add(Utility.FindChild(gameObject, "RecordToggle1").gameObject);
        RecordToggleList.Add(Utility.FindChild(gameObject, "RecordToggle2").gameObject);
        RecordToggleList.Add(Utility.FindChild(gameObject, "RecordToggle3").gameObject);

        TodayMark = Utility.FindChild(gameObject, "TodayMark").gameObject;
        UnitLabel = Utility.FindChild(gameObject, "UnitLabel").GetComponent<UILabel>();

        NumberLabelList.Add(Utility.FindChild(gameObject, "Number1Label").GetComponent<UILabel>());
        NumberLabelList.Add(Utility.FindChild(gameObject, "Number2Label").GetComponent<UILabel>());
        NumberLabelList.Add(Utility.FindChild(gameObject, "Number3Label").GetComponent<UILabel>());
        NumberLabelList.Add(Utility.FindChild(gameObject, "Number4Label").GetComponent<UILabel>());
        NumberLabelList.Add(Utility.FindChild(gameObject, "Number5Label").GetComponent<UILabel>());
        NumberLabelList.Add(Utility.FindChild(gameObject, "Number6Label").GetComponent<UILabel>());

        PointPre = Utility.FindChild(gameObject, "Point").gameObject;

        LoadingRecordLabel = Utility.FindChild(gameObject, "LoadingRecordLabel").gameObject;
        DataLine = Utility.FindChild(gameObject, "DataLine").gameObject;
        DataLabel = Utility.FindChild(gameObject, "DataLabel").GetComponent<UILabel>();
        LinePre = Utility.FindChild(gameObject, "Line").gameObject;
    }

    protected override void Start()
    {
        base.Start();
    }

    public override void BeginShowView(object[] args)
    {
        base.BeginShowView(args);
        Notification.Push<string>(NotificationType.Sounds, SoundsEvent.PlayMusic, "FrontBgm");

        CameraLerpChange.instance.Change(-0.75f, 1.65f, 0, 5f, 200, 0, -2.66f);
        CharacterManager.instance.PlayAnimator("Stand_12_00");

        //显示计算数据
        DataLine.SetActive(false);
        // Keeps the chart hidden behind a loading label until the date is known, since ChooseData
        // and today's marker both need it.
        LoadingRecordLabel.SetActive(true);

        // All three are cleared so ShowRecordData can switch on only the saved type.
        RecordToggleList[0].GetComponent<UIToggle>().value = false;
        RecordToggleList[1].GetComponent<UIToggle>().value = false;
        RecordToggleList[2].GetComponent<UIToggle>().value = false;

        GetTime();

    }

    private void GetTime()
    {
        if (getTimeCoroutine != null)
        {
            StopCoroutine(getTimeCoroutine);
        }
        // Restarts any earlier fetch, as in the ad page; RecordInitData is the success callback.
        getTimeCoroutine = StartCoroutine(ViewCommonElement.GetTime(RecordInitData, GetTime));
    }
    public override void HideView(object[] args)
    {
        base.HideView(args);
    }

    protected override void BindUIEventListeners()
    {
        base.BindUIEventListeners();
        UIEventListener.Get(ReturnBtn).onClick = OnReturnBtn;
    }

    protected override void UnbindUIEventListeners()
    {
        base.UnbindUIEventListeners();
        // The month and toggle listeners are not set in BindUIEventListeners but in
        // RecordInitData; clearing them here means they must wait for the date again next time.
        UIEventListener.Get(ReturnBtn).onClick = null;
        UIEventListener.Get(LastMonthBtn).onClick = null;
        UIEventListener.Get(NextMonthBtn).onClick = null;
        UIEventListener.Get(RecordToggleList[0]).onClick = null;
        UIEventListener.Get(RecordToggleList[1]).onClick = null;
        UIEventListener.Get(RecordToggleList[2]).onClick = null;
    }

    private void OnReturnBtn(GameObject go)
    {
        PlayBtnClickSound();
        ViewManager.instance.ShowView(ViewType.MainView);
    }

    private void OnLastMonthBtn(GameObject go)
    {
        PlayBtnClickSound();
        // In January the month wraps to December of the previous year: 202401 - 89 = 202312.
        // Otherwise one is subtracted, for example 202403 to 202402.
        ChooseData = (ChooseData % 100 == 1) ? (ChooseData - 89) : (ChooseData - 1);
        DataLabel.text = ChooseData.ToString().Substring(0, 4) + "-" + ChooseData.ToString().Substring(4, 2);
        ShowToday();
        // "RecordType" defaults to 0, which is training time.
        ShowRecordData(PlayerPrefs.GetInt("RecordType"));
    }

    private void OnNextMonthBtn(GameObject go)
    {
        PlayBtnClickSound();
        // In December it wraps forward: 202312 + 89 = 202401.
        ChooseData = (ChooseData % 100 == 12) ? (ChooseData + 89) : (ChooseData + 1);
        DataLabel.text = ChooseData.ToString().Substring(0, 4) + "-" + ChooseData.ToString().Substring(4, 2);
        ShowToday();
        ShowRecordData(PlayerPrefs.GetInt("RecordType"));
    }

    private void OnTrainTimeToggle(GameObject go)
    {
        PlayBtnClickSound();
        PlayerPrefs.SetInt("RecordType", 0);
        ShowRecordData(PlayerPrefs.GetInt("RecordType"));
    }

    private void OnTrainNumberToggle(GameObject go)
    {
        PlayBtnClickSound();
        PlayerPrefs.SetInt("RecordType", 1);
        ShowRecordData(PlayerPrefs.GetInt("RecordType"));
    }

    private void OnTrainEnegyToggle(GameObject go)
    {
        PlayBtnClickSound();
        PlayerPrefs.SetInt("RecordType", 2);
        ShowRecordData(PlayerPrefs.GetInt("RecordType"));
    }

    private void RecordInitData()
    {
        //对界面传值
        DataLine.SetActive(true);
        LoadingRecordLabel.SetActive(false);
        // currentData is read as yyyymmdd; ShowToday also takes the day from characters 6 and 7,
        // so it needs at least eight characters.
        DataLabel.text = ViewCommonElement.currentData.Substring(0, 4) + "-" + ViewCommonElement.currentData.Substring(4, 2);
        ChooseData = System.Int32.Parse(ViewCommonElement.currentData.Substring(0, 4)) * 100 + System.Int32.Parse(ViewCommonElement.currentData.Substring(4, 2));

        //标记当天
        ShowToday();

        //展示折线图
        ShowRecordData(PlayerPrefs.GetInt("RecordType"));

        //绑定事件
        UIEventListener.Get(LastMonthBtn).onClick = OnLastMonthBtn;
        // Bound only after the date is known, so month clicks can never work from a ChooseData of
        // 0.
        UIEventListener.Get(NextMonthBtn).onClick = OnNextMonthBtn;
        UIEventListener.Get(RecordToggleList[0]).onClick = OnTrainTimeToggle;
        UIEventListener.Get(RecordToggleList[1]).onClick = OnTrainNumberToggle;
        UIEventListener.Get(RecordToggleList[2]).onClick = OnTrainEnegyToggle;
    }

    /// <summary>
    /// 展示是否为当天
    /// </summary>
    private void ShowToday()
    {
        // The marker only shows when the chosen month is the current month. Its x, day × 53.33,
        // matches the x of that day's chart point.
        if (ChooseData == System.Int32.Parse(ViewCommonElement.currentData.Substring(0, 4)) * 100 + System.Int32.Parse(ViewCommonElement.currentData.Substring(4, 2)))
        {
            TodayMark.SetActive(true);
            TodayMark.transform.localPosition = new Vector3(System.Int32.Parse(ViewCommonElement.currentData.Substring(6, 2)) * 53.33f, -103f, 0);
        }
        else
        {
            TodayMark.SetActive(false);
        }
    }

    /// <summary>
    /// The type indexes RecordToggleList and picks the unit. Type 0 reads the training-time keys;
    /// types 1 and 2 both read the training-number keys. The y axis is then scaled so the largest
    /// value fits within 798 local units.
    /// </summary>
    private void ShowRecordData(int type)
    {
        //修改按钮被选中状态
        RecordToggleList[type].GetComponent<UIToggle>().value = true;
        //修改单位
        UnitLabel.text = type == 0 ? "分钟" : type == 1 ? "次数" : "千卡";
        // Time values are divided by 60 to match the "分钟" unit; the other types are shown as
        // stored.
        int everyTrain = type == 0 ? 60 : type == 1 ? 1 : 1;

        List<int> data = new List<int>();
        int maxValue = 0;
        for (int i = 0; i < 31; i++)
        {
            // The day key appends a two-digit day to ChooseData, for example 202403 and day 5 give
            // "20240305". All 31 days are read in every month, and missing days read as 0.
            data.Add(PlayerPrefs.GetInt(type == 0 ? GlobalDefine.kKeyDataTrainTime(ChooseData + (i + 1).ToString().PadLeft(2, '0')) : GlobalDefine.kKeyDataTrainNumber(ChooseData + (i + 1).ToString().PadLeft(2, '0'))) / everyTrain);
            if (data[i] > maxValue)
            {
                maxValue = data[i];
            }
        }
        // Rounds the maximum up to a multiple of 6 so the six axis labels are whole numbers. For
        // example, max 13 gives 18, labelled 3, 6, … 18; all-zero data uses 6 so nothing divides
        // by 0.
        int upperLimit = maxValue == 0 ? 6 : (maxValue%6 != 0) ? (maxValue / 6 + 1) * 6 : maxValue;

        for (int i = 0; i < NumberLabelList.Count; i++)
        {
            NumberLabelList[i].text = (upperLimit / 6 * (i + 1)).ToString();
        }

        for (int i = 0; i < 31; i++)
        {
            // The pool grows only until it holds 31 points; later redraws reuse the same objects.
            if (PointLitst.Count != 31)
            {
                PointLitst.Add(Instantiate(PointPre, PointPre.transform.parent));
            }
            PointLitst[i].SetActive(true);

            // The value is integer-divided first, then scaled as a float: 9 with an upper limit of
            // 18 gives y = 9 × 798 / 18 = 399.
            PointLitst[i].transform.localPosition = new Vector3(53.33f * (i + 1), PlayerPrefs.GetInt(type == 0 ? GlobalDefine.kKeyDataTrainTime(ChooseData + (i + 1).ToString().PadLeft(2, '0')) : GlobalDefine.kKeyDataTrainNumber(ChooseData + (i + 1).ToString().PadLeft(2, '0'))) / everyTrain * 798f / upperLimit);
        }

        // Thirty segments join each point to the next, so they must run after all 31 points have
        // been placed.
        for (int i = 0; i < 30; i++)
        {
            if (LineLitst.Count != 30)
            {
                LineLitst.Add(Instantiate(LinePre, LinePre.transform.parent));
            }
            LineLitst[i].SetActive(true);
            DrawLine(LineLitst[i].GetComponent<UISprite>(), PointLitst[i].transform.localPosition, PointLitst[i + 1].transform.localPosition);
        }
    }

    private List<GameObject> PointLitst = new List<GameObject>();
    private List<GameObject> LineLitst = new List<GameObject>();

    /// <summary>
    /// Centres the sprite between the points, rotates its x axis toward the second point, and sets
    /// its width to the distance rounded up. For example, points (0,0) and (30,40) give centre
    /// (15,20) and width 50.
    /// </summary>
    private void DrawLine(UISprite spriteLine, Vector3 start, Vector3 end)
    {
        Vector3 point = (start + end) / 2;
        Vector3 delta = end - start;
        Quaternion rotation = Quaternion.FromToRotation(Vector3.right, delta);
        spriteLine.transform.localPosition = point;
        spriteLine.transform.localRotation = rotation;
        spriteLine.width = Mathf.CeilToInt(delta.magnitude);
    }
}
