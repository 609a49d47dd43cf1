// Stand-in for Unity's Input: mouse, accelerometer and gyro values that the player's commands set (a tap's button comes up the frame after it is pressed).
namespace UnityEngine
{
    public class Gyroscope
    {
        internal Quaternion m_Attitude = Quaternion.identity;
        public bool enabled;
        public Quaternion attitude { get { return m_Attitude; } }
    }

    public static class Input
    {
        const int Buttons = 3;
        static readonly bool[] up = new bool[Buttons], releaseNext = new bool[Buttons];
        static Vector3 mouse;
        static Vector3 accel = new Vector3(0f, 0f, -1f);
        static readonly Gyroscope gyroscope = new Gyroscope();

        public static Vector3 mousePosition { get { return mouse; } }
        public static Vector3 acceleration { get { return accel; } }
        public static Gyroscope gyro { get { return gyroscope; } }
        public static bool GetMouseButtonUp(int button) { return Valid(button) && up[button]; }
        static bool Valid(int b) { return b >= 0 && b < Buttons; }

        // ---- hooks for the player (not Unity API) ----
        public static void SetMousePosition(Vector3 position) { mouse = position; }
        // A tap: the button is pressed during the next frame and comes up during the frame after.
        public static void PressMouse(int button)
        {
            if (!Valid(button)) return;
            releaseNext[button] = true;
        }
        public static void SetAcceleration(Vector3 a) { accel = a; }
        public static void SetGyroAttitude(Quaternion q) { gyroscope.m_Attitude = q; }

        // Called by EngineLoop.Reset: a fresh engine starts with the phone at rest and no button held.
        internal static void Reset()
        {
            accel = new Vector3(0f, 0f, -1f);
            gyroscope.m_Attitude = Quaternion.identity;
            gyroscope.enabled = false;
            for (int b = 0; b < Buttons; b++) up[b] = releaseNext[b] = false;
        }

        // Called by EngineLoop.Frame at the end of each frame.
        internal static void NextFrame()
        {
            for (int b = 0; b < Buttons; b++) { up[b] = releaseNext[b]; releaseNext[b] = false; }
        }
    }
}
