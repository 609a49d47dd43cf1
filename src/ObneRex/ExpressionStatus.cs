/*
 * Mutable record of the clip name, Unity object instance, talking flag and talker name.
 */
using System;
using UnityEngine;

namespace ObneRex
{
    public class ExpressionStatus
    {
        public string clipName { get; set; }

        public UnityEngine.Object instance { get; set; }

        public bool isTalking { get; set; }

        public string talkerName { get; set; }
    }
}
