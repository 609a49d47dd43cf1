// Stand-in for Unity's Animator, Animation and their assets: the current state's name and normalized time advance with time; parameters are kept; no bones move.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        [SerializeField] float m_Length = 1f;

        public AnimationClip() { }
        public float length { get { return m_Length; } }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] clips = new AnimationClip[0];
        public RuntimeAnimatorController() { }
        public AnimationClip[] animationClips { get { return clips; } }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_NormalizedTime, m_Length;

        public bool IsName(string name) { return name == m_Name || name == "Base Layer." + m_Name; }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + (m_Name ?? "")); } }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        // The state entered when the animator starts ("" = none); not a Unity member, prefabs set it.
        public string defaultState = "";
        [NonSerialized] string state;
        [NonSerialized] float stateTime;
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        // The current state's name: a hook for the player's screen listing (not Unity API).
        public string currentStateName { get { return State; } }

        string State { get { if (state == null) { state = defaultState ?? ""; stateTime = 0f; } return state; } }

        // A state lasts the length of the controller's clip of that name, else 1 s.
        float StateLength
        {
            get
            {
                if (runtimeAnimatorController != null)
                    foreach (AnimationClip c in runtimeAnimatorController.animationClips)
                        if (c != null && c.name == State && c.length > 0f) return c.length;
                return 1f;
            }
        }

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

        internal override void EngineTick() { if (State != null) stateTime += Time.deltaTime * speed; }

        // Play with the default time keeps a state that is already playing; an explicit time restarts there.
        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (stateName == null) return;
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (State == stateName) return;
                normalizedTime = 0f;
            }
            state = stateName;
            stateTime = normalizedTime * StateLength;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float len = StateLength;
            return new AnimatorStateInfo { m_Name = State, m_Length = len, m_NormalizedTime = stateTime / len };
        }

        T Get<T>(string name) { object v; return parameters.TryGetValue(name, out v) && v is T ? (T)v : default(T); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return Get<bool>(name); }
    }

    // Legacy Animation component: only named as a field type by the game.
    public class Animation : Behaviour
    {
        public AnimationClip clip;
    }
}
