/*
 * Makes a sequence-frame face blink by writing eye frame indices into the required
 * SporeSequenceFrameControlHelper through OverWriteEye, always with atlas item 0. Enabling this
 * component sets the helper's isAutoBlink flag, which makes the helper skip its own eye writes and
 * accept OverWriteEye; disabling it clears the flag. A coroutine sets isBlink every interval
 * seconds with a chance of about 1 − threshold when no blink is running. Update cycles the phase
 * continuously while the helper exists. LateUpdate writes that phase's frames only during a blink,
 * and it ends the blink on Open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ObneRex
{

    [RequireComponent(typeof(SporeSequenceFrameControlHelper))]
    [ExecuteInEditMode]
    [AddComponentMenu("DradaraTools/SporeSequenceFrameAutoBlink")]
    public class SporeSequenceFrameAutoBlink : MonoBehaviour
    {

        private enum Status
        {
            Close,
            HalfClose,
            Open
        }

        public SporeSequenceFrameControlHelper emotionControl;

        public bool isActive = true;

        /// <summary>
        /// These are frame indices within atlas item 0, since OverWriteEye's atlas arguments keep
        /// their default of 0.
        /// </summary>
        public int Eye_Open_L = 1;
        public int Eye_Open_R = 2;

        public int Eye_HalfClose_L = 15;
        public int Eye_HalfClose_R = 16;

        public int Eye_Close_L = 7;
        public int Eye_Close_R = 8;

        public float timeBlink = 0.4f;
        public float threshold = 0.3f;
        public float interval = 3.0f;

        [HideInInspector]
        private bool timerStarted = false;
        private bool isBlink = false;
        private float timeRemining = 0f;
        private Status eyeStatus;

        // Use this for initialization
        void Awake()
        {
            // RequireComponent ensures the helper sits on the same object, so this lookup finds it
            // when the field was left empty.
            if (emotionControl == null)
            {
                emotionControl = gameObject.GetComponent<SporeSequenceFrameControlHelper>();
            }

        }

        void Start()
        {
            ResetTimer();
            StartCoroutine("RandomChange");
        }

        void OnEnable()
        {
            if (emotionControl == null)
            {
                emotionControl = gameObject.GetComponent<SporeSequenceFrameControlHelper>();
            }

            // While the flag is set, the helper's SetMat leaves the eyes alone, so this component
            // alone drives them.
            if (emotionControl != null)
            {
                emotionControl.isAutoBlink = true;
            }
        }

        void OnDisable()
        {
            if (emotionControl == null)
            {
                emotionControl = gameObject.GetComponent<SporeSequenceFrameControlHelper>();
            }

            if (emotionControl != null)
            {
                // Once the flag is cleared, the helper writes Index_Eye_L/R from SetMat again.
                // Those fields hold the last frames OverWriteEye stored until SetEmotion or
                // StopExpression replaces them.
                emotionControl.isAutoBlink = false;
            }
        }

        private void ResetTimer()
        {
            timeRemining = timeBlink;
            timerStarted = false;
        }

        // Update is called once per frame
        void Update()
        {
            if (emotionControl != null)
            {
                // This cycle runs whether or not a blink is pending. A blink therefore starts in
                // whatever phase the cycle is in; if that phase is Open, it writes open frames and
                // ends at once.
                if (!timerStarted)
                {
                    eyeStatus = Status.Close;
                    timerStarted = true;
                }

                
                if (timerStarted)
                {
                    timeRemining -= Time.deltaTime;
                    // With timeBlink 0.4, the phase is Close for 0.32 s and HalfClose for the last
                    // 0.08 s. It is Open only on the frame the timer expires, and on the next
                    // frame the reset timer puts it back to Close.
                    if (timeRemining <= 0)
                    {
                        eyeStatus = Status.Open;
                        ResetTimer();
                    }
                    else if (timeRemining <= timeBlink * 0.2f)
                    {
                        eyeStatus = Status.HalfClose;
                    }
                }
            }
        }

        private void LateUpdate()
        {
            if (isActive)
            {
                if (isBlink)
                {
                    switch (eyeStatus)
                    {
                        case Status.Close:
                            SetCloseEyes();
                            break;
                        case Status.HalfClose:
                            SetHalfCloseEyes();
                            break;
                        case Status.Open:
                            SetOpenEyes();
                            // The open frames are written once and the blink ends, so the next
                            // blink waits for a coroutine tick.
                            isBlink = false;
                            break;
                    }
                }
            }
        }

        private void SetCloseEyes()
        {
            emotionControl.OverWriteEye(Eye_Close_L, Eye_Close_R);
        }

        private void SetHalfCloseEyes()
        {
            emotionControl.OverWriteEye(Eye_HalfClose_L,Eye_HalfClose_R);
        }

        private void SetOpenEyes()
        {
            emotionControl.OverWriteEye(Eye_Open_L, Eye_Open_R);
        }

        private System.Collections.IEnumerator RandomChange()
        {
            // The draw happens every interval, but it is used only when no blink is pending.
            while (true)
            {
                float p = Random.Range(0f, 1f);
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
