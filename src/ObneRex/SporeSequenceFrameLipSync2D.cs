/*
 * Samples the playing audio's spectrum on a timed coroutine and picks a 2D mouth frame from its
 * loudness, handing that frame to the required SporeSequenceFrameControlHelper. UpdateSample fills
 * `average` and then calls UpdateShape, which compares it with three rising triggers and passes
 * the chosen index to OverWriteMouth. LateUpdate runs every frame on the same shared state. It
 * derives isTalking from the audio source, broadcasts talk-status changes, rebuilds the wait when
 * audioUpdateDelay changes, and tells the helper whether lip sync owns the mouth.
 */
using System;
using System.Collections;
using UnityEngine;

namespace ObneRex
{
    /// <summary>
    /// 精灵序列帧控制
    /// </summary>
    [AddComponentMenu("DradaraTools/SporeSequenceFrameLipSync2D")]
    [RequireComponent(typeof(SporeSequenceFrameControlHelper))]
    public class SporeSequenceFrameLipSync2D : MonoBehaviour
    {
        public AudioClip audioClip = null;
        public AudioSource audioSrc = null;
        public float average = 0f;
        public bool broadcast = false;
        public GameObject[] broadcastReceivers;
        private float currentBigValue;
        private float currentMediumValue;
        private float currentRestValue;
        private float currentSmallValue;
        public bool expandBroadcast = false;
        public bool getSpriteRenderer = false;
        public static SporeSequenceFrameLipSync2D instance;
        public bool isTalking = false;
        public float prevAudioUpdateDelay = 0f;
        public bool prevIsTalking = false;
        public bool propagateToChildren = false;
        /// <summary>
        /// Spectrum buffer filled by GetSpectrumData; it is allocated in Awake with sampleSize
        /// entries.
        /// </summary>
        private float[] sample;
        public string say;
        public int sayImageIndex = 0;
        public int sayRestIndex=0;
        public int sayLargeIndex;
        public int sayMediumIndex;
        public int saySmallIndex;
        public SporeSequenceFrameControlHelper EmotionControl;
        private WaitForSeconds updateSampleDelay;
        private bool writeAverage;

        [Range(0.1f, 1f)]
        public float audioUpdateDelay = 0.08f;
        public int broadcastReceiversCount = 1;
        public int moodGroupId = 0;
        public int mouthLayer=3;
        /// <summary>
        /// Unity's GetSpectrumData needs a power-of-two length from 64 to 8192, so this size must
        /// stay within that rule.
        /// </summary>
        private int sampleSize = 64;
        /// <summary>
        /// The three triggers are tested in order small, medium, large, so they must rise in that
        /// order for every band to be reachable.
        /// </summary>
        [Range(0.0001f, 0.012f)]
        public float sayLargeTrigger = 0.0055f;
        [Range(0.0001f, 0.012f)]
        public float sayMediumTrigger = 0.003f;
        [Range(0.0001f, 0.012f)]
        public float saySmallTrigger = 0.0005f;
        public System.Collections.Generic.List<MouthMoodData> MouthMoodDataGroup = new System.Collections.Generic.List<MouthMoodData>();


      
    


        private void Awake()
        {
            // The static field points at whichever instance woke most recently.
            instance = this;
            this.prevIsTalking = this.isTalking;
            if (this.audioSrc != null)
            {
                // The two checks copy the clip in whichever direction is missing, so the field and
                // the source agree before playback.
                if (this.audioSrc.clip == null && this.audioClip != null)
                {
                    this.audioSrc.clip = this.audioClip;
                }
                if (this.audioSrc.clip != null && this.audioClip == null)
                {
                    this.audioClip = this.audioSrc.clip;
                }
                if (this.audioSrc.playOnAwake)
                {
                    this.audioSrc.Play();
                }
            }
            // The buffer must exist before the coroutine starts, because its first pass reads it.
            this.sample = new float[this.sampleSize];
            this.updateSampleDelay = new WaitForSeconds(this.audioUpdateDelay);
            base.StartCoroutine(this.UpdateSample());
        }

        /// <summary>
        /// Limits each of the four current values to the 0–100 range.
        /// </summary>
        private void ClampValues()
        {
            this.currentRestValue = Mathf.Clamp(this.currentRestValue, 0f, 100f);
            this.currentSmallValue = Mathf.Clamp(this.currentSmallValue, 0f, 100f);
            this.currentMediumValue = Mathf.Clamp(this.currentMediumValue, 0f, 100f);
            this.currentBigValue = Mathf.Clamp(this.currentBigValue, 0f, 100f);
        }

