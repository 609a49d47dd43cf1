/*
 * Checks RecordView's month chart, which plots one point per day from the TrainTime (seconds,
 * shown as minutes) or TrainNumber (reps) key of that date. Train seeds those keys, and Y reads a
 * point's y. The axis top, Number6, appears to be the month's highest value rounded up to a
 * multiple of 6, or 6 when the month is empty; Number1 is a sixth of it. A point's y is its share
 * of the top times 798: 1800 s = 30 minutes gives a top of 30, Number1 5 and y 798.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests;

// D1: RecordView, the month's chart of daily training minutes (TrainTime, seconds) or reps (TrainNumber).
public class RecordTests
{
    // Seeds the keys as a course or an interactive training writes them, for day dd of the month yyyyMM.
    static void Train(string month, int day, int seconds = 0, int reps = 0)
    {
        string date = month + day.ToString("00");
        if (seconds > 0) PlayerPrefs.SetInt("TrainTime" + date, seconds);
        // A zero value writes nothing, so the key stays absent as on a day without training.
        if (reps > 0) PlayerPrefs.SetInt("TrainNumber" + date, reps);
    }

    /// <summary>
    /// The reply reads "... at (x, y, z)"; splitting on ", " leaves y at index 1.
    /// </summary>
    static string Y(Player p, int day) => p.Run("where DataLine/Point(Clone)#" + day).Split(", ")[1];

    [Fact]
    public void MonthChartShowsTheTrainingDaysAtTheirDays()
    {
        var p = Session.Home();
        string month = Session.Today.Substring(0, 6);
        Train(month, 2, seconds: 1800, reps: 40);
        Train(month, 5, seconds: 720);
        p.Run("click RecordBtn");
        string screen = p.Run("screen");
        Assert.Contains("view: RecordView", screen);
        // The loading label goes away once the time service has given the date.
        Assert.DoesNotContain("LoadingRecordLabel", screen);
        Assert.Contains("DataLabel label \"" + month.Substring(0, 4) + "-" + month.Substring(4) + "\"", screen);
        Assert.Contains("UnitLabel label \"分钟\"", screen);
        Assert.Contains("Number1Label label \"5\"", screen);
        Assert.Contains("Number6Label label \"30\"", screen);
        Assert.Equal("DataLine/Point(Clone)#2 at (106.66, 798.00, 0.00)", p.Run("where DataLine/Point(Clone)#2"));
        // 12 of 30 minutes is 0.4 × 798 = 319.2.
        Assert.Equal("319.20", Y(p, 5));   // 12 of 30 minutes
        Assert.Equal("0.00", Y(p, 3));     // no training that day

        p.Run("click RecordToggle2");
        screen = p.Run("screen");
        Assert.Contains("RecordToggle2 toggle on", screen);
        Assert.Contains("UnitLabel label \"次数\"", screen);
        Assert.Contains("Number6Label label \"42\"", screen);
        // Reps of 40 round the top up to 42, and 40/42 × 798 = 760.
        Assert.Equal("760.00", Y(p, 2));   // 40 of 42 reps
        Assert.Equal("0.00", Y(p, 5));

        p.Run("click ReturnBtn");
        Assert.Contains("view: MainView", p.Run("screen"));
        p.Run("click RecordBtn");           // the chosen type is kept
        // The chosen chart type survives leaving and reopening the view.
        Assert.Contains("UnitLabel label \"次数\"", p.Run("screen"));
    }

    [Fact]
    public void MonthButtonsStepAcrossTheYearEndAndAnEmptyMonthShowsZero()
    {
        var p = Session.Home();
        int year = int.Parse(Session.Today.Substring(0, 4)), month = int.Parse(Session.Today.Substring(4, 2));
        Train(year + "12", 10, seconds: 600);
        p.Run("click RecordBtn");
        // Clicking 13 − month times steps from the current month to January of next year; for
        // month 11 that is two clicks.
        for (int m = month; m <= 12; m++) p.Run("click NextMonthBtn");
        string screen = p.Run("screen");
        Assert.Contains("DataLabel label \"" + (year + 1) + "-01\"", screen);
        // TodayMark shows only in the current month.
        Assert.DoesNotContain("TodayMark", screen);
        Assert.Contains("Number1Label label \"1\"", screen);   // no data: the axis goes to 6
        Assert.Contains("Number6Label label \"6\"", screen);
        Assert.Equal("0.00", Y(p, 10));
        // Day 31 exists in January, and an empty month plots it at 0.
        Assert.Equal("0.00", Y(p, 31));

        p.Run("click LastMonthBtn");
        screen = p.Run("screen");
        Assert.Contains("DataLabel label \"" + year + "-12\"", screen);
        Assert.Contains("Number6Label label \"12\"", screen);
        // December's 600 s gives a top of 12 minutes, and 10/12 × 798 = 665.
        Assert.Equal("665.00", Y(p, 10));   // 10 of 12 minutes
        Assert.Equal(month == 12, screen.Contains("TodayMark"));
    }

    [Fact]
    public void LoadingUntilTheTimeServiceAnswers()
    {
        var p = Session.Home();
        string proxy = Environment.GetEnvironmentVariable("http_proxy");
        // With http_proxy pointed at a free local port where nothing listens, the time request
        // fails.
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Session.FreePort());
        p.Run("click RecordBtn");
        p.Run("wait 3");
        string screen = p.Run("screen");
        Assert.Contains("LoadingRecordLabel label", screen);
        Assert.Contains("toast: 服务器连接失败，正在重连", screen);
        Assert.DoesNotContain("DataLabel label \"2", screen);
        Assert.DoesNotContain("Point(Clone)", screen);
        // The month buttons do nothing before the date has come.
        p.Run("click NextMonthBtn");        // not bound before the date has come
        Assert.DoesNotContain("DataLabel label \"2", p.Run("screen"));

        // Restoring the proxy lets the retry reach the time service within the 2 s wait.
        Environment.SetEnvironmentVariable("http_proxy", proxy);
        p.Run("wait 2");
        screen = p.Run("screen");
        Assert.DoesNotContain("LoadingRecordLabel", screen);
        Assert.Contains("DataLabel label \"" + Session.Today.Substring(0, 4) + "-" + Session.Today.Substring(4, 2) + "\"", screen);
    }
}
