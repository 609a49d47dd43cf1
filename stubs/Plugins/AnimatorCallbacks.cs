// Stand-in for the Animator callback extensions (OnOver, ClearAllCallBack) that the game reaches through `using KT.Core;` and `using IXTADOR.Core;`: an armed action runs when the clip of the animator's current state ends.
//
// OnOver(once, action) watches layer 0's state current when it is called. The clip has ended when that state's
// normalizedTime passes the next whole number (a looping state: each loop's end) or when the animator has moved to
// another state. once = true (what every caller passes): the action runs once and is dropped; false: it runs at each end
// of the clip until cleared. ClearAllCallBack(true) drops every armed action; ClearAllCallBack(false) only the
// repeating ones. A hidden component on the animator's object checks in Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace KT
{
    /// <summary>The hidden component that holds an animator's armed actions.</summary>
    public class AnimatorCallbackRunner : MonoBehaviour
    {
        private class Armed
        {
            public int state;
            public float until;
            public bool once;
            public Action action;
        }

        private readonly List<Armed> mArmed = new List<Armed>();
        private Animator mAnimator;

        public static AnimatorCallbackRunner Of(Animator animator)
        {
            AnimatorCallbackRunner runner = animator.GetComponent<AnimatorCallbackRunner>();
            if (runner == null) runner = animator.gameObject.AddComponent<AnimatorCallbackRunner>();
            runner.mAnimator = animator;
            return runner;
        }

        public void Arm(bool once, Action action)
        {
            Armed a = new Armed { once = once, action = action };
            Watch(a, mAnimator.GetCurrentAnimatorStateInfo(0));
            mArmed.Add(a);
        }

        public void Clear(bool all)
        {
            mArmed.RemoveAll(a => all || !a.once);
        }

        private static void Watch(Armed a, AnimatorStateInfo info)
        {
            a.state = info.fullPathHash;
            a.until = Mathf.Floor(info.normalizedTime) + 1f;
        }

        private void Update()
        {
            if (mAnimator == null || mArmed.Count == 0) return;
            AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo(0);
            foreach (Armed a in mArmed.ToArray())
            {
                if (!mArmed.Contains(a)) continue;      // cleared by an action that ran before it
                if (info.fullPathHash == a.state && info.normalizedTime < a.until) continue;
                if (a.once) mArmed.Remove(a);
                else Watch(a, info);
                a.action();
            }
        }
    }
}

namespace KT.Core
{
    public static class AnimatorCallbackExtensions
    {
        public static void OnOver(this Animator animator, bool once, Action action) => KT.AnimatorCallbackRunner.Of(animator).Arm(once, action);
        public static void ClearAllCallBack(this Animator animator, bool all) => KT.AnimatorCallbackRunner.Of(animator).Clear(all);
    }
}

namespace IXTADOR.Core
{
    public static class AnimatorCallbackExtensions
    {
        public static void OnOver(this Animator animator, bool once, Action action) => KT.AnimatorCallbackRunner.Of(animator).Arm(once, action);
        public static void ClearAllCallBack(this Animator animator, bool all) => KT.AnimatorCallbackRunner.Of(animator).Clear(all);
    }
}
