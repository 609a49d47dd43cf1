/*
 * Makes a character blink by easing two integer closure values toward a target: Def_cl on an eye
 * controller and Def_cl on an eyebrow controller. The targets are closed, half-closed and open. A
 * coroutine checks every interval seconds and, when no blink is running, starts one with a chance
 * of about 1 − threshold. Update keeps the phase at Close until SetCloseEyes reports both values
 * near ratio_Close, then counts timeBlink down to half-close and open. LateUpdate applies the
 * current phase's target each frame, and SetOpenEyes ends the blink and rewinds the timer once
 * both values reach 1 or below.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ObneRex
{

    public class SporeBlendShapeAutoBlink : MonoBehaviour
    {

        private enum Status
        {
            Close,
            HalfClose,
            Open
        }

        public ExpressionControlEye ecEye;
        public ExpressionControlEyebrow ecEyeBrow;

        public bool isActive = true;
        /// <summary>
        /// These closure targets are written into Def_cl and truncated to int. Open is 0 and is
        /// hidden from the inspector.
        /// </summary>
        public float ratio_Close = 85;
        public float ratio_HalfClose = 20;
        public float timeBlink = 0.4f;
        /// <summary>
        /// A uniform draw in [0,1] must exceed this to start a blink, so 0.3 gives roughly a 70%
        /// chance per interval.
        /// </summary>
        public float threshold = 0.3f;
        public float interval = 3.0f;
        /// <summary>
        /// This is the Lerp fraction of the remaining gap closed each frame, so 0.5 halves the gap.
        /// Mathf.Lerp clamps it to [0,1].
        /// </summary>
        public float speed = 0.5f;

        private bool timerStarted = false;
        private bool isBlink = false;
        private float timeRemining = 0f;
        private Status eyeStatus;
        [HideInInspector]
        public float ratio_Open = 0;

        void Awake()
        {
        }

        void Start()
        {
            ResetTimer();
            // The coroutine is started once, by name, from Start.
            StartCoroutine("RandomChange");
        }

        private void ResetTimer()
        {
            timeRemining = timeBlink;
            timerStarted = false;
        }

        // Update is called once per frame
        void Update()
        {
            // While the timer is stopped the phase stays Close. The timer starts only once both
            // values come within 1 of ratio_Close in SetCloseEyes.
            if (!timerStarted)
            {
                eyeStatus = Status.Close;
            }
            

            if (timerStarted)
            {
                timeRemining -= Time.deltaTime;
                // With timeBlink 0.4, the phase turns HalfClose after 0.28 s of counting and Open
                // after 0.4 s.
                if (timeRemining <= 0)
                {
                    eyeStatus = Status.Open;
                }
                else if (timeRemining <= timeBlink * 0.3f)
                {
                    eyeStatus = Status.HalfClose;
                }
            }
        }

        private void LateUpdate()
        {
            if (isActive)
            {
                if(isBlink)
                {
                    switch(eyeStatus)
                    {
                        case Status.Close:
                            SetCloseEyes();
                        break;
                        case Status.HalfClose:
                        SetHalfCloseEyes();
                        break;
                        case Status.Open:
                        SetOpenEyes();
                        break;
                    }

                }
            }
        }

        private void SetCloseEyes()
        {
            // Eases by the fraction speed each frame, then truncates toward zero, so from below it
            // stops 1 short of ratio_Close (84 for 85).
            ecEye.Def_cl = (int)Mathf.Lerp(ecEye.Def_cl, ratio_Close, speed);
            ecEyeBrow.Def_cl = (int)Mathf.Lerp(ecEyeBrow.Def_cl, ratio_Close, speed);

            // Comparing against ratio_Close − 1 lets the truncated value that stalls one short
            // still start the timer.
            if (ecEye.Def_cl >= ratio_Close - 1 && ecEyeBrow.Def_cl >= ratio_Close - 1)
            {
                timerStarted = true;
            }
        }

        private void SetHalfCloseEyes()
        {
            // There is no exit test here, so only Update's timer moves the phase on to Open.
            ecEye.Def_cl = (int)Mathf.Lerp(ecEye.Def_cl, ratio_HalfClose, speed);
            ecEyeBrow.Def_cl = (int)Mathf.Lerp(ecEyeBrow.Def_cl, ratio_HalfClose, speed);
        }

        private void SetOpenEyes()
        {
            // Toward the default ratio_Open of 0 with speed 0.5, the values step
            // 85→42→21→10→5→2→1, which satisfies the test below.
            ecEye.Def_cl = (int)Mathf.Lerp(ecEye.Def_cl, ratio_Open, speed);
            ecEyeBrow.Def_cl = (int)Mathf.Lerp(ecEyeBrow.Def_cl, ratio_Open, speed);

            // Clearing isBlink stops LateUpdate's writes. ResetTimer sends Update back to Close
            // for the next blink.
            if (ecEye.Def_cl <= 1 && ecEyeBrow.Def_cl <= 1)
            {
                isBlink = false;
                ResetTimer();
            }
        }

        private System.Collections.IEnumerator RandomChange()
        {
            while (true)
            {
                float p = Random.Range(0f, 1f);
                // Draws made while a blink is still running are thrown away, so the next chance
                // comes on the following tick.
                if (!isBlink)
                    if (p > threshold)
                    {
                        isBlink = true;
                    }

                yield return new WaitForSeconds(interval);
            }
        }
    }
}
