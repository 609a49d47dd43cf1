// Stand-in for Unity's Animator and Animation: the current state's name and normalized time advance with time (a state lasts 1 s: no animation clip is shipped); parameters are kept; no bones move.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_NormalizedTime;

        public float normalizedTime { get { return m_NormalizedTime; } }
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + (m_Name ?? "")); } }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        [NonSerialized] string state = "";
        [NonSerialized] float stateTime; // in states: a state lasts 1 s
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        // The current state's name: a hook for the player's screen listing (not Unity API).
        public string currentStateName { get { return state; } }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return (int)~crc;
        }

        internal override void EngineTick() { stateTime += Time.deltaTime * speed; }

        // Play with the default time keeps a state that is already playing; an explicit time restarts there.
        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (stateName == null) return;
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (state == stateName) return;
                normalizedTime = 0f;
            }
            state = stateName;
            stateTime = normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_Name = state, m_NormalizedTime = stateTime };
        }

        public void SetBool(string name, bool value) { parameters[name] = value; }
    }

    // Legacy Animation component: only named as a field type by the game.
    public class Animation : Behaviour { }
}
