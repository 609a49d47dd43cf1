using UnityEngine;
using System.Collections;

namespace ObneRex
{
    /// <summary>
    /// Blend shape lip sync.
    /// </summary>
    [AddComponentMenu("DradaraTools/SporeBlendShapeLipSync3D")]
    public class SporeBlendShapeLipSync3D : MonoBehaviour
    {
        public ELipDataType dataType;
        [Range(0.01f, 1f)]
        public float audioUpdateDelay = 0.08f;
        /// <summary>
        /// The audio clip that will be played along with the lip synced shape.
        /// </summary>
        public AudioClip audioClip = null;
        /// <summary>
        /// Link this to an AudioSource located on the same object.
        /// </summary>
        public AudioSource audioSrc = null;
        /// <summary>
        /// The observed level of amplitude in the audio.  Intended to provide expandability to do something 
        /// with this beyond lip sync.
        /// </summary>
        public float average = 0.0f;
           /// <summary>
        /// How much the new shape is blended in relation to the previous (0-100).
        /// </summary>
        [Range(0f, 100f)]
        public float blendSpeed = 10f;
        /// <summary>
        /// The names of the blend shapes available on the mesh referenced through the 'skinnedMeshRenderer' variable.
        /// </summary>
        public string[] blendShapes;
        /// <summary>
        /// Will send a message to objects that are interested in talker data.
        /// </summary>
        public bool broadcast = false;
        /// <summary>
        /// Initial  number of objects to receive broadcasted talker data.
        /// </summary>
        public int broadcastReceiversCount = 1;
        /// <summary>
        /// Initial array of objects to receive broadcasted talker data.
        /// </summary>
        public GameObject[] broadcastReceivers;
        /// <summary>
        /// Limits the range of motion by shortening the animation curves of target blend shapes.
        /// </summary>
        [Range(0f, 100f)]
        public float rangeOfMotion = 100f;
        public bool expandBroadcast = false;
        public bool getSkndMshRndr = false;
        public static SporeBlendShapeLipSync3D instance;
        /// <summary>
        /// Is the GameObject currently talking?
        /// </summary>
        public bool isTalking = false;
        /// <summary>
        /// A boolean that always locks the target blend shapes when there's an opening necessary.
        /// </summary>
        public bool lockShapes = false;
        /// <summary>
        /// We keep track of changes in the audioUpdateDelay variable.
        /// </summary>
        public float prevAudioUpdateDelay = 0f;
    /// <summary>
        /// Compare to isTalking to see if the talk status has changed.
        /// </summary>
        public bool prevIsTalking = false;
        public bool propagateToChildren = false;
        public SkinnedMeshRenderer prevSkinnedMeshRenderer;
        private float[] sample;
        public string say;
        /// <summary>
        /// The index that is currently being controlled.
        /// </summary>
        public int sayIndex = 0;
        /// <summary>
        /// The index at which the 'Large' setting is applied on the blend shapes of the target.
        /// </summary>
        public int sayLargeIndex;
        /// <summary>
        /// The set amount of blendshape influence for the 'Large' setting.
        /// </summary>
        public float sayLargeValue;
        /// <summary>
        /// The index at which the 'Medium' setting is applied on the blend shapes of the target.
        /// </summary>
        public int sayMediumIndex;
        /// <summary>
        /// The set amount of blendshape influence for the 'Medium' setting.
        /// </summary>
        public float sayMediumValue;
        /// <summary>
        /// The set amount of blendshape influence for the 'Small' setting.
        /// </summary>
        public float saySmallValue;
        /// <summary>
        /// The index at which the 'Small' setting is applied on the blend shapes of the target.
        /// </summary>
        public int saySmallIndex;
        /// <summary>
        /// If we have 'Separate' assigned as the dataType.
        /// </summary>
        public MouthMoodBlendData sayAmount = new MouthMoodBlendData();
        /// <summary>
        /// If we have 'MultiBlend' assigned as the dataType.
        /// </summary>
        public MouthMoodShapeData sayShapeConfig = new MouthMoodShapeData();
        /// <summary>
        /// The index of the blend shape used with 'MultiBlend'.
        /// </summary>
        public int sayShapeIndex;
        [Range(0.0001f, 0.012f)]
        public float sayLargeTrigger = 0.0055f;
        [Range(0.0001f, 0.012f)]
        public float sayMediumTrigger = 0.003f;
        /// <summary>
        /// The maximum amount of average amplitude on this frame that will trigger a response.  
        /// </summary>
        [Range(0.0001f, 0.012f)]
        public float saySmallTrigger = 0.0005f;
        /// <summary>
        /// Link this to the SkinnedMeshRenderer associated with the animated mesh that contains the blendshapes that you wish to modify.
        /// </summary>
        public SkinnedMeshRenderer skinnedMeshRenderer;
        /// <summary>
        /// The number of frame counts per sample of the audio source.
        /// </summary>
        private int sampleSize = 64;
        private WaitForSeconds updateSampleDelay;
        private bool writeAverage = false;