        /// <summary>
        /// Finds the audio source.获得音频源
        /// </summary>
        /// <returns>The audio source.</returns>
        public AudioSource FindAudioSource()
        {
            // Returns the assigned source if there is one. Otherwise it returns an AudioSource on
            // this object, adding one if none exists. It does not store the result; Reset does
            // that.
            AudioSource audioSource = this.audioSrc;
            if (this.audioSrc == null)
            {
                audioSource = base.GetComponent<AudioSource>();
                if (audioSource == null)
                {
                    audioSource = base.gameObject.AddComponent<AudioSource>();
                }
            }
            return audioSource;
        }
        /// <summary>
        /// Finds the emotion control helper.得到 表情控制助手
        /// </summary>
        /// <returns>The emotion control helper.</returns>
        public SporeSequenceFrameControlHelper FindEmotionControlHelper()
        {
            // Same lookup order as FindAudioSource: the assigned field, then an existing
            // component, then a newly added one.
            SporeSequenceFrameControlHelper emotionControl = this.EmotionControl;
            if (this.EmotionControl == null)
            {
                emotionControl = base.GetComponent<SporeSequenceFrameControlHelper>();
                if (emotionControl == null)
                {
                    emotionControl = base.gameObject.AddComponent<SporeSequenceFrameControlHelper>();
                }
            }
            return emotionControl;
        }
        private void LateUpdate()
        {
            // prevIsTalking still holds last frame's value here, and isTalking is refreshed only
            // below. As a result, a change in playback is broadcast one frame after it happens.
            if (this.prevIsTalking != this.isTalking)
            {
                this.prevIsTalking = this.isTalking;
                if (this.broadcast)
                {
                    this.TalkStatusChanged();
                }
            }
          
          
            // With no audio source, isTalking keeps whatever value was set from outside.
            if(this.audioSrc!=null)
            {
                if (this.audioSrc.isPlaying)
                {
                    this.isTalking = true;
                }
                else
                {
                    this.isTalking = false;
                }    
            }
                       
            // WaitForSeconds has a fixed duration, so a changed delay needs a new instance. The
            // coroutine picks it up on its next yield.
            if (this.prevAudioUpdateDelay != this.audioUpdateDelay)
            {
                this.updateSampleDelay = new WaitForSeconds(this.audioUpdateDelay);
                this.prevAudioUpdateDelay = this.audioUpdateDelay;
            }
            if (this.EmotionControl)
            {
                // While talking, the helper lets OverWriteMouth drive the mouth; otherwise it uses
                // its own frames.
                this.EmotionControl.isLipSyncOverWriteMouth = this.isTalking;
            }
        }
        public void LoadAudioClip(string resourceClipName)
        {
            // An empty name clears the clip from both the field and the source. A name that does
            // not load as an AudioClip leaves both unchanged. The name must not be null, since
            // Length is read first.
            if (resourceClipName.Length > 0)
            {
                UnityEngine.Object resource = Resources.Load(resourceClipName) as AudioClip;
                if (resource != null)
                {
                    AudioClip clip = (AudioClip)resource;
                    if (clip != null)
                    {
                        this.audioClip = clip;
                    }
                    if (this.audioSrc != null)
                    {
                        this.audioSrc.clip = this.audioClip;
                    }
                }
            }
            else
            {
                this.audioClip = null;
                if (this.audioSrc != null)
                {
                    this.audioSrc.clip = null;
                }
            }
        }
        private void OnEnable()
        {
            // Before the first LateUpdate runs, the mouth is handed back to the helper.
            base.StartCoroutine(this.UpdateSample());
            if (this.EmotionControl)
            {
                this.EmotionControl.isLipSyncOverWriteMouth = false;
            }
        }
        public void Pause()
        {
            if (this.audioSrc != null)
            {
                this.audioSrc.Pause();
            }
        }
        public void Play()
        {
            if (this.audioSrc != null)
            {
                this.audioSrc.Play();
            }
        }
        private void Reset()
        {
            if (this.EmotionControl == null)
            {
                // Reset runs when the component is added or reset in the editor, so it stores the
                // found or added helper and source in the fields.
                this.EmotionControl = this.FindEmotionControlHelper();
            }
            if (this.audioSrc == null)
            {
                this.audioSrc = this.FindAudioSource();
            }
        }

