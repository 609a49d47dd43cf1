// Stand-in for Unity's Screen, Display and SleepTimeout: a fixed 1920 x 1080 screen; the sleep setting is kept.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public class Display
    {
        public static Display main { get; } = new Display();
        public int systemWidth => Screen.width;
        public int systemHeight => Screen.height;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