        /// <summary>
        /// Matches blend shape names by their first four letters, case-insensitively ("says",
        /// "saym", "sayl"). If several names match, the last one wins. Indices with no match keep
        /// their previous values.
        /// </summary>
        public void AutoLinkMouth()
        {
            if (this.skinnedMeshRenderer != null)
            {
                // The name list is only built when it is null, so a list left over from a
                // different mesh is reused as is.
                if (this.blendShapes == null)
                {
                    this.GetBlendShapes();
                }
                for (int i = 0; i < this.blendShapes.Length; i++)
                {
                    // Names shorter than four characters are skipped so Substring(0, 4) stays in
                    // range.
                    if (this.blendShapes[i].Length >= 4)
                    {
                        if (this.blendShapes[i].ToLower().Substring(0, 4) == "says")
                        {
                            this.saySmallIndex = i;
                        }
                        if (this.blendShapes[i].ToLower().Substring(0, 4) == "saym")
                        {
                            this.sayMediumIndex = i;
                        }
                        if (this.blendShapes[i].ToLower().Substring(0, 4) == "sayl")
                        {
                            this.sayLargeIndex = i;
                        }
                    }
                }
            }
        }

        private void Awake()
        {
            // The static instance points at whichever component ran Awake most recently.
            instance = this;
            this.prevIsTalking = this.isTalking;
            if (this.audioSrc != null)
            {
                // The clip is synced both ways so audioClip and audioSrc.clip agree. A clip
                // already set on the source is kept.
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
            this.sample = new float[this.sampleSize];
            this.updateSampleDelay = new WaitForSeconds(this.audioUpdateDelay);
            base.StartCoroutine(this.UpdateSample());
        }

        /// <summary>
        /// Finds the audio source.
        /// </summary>
        /// <returns>The audio source.</returns>
        public AudioSource FindAudioSource()
        {
            // Returns the assigned source, otherwise one on this object, adding a new AudioSource
            // if none exists. It does not assign the field itself.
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
        public void GetBlendShapes()
        {
            if (this.skinnedMeshRenderer != null)
            {
                // Requires sharedMesh to be assigned; the array length equals the mesh's blend
                // shape count.
                this.blendShapes = new string[skinnedMeshRenderer.sharedMesh.blendShapeCount];
                for (int i = 0; i < blendShapes.Length; i++)
                {
                    this.blendShapes[i] = skinnedMeshRenderer.sharedMesh.GetBlendShapeName(i);
                }
            }
        }

        /// <summary>
        /// Order matters here. The talk-change check sees the isTalking value set on the previous
        /// frame, because isTalking is refreshed from the AudioSource further down. Broadcasts
        /// therefore arrive one frame after playback starts or stops. Shape writes in this frame
        /// likewise use the previous frame's lockShapes.
        /// </summary>
        private void LateUpdate()
        {
            if (this.prevIsTalking != this.isTalking)
            {
                this.prevIsTalking = this.isTalking;
                if (this.broadcast)
                {
                    this.TalkStatusChanged();
                }
            }

            // The bands are tested in ascending order, so saySmallTrigger < sayMediumTrigger <
            // sayLargeTrigger must hold. If the order is broken, a band can never be selected.
            // Only the matching band's weight moves up; the other two move down, so the mouth
            // crossfades between shapes.
            if (this.dataType == ELipDataType.SingleBlend)
            {
                if (average < saySmallTrigger)
                {
                    say = "Rest";
                    sayIndex = 0;
                    saySmallValue = ExpressionUtility.LerpRangeOfMotion(saySmallValue, blendSpeed, rangeOfMotion, ExpressionUtility.BlendDirection.Decrement);
                    sayMediumValue = ExpressionUtility.LerpRangeOfMotion(sayMediumValue, blendSpeed, rangeOfMotion, ExpressionUtility.BlendDirection.Decrement);
                    sayLargeValue = ExpressionUtility.LerpRangeOfMotion(sayLargeValue, blendSpeed, rangeOfMotion, ExpressionUtility.BlendDirection.Decrement);
                }
                else if (average < sayMediumTrigger)
                {
                    say = "Small";
                    sayIndex = 1;
                    saySmallValue = ExpressionUtility.LerpRangeOfMotion(saySmallValue, blendSpeed, rangeOfMotion, ExpressionUtility.BlendDirection.Increment);
                    sayMediumValue = ExpressionUtility.LerpRangeOfMotion(sayMediumValue, blendSpeed, rangeOfMotion, ExpressionUtility.BlendDirection.Decrement);
                    sayLargeValue = ExpressionUtility.LerpRangeOfMotion(sayLargeValue, blendSpeed, rangeOfMotion, ExpressionUtility.BlendDirection.Decrement);
                }
                else if (average < sayLargeTrigger)
                {
                    say = "Medium";
                    sayIndex = 2;
                    saySmallValue = ExpressionUtility.LerpRangeOfMotion(saySmallValue, blendSpeed, rangeOfMotion, ExpressionUtility.BlendDirection.Decrement);
                    sayMediumValue = ExpressionUtility.LerpRangeOfMotion(sayMediumValue, blendSpeed, rangeOfMotion, ExpressionUtility.BlendDirection.Increment);
                    sayLargeValue = ExpressionUtility.LerpRangeOfMotion(sayLargeValue, blendSpeed, rangeOfMotion, ExpressionUtility.BlendDirection.Decrement);
                }
                else
                {
                    say = "Large";
                    sayIndex = 3;
                    saySmallValue = ExpressionUtility.LerpRangeOfMotion(saySmallValue, blendSpeed, rangeOfMotion, ExpressionUtility.BlendDirection.Decrement);
                    sayMediumValue = ExpressionUtility.LerpRangeOfMotion(sayMediumValue, blendSpeed, rangeOfMotion, ExpressionUtility.BlendDirection.Decrement);
                    sayLargeValue = ExpressionUtility.LerpRangeOfMotion(sayLargeValue, blendSpeed, rangeOfMotion, ExpressionUtility.BlendDirection.Increment);
                }

                // sayAmount mirrors the three weights. The lock check below reads it to keep
                // writing until every weight has eased back to zero.
                this.sayAmount.saySmall = saySmallValue;
                this.sayAmount.sayMedium = sayMediumValue;
                this.sayAmount.sayLarge = sayLargeValue;

                // Weights are only written while lockShapes is set. Once idle and fully at zero,
                // this component stops touching the mesh, so other animation can drive those
                // shapes.
                if (this.skinnedMeshRenderer != null && this.lockShapes)
                {
                    this.skinnedMeshRenderer.SetBlendShapeWeight(saySmallIndex, sayAmount.saySmall);
                    this.skinnedMeshRenderer.SetBlendShapeWeight(sayMediumIndex, sayAmount.sayMedium);
                    this.skinnedMeshRenderer.SetBlendShapeWeight(sayLargeIndex, sayAmount.sayLarge);
                }
            }
            else if (this.dataType == ELipDataType.MultiBlend)
            {
                // MultiBlend drives a single blend shape. Its weight is taken directly from
                // saySmallValue, sayMediumValue or sayLargeValue without easing, and Rest snaps it
                // to 0.
                this.sayShapeConfig.sayShapeIndex = sayShapeIndex;
                if (average < saySmallTrigger)
                {
                    say = "Rest";
                    sayIndex = 0;
                    if (this.skinnedMeshRenderer != null && this.lockShapes)
                    {
                        this.skinnedMeshRenderer.SetBlendShapeWeight(this.sayShapeConfig.sayShapeIndex, 0);
                    }
                }
                else if (average < sayMediumTrigger)
                {
                    say = "Small";
                    sayIndex = 1;
                    sayShapeConfig.saySmall = saySmallValue;
                    if (this.skinnedMeshRenderer != null && this.lockShapes)
                    {
                        this.skinnedMeshRenderer.SetBlendShapeWeight(this.sayShapeConfig.sayShapeIndex, this.sayShapeConfig.saySmall);
                    }
                }
                else if (average < sayLargeTrigger)
                {
                    say = "Medium";
                    sayIndex = 2;
                    sayShapeConfig.sayMedium = sayMediumValue;
                    if (this.skinnedMeshRenderer != null && this.lockShapes)
                    {
                        this.skinnedMeshRenderer.SetBlendShapeWeight(this.sayShapeConfig.sayShapeIndex, this.sayShapeConfig.sayMedium);
                    }
                }
                else
                {
                    say = "Large";
                    sayIndex = 3;
                    sayShapeConfig.sayLarge = sayLargeValue;
                    if (this.skinnedMeshRenderer != null && this.lockShapes)
                    {
                        this.skinnedMeshRenderer.SetBlendShapeWeight(this.sayShapeConfig.sayShapeIndex, this.sayShapeConfig.sayLarge);
                    }
                }
            }

            if (this.audioSrc != null)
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

            if (this.isTalking)
            {
                this.lockShapes = true;
            }
            else
            {
                this.lockShapes = false;
                // While silent, shapes stay locked as long as any weight in sayAmount is above
                // zero. sayAmount is only refreshed in SingleBlend mode.
                if (this.sayAmount.saySmall > 0.0f || this.sayAmount.sayMedium > 0.0f || this.sayAmount.sayLarge > 0.0f)
                {
                    this.lockShapes = true;
                }
            }

            // prevAudioUpdateDelay starts at 0, so the first frame always rebuilds the wait. After
            // that, a new WaitForSeconds is allocated only when the delay changes.
            if (this.prevAudioUpdateDelay != this.audioUpdateDelay)
            {
                this.updateSampleDelay = new WaitForSeconds(this.audioUpdateDelay);
                this.prevAudioUpdateDelay = this.audioUpdateDelay;
            }
        }

        public void LoadAudioClip(string resourceClipName)
        {
            // An empty name clears the clip on both this component and the source. A null name
            // throws on Length.
            if (resourceClipName.Length > 0)
            {
                // The "as" cast yields null for a missing asset or a non-clip asset at that path.
                // In either case the current clip stays unchanged.
                Object resource = Resources.Load(resourceClipName) as AudioClip;
                if (resource != null)
                {
                    AudioClip ac = (AudioClip)resource;
                    if (ac != null)
                    {
                        this.audioClip = ac;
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
            base.StartCoroutine(this.UpdateSample());
        }
        /// <summary>
        /// Pauses the audio clip;
        /// </summary>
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

        /// <summary>
        /// Runs when the component is reset in the editor. It may add an AudioSource to this object
        /// through FindAudioSource.
        /// </summary>
        private void Reset()
        {
            if (this.skinnedMeshRenderer == null)
            {
                this.skinnedMeshRenderer = this.GetComponent<SkinnedMeshRenderer>();
            }
            if (this.audioSrc == null)
            {
                this.audioSrc = this.FindAudioSource();
            }
        }

        /// <summary>
        /// Sets the audio clip.
        /// </summary>
        /// <param name="audioClip">Audio clip.</param>
        public void SetAudioClip(AudioClip audioClip)
        {
            this.audioClip = audioClip;
            if (this.audioSrc != null)
            {
                this.audioSrc.clip = this.audioClip;
            }
        }

        /// <summary>
        /// Sets the amount blendshapes can be influenced per frame. Value is percentage based 0-100.
        /// </summary>
        public void SetBlendSpeed(float blendSpeed)
        {
            // Values outside 0–100 are ignored and the previous speed is kept.
            if (blendSpeed >= 0 && blendSpeed <= 100)
            {
                this.blendSpeed = blendSpeed;
            }

        }

        /// <summary>
        /// Sets the amount of change blendshapes can go through. Value is percentage based 0-100.
        /// </summary>
        public void SetRangeOfMotion(float amount)
        {
            // Values outside 0–100 are ignored and the previous range is kept.
            if (amount >= 0 && amount <= 100)
            {
                rangeOfMotion = amount;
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
            ExpressionStatus expressionStatus = new ExpressionStatus()
            {
                instance = this,
                talkerName = base.gameObject.name,
                isTalking = this.isTalking,
                clipName = (this.audioSrc != null && this.audioSrc.clip != null) ? this.audioSrc.clip.name : null
            };
            // broadcastReceivers must not be null, since its Length is read before any check.
            if (this.broadcastReceivers.Length != 0)
            {
                if (this.broadcastReceivers.Length > this.broadcastReceiversCount)
                {
                    // The count only ever grows here, up to the array length.
                    this.broadcastReceiversCount = this.broadcastReceivers.Length;
                }
                // BroadcastMessage also reaches every child of each receiver, while SendMessage
                // reaches only the receiver object itself. DontRequireReceiver skips objects that
                // lack the handler without an error.
                if (this.propagateToChildren)
                {
                    for (int i = 0; i < this.broadcastReceivers.Length; i++)
                    {
                        this.broadcastReceivers[i].BroadcastMessage("Salsa_OnTalkStatusChanged", expressionStatus, SendMessageOptions.DontRequireReceiver);
                    }
                }
                else
                {
                    for (int i = 0; i < this.broadcastReceivers.Length; i++)
                    {
                        this.broadcastReceivers[i].SendMessage("Salsa_OnTalkStatusChanged", expressionStatus, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
        /// <summary>
        /// Coroutine that, every audioUpdateDelay seconds, reads 64 spectrum bins of channel 0 and
        /// stores their mean in average. For example, a sum of 0.32 gives 0.32 / 64 = 0.005. With
        /// the default triggers that lies between 0.003 and 0.0055, so LateUpdate picks "Medium".
        /// </summary>
        private IEnumerator UpdateSample()
        {
            while (true)
            {
                float sum = 0f;
                if (this.audioSrc != null)
                {
                    if (this.audioSrc.isPlaying)
                    {
                        // Unity requires the spectrum array length to be a power of two from 64 to
                        // 8192. sampleSize 64 meets this, so keep it a power of two if it is
                        // changed.
                        this.audioSrc.GetSpectrumData(this.sample, 0, FFTWindow.BlackmanHarris);
                    }
                    else
                    {
                        System.Array.Clear(this.sample, 0, this.sample.Length);
                    }
                }
                for (int i = 0; i < this.sample.Length; i++)
                {
                    sum = sum + this.sample[i];
                }
                if (this.audioSrc != null)
                {
                    // Once audio has played, writeAverage stays true after it stops until average
                    // reaches zero. Because the sample is cleared while stopped, the next tick
                    // writes an average of 0, and only the tick after that stops writing. This
                    // lets the mouth settle to Rest instead of freezing on the last loud value.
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
                    // Dividing by sampleSize matches sample.Length only because Awake allocates
                    // sample from sampleSize.
                    this.average = sum / (float)this.sampleSize;
                }
                // The delay object is read again on every loop, so a replacement made in
                // LateUpdate takes effect from the next wait.
                yield return this.updateSampleDelay;
            }
        }
    }
}