        /// <summary>
        /// Sets the audio clip.设置声音
        /// </summary>
        /// <param name="audioClip">Audio clip.</param>
        public void SetAudioClip(AudioClip audioClip)
        {
            this.audioClip = audioClip;
            if (this.audioSrc != null)
            {
                this.audioSrc.clip = audioClip;
            }
        }
        public void Stop()
        {
            if (this.audioSrc != null)
            {
                this.audioSrc.Stop();
            }
        }
        private void TalkStatusChanged()
        {
            // The clip name is null when there is no source or no clip.
            ExpressionStatus expressionStatus = new ExpressionStatus()
            {
                instance = this,
                talkerName = base.gameObject.name,
                isTalking = this.isTalking,
                clipName = (this.audioSrc != null && this.audioSrc.clip != null) ? this.audioSrc.clip.name : null
            };
            // broadcastReceivers must not be null here. An empty array sends nothing.
            if (this.broadcastReceivers.Length != 0)
            {
                if (this.propagateToChildren)
                {
                    for (int i = 0; i < this.broadcastReceivers.Length; i++)
                    {
                        // BroadcastMessage reaches each receiver and all of its children.
                        // SendMessage below reaches only the receiver's own components.
                        // DontRequireReceiver skips objects that have no handler, without raising
                        // an error.
                        this.broadcastReceivers[i].BroadcastMessage("_OnTalkStatusChanged", expressionStatus, SendMessageOptions.DontRequireReceiver);
                    }
                }
                else
                {
                    for (int i = 0; i < this.broadcastReceivers.Length; i++)
                    {
                        this.broadcastReceivers[i].SendMessage("_OnTalkStatusChanged", expressionStatus, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
        private IEnumerator UpdateSample()
        {
            while (true)
            {
                float sum = 0f;
                // With no source the buffer keeps its previous contents, and writeAverage is
                // forced false below, so `average` is left as it was.
                if (this.audioSrc != null)
                {
                    if (this.audioSrc.isPlaying)
                    {
                        this.audioSrc.GetSpectrumData(this.sample, 0, FFTWindow.BlackmanHarris);
                    }
                    else
                    {
                        Array.Clear(this.sample, 0, this.sample.Length);
                    }
                }
                for (int i = 0; i < this.sample.Length; i++)
                {
                    sum = sum + this.sample[i];
                }
                if (this.audioSrc != null)
                {
                    // When playback stops, the cleared buffer gives sum 0 while writeAverage is
                    // still true, so one more pass writes average = 0. The next pass sees average
                    // 0 and stops writing. This lets the mouth settle on Rest.
                    if (!this.audioSrc.isPlaying && this.average == 0f)
                    {
                        this.writeAverage = false;
                    }
                    if (this.audioSrc.isPlaying)
                    {
                        this.writeAverage = true;
                    }
                }
                else
                {
                    this.writeAverage = false;
                }
                if (this.writeAverage)
                {
                    this.average = 0f;
                    // For example, a spectrum summing to 0.256 over 64 bins gives an average of
                    // 0.004.
                    this.average = sum / (float)this.sampleSize;
                }
                yield return this.updateSampleDelay;
                // The shape is updated after the wait, so the first mouth change comes one delay
                // after the coroutine starts.
                this.UpdateShape();
            }
        }
        private void UpdateShape()
        {
            this.say = "";
            
            // Using the default triggers, an average of 0.004 is not below 0.0005 or 0.003 but is
            // below 0.0055, so it selects Medium and sayMediumIndex.
            if (this.average < this.saySmallTrigger)
            {
                this.say = "Rest";               
                int mouthIndex = GetIndexFromGroup(this.moodGroupId, this.sayRestIndex);
                if (EmotionControl != null)
                {
                    this.EmotionControl.OverWriteMouth(mouthIndex, 0);
                }
            }
            else if (this.average < this.sayMediumTrigger)
            {
                this.say = "Small";
                int mouthIndex = GetIndexFromGroup(this.moodGroupId, this.saySmallIndex);
                if (EmotionControl != null)
                {
                    this.EmotionControl.OverWriteMouth(mouthIndex, 0);
                }
               
            }
            else if (this.average < this.sayLargeTrigger)
            {
                this.say = "Medium";
                int mouthIndex = GetIndexFromGroup(this.moodGroupId, this.sayMediumIndex);
                if (EmotionControl != null)
                {
                    this.EmotionControl.OverWriteMouth(mouthIndex, 0);
                }
               
            }
            else
            {
                this.say = "Large";
                int mouthIndex = GetIndexFromGroup(this.moodGroupId, this.sayLargeIndex);
                if (EmotionControl != null)
                {
                    this.EmotionControl.OverWriteMouth(mouthIndex, 0);
                }
               
            }
        }
        /// <summary>
        /// Returns the given sayIndex as is, so the group id has no effect on the result. For
        /// example, sayLargeIndex 7 yields frame 7.
        /// </summary>
        private int GetIndexFromGroup(int Groupid, int sayIndex)
        {
            return sayIndex;
        }
    }
}
