// Stand-in for Unity's Random: Range (int max exclusive, float max inclusive) and value, drawn from System.Random.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        // A float in [0, 1], both ends included.
        public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }

        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return rng.Next(min, max);
        }

        public static float Range(float min, float max) { return min + (max - min) * value; }
    }
}
