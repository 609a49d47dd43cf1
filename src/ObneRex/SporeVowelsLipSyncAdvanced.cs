/*
 * Drives a character's mouth from audio: each LateUpdate asks a runtime recognizer which vowel the
 * AudioSource is sounding, eases per-vowel weights toward that vowel and writes them to one target
 * kind, namely blend shapes, a multi-blend-shape set, Live2D parameters, reflected
 * ExpressionControlMouth fields or a sequence-frame mouth helper. InitializeRecognizer, called
 * from Start, must run first: it picks the vowel list by language, maps vowels to array slots,
 * resolves blend shape indices and builds the recognizer. Talking state follows AudioSource
 * playback, and each change can be sent as a message to receiver objects. The other public methods
 * manage the clip and playback.
 */
namespace ObneRex
{
    using System.Collections.Generic;
    using UnityEngine;
    public class SporeVowelsLipSyncAdvanced : MonoBehaviour
    {
        //universal
        public ELipSyncMethod lipSyncMethod = ELipSyncMethod.Runtime;
        public AudioSource audioSource;
        public AudioClip    audioClip;
        public bool         isTalking;
        public bool         prevIsTalking;

        public ELipDataType dataType;
        //for vowels
        public const int MAX_BLEND_VALUE_COUNT = 6;
        //vowels dictionaries, you need basic vowels setting for each character.
        public static string[] vowelsJP = new string[] { "a", "i", "u", "e", "o" };
        /// <summary>
        /// The six Chinese vowels fill every slot of the six-element per-vowel arrays. The five
        /// Japanese vowels never target slot 5, so in the one-hot paths its weight stays at zero.
        /// </summary>
        public static string[] vowelsCN = new string[] { "a", "e", "i", "o", "u", "v" };
        /// <summary>
        /// Filled by InitializeRecognizer. It maps each vowel string to the slot index shared by
        /// every per-vowel array. LateUpdate indexes it directly, so a non-null recognizer result
        /// must be one of the current vowels.
        /// </summary>
        private Dictionary<string, int> vowelToIndexDict = new Dictionary<string, int>();
        //runtime recognizer
        public bool broadcast = false;
        /// <summary>
        /// Set in Awake, so with several components the last one awakened wins.
        /// </summary>
        public static SporeVowelsLipSyncAdvanced instance = null;
        /// <summary>
        /// Objects that receive _OnTalkStatusChanged when broadcast is on. TalkStatusChanged reads
        /// its Length, so it must be assigned before a talk change is broadcast.
        /// </summary>
        public GameObject[] broadcastReceivers;
        public int broadcastReceiversCount = 1;
        /// <summary>
        /// When true, receivers get BroadcastMessage, which also reaches their child objects.
        /// Otherwise SendMessage reaches only each receiver object itself.
        /// </summary>
        public bool propagateToChildren = false;
        public bool expandBroadcast = false;
        public ERecognizerLanguage recognizerLanguage;
        /// <summary>
        /// Null until InitializeRecognizer has run.
        /// </summary>
        public string[] CurrentVowels => currentVowels;
        public ETargetType targetType = ETargetType.SequenceFrame;

        public ExpressionControlMouth targetExpressionControlMouthObject;       // 目标用于设置的对象        
        public string[] expressionFieldNames = new string[MAX_BLEND_VALUE_COUNT];  // 目标用于设置的字段
        public float expressionFieldMinValue = 0;                               // blend赋值区间的最小值
        public float expressionFieldMaxValue = 100;                             // blend赋值区间的最大值

        public SkinnedMeshRenderer targetBlendShapeObject;                  // 目标用于设置blendShape的对象        
        //singleBlend
        public string[] propertyNames = new string[MAX_BLEND_VALUE_COUNT];     // 目标用于设置的BlendShape名称
        /// <summary>
        /// Eased weights from 0 to 1 are lerped into this range before they are written. For
        /// example, 0.5 with 0 and 100 gives 50. The BlendShape, MultiBlendShape and
        /// ExpressionControlMouth paths all use this range.
        /// </summary>
        public float propertyMinValue = 0;                                  // blend赋值区间的最小值
        public float propertyMaxValue = 100;                                // blend赋值区间的最大值
        //multiBlend
        public List<string> propertySetNames = new List<string>();                                     //可使用的混合Mesh名
        /// <summary>
        /// Indexed by vowel slot. Each entry's Data must hold at least propertySetNames.Count
        /// items, read in the same order as propertySetNames.
        /// </summary>
        public propertyMultiValue[] propertyMultiValues = new propertyMultiValue[MAX_BLEND_VALUE_COUNT];//情感属性
        /// <summary>
        /// Blend shape indices for propertySetNames, resolved by InitializeRecognizer. Unity's
        /// GetBlendShapeIndex gives -1 for a name the mesh lacks.
        /// </summary>
        private int[] propertyGroupIndexs;                                  // 混合mesh

        public LipSyncLive2DHelper targetLive2DHelper;                      // 目标用于设置Live2D属性的对象
        /// <summary>
        /// X and Y contribution per vowel slot. The Live2D output adds up every slot's lerped
        /// share, so two vowels each at half weight add half of each maximum.
        /// </summary>
        public Vector2[] paramMaxValues = new Vector2[MAX_BLEND_VALUE_COUNT];     // 目标属性的取值区间
        public string paramXName;
        public string paramYName;

        public SporeSequenceFrameControlHelper targetEmotionControlHelper;  // 目标用于属性的对象
        public int moodGroupId = 0;
        [SerializeField]
        public List<VowelsMouthMoodData> paramGroupIndexValues = new List<VowelsMouthMoodData>();    // 口型对照序列帧的字典
        /// <summary>
        /// Image index passed with every mouth overwrite on the SequenceFrame path.
        /// </summary>
        public int paramIndexImage;
        /// <summary>
        /// Frame index per vowel slot, chosen when that vowel is recognized while talking.
        /// </summary>
        public int[] paramIndexValues = new int[MAX_BLEND_VALUE_COUNT];               // 五个元音对应的序列帧坐标
        /// <summary>
        /// Frame used while talking when no vowel is recognized.
        /// </summary>
        public int paramIndexValueShut = 1;                                 // 口型动画闭合状态对应的目标序列帧坐标

        // 处理参数
        public int windowSize = 1024;               // 窗口长度
        /// <summary>
        /// Passed with windowSize to the recognizer only when it is created, so a later change to
        /// either needs InitializeRecognizer again. OnValidate keeps this value at 0 or above.
        /// </summary>
        public float amplitudeThreshold = 0.01f;    // 最小振幅阈值

        // 调整参数
        public float moveTowardsSpeed = 8f;         // 过滤速度

        //runtime data objects
        private LipSyncRuntimeRecognizer runtimeRecognizer;

        // 运行数据
        private int[] propertyIndexs = new int[MAX_BLEND_VALUE_COUNT];        // BlendShape目标位置数组
        /// <summary>
        /// One-hot target: 1 for the recognized vowel and 0 for the other slots, rebuilt every
        /// frame.
        /// </summary>
        private float[] targetBlendValues = new float[MAX_BLEND_VALUE_COUNT]; // BlendShape目标数值
        /// <summary>
        /// Moves toward targetBlendValues by at most moveTowardsSpeed * deltaTime per frame. For
        /// example, speed 8 at 60 fps moves about 0.133 per frame, so a full change from 0 to 1
        /// takes about 8 frames.
        /// </summary>
        private float[] currentBlendValues = new float[MAX_BLEND_VALUE_COUNT];// 当前进度插值数值

        /// <summary>
        /// For MultiBlendShape targets, InitializeRecognizer replaces these with arrays sized to
        /// propertySetNames.Count, one slot per blend shape rather than one per vowel.
        /// </summary>
        private float[] targetPropertySubBlendValues = new float[MAX_BLEND_VALUE_COUNT];// BlendShape目标数值
        private float[] currentPropertySubBlendValue = new float[MAX_BLEND_VALUE_COUNT];// 当前进度插值数值        

        private string[] currentVowels;
        private float blendValuesSum = 0;
        private string recognizeResult;
        private float currentPropertyXValue;
        private float currentPropertyYValue;
        /// <summary>
        /// The SequenceFrame branch updates this and currentValueIndex only while isTalking, so
        /// both keep their last values during silence.
        /// </summary>
        private int currentImageIndex;
        private int currentValueIndex;

        public Animation targetAnimation;
        private int lastTimeSamples;

        /// <summary>
        /// Start calls this method, and calling it again rebuilds the vowel mapping, the blend
        /// shape indices and the recognizer. For BlendShape targets, propertyNames must hold one
        /// name per vowel.
        /// </summary>
        public void InitializeRecognizer()
        {
            switch (recognizerLanguage)
            {
                case ERecognizerLanguage.Japanese:
                    currentVowels = vowelsJP;
                    break;
                case ERecognizerLanguage.Chinese:
                    currentVowels = vowelsCN;
                    break;
            }
            for (int i = 0; i < currentVowels.Length; i++)
            {
                vowelToIndexDict[currentVowels[i]] = i;
                // A name missing from the mesh gives -1, and LateUpdate then skips that vowel slot
                // entirely.
                if (targetType == ETargetType.BlendShape)
                    propertyIndexs[i] = targetBlendShapeObject.sharedMesh.GetBlendShapeIndex(propertyNames[i]);
                if (targetType == ETargetType.MultiBlendShape)
                {

                    // Sized from propertySetNames, not from the vowel count, so the sub-blend
                    // arrays can be longer or shorter than six.
                    int subBlendValueLen = propertySetNames.Count;
                    targetPropertySubBlendValues = new float[subBlendValueLen];
                    currentPropertySubBlendValue = new float[subBlendValueLen];
                    propertyGroupIndexs = new int[subBlendValueLen];
                    for (int subIndex = 0; subIndex < subBlendValueLen; subIndex++)
                    {
                        string propertyName = propertySetNames[subIndex];
                        int subpropertyIndex = targetBlendShapeObject.sharedMesh.GetBlendShapeIndex(propertyName);
                        propertyGroupIndexs[subIndex] = subpropertyIndex;
                    }
                }
            }
            // 创建本地识别器
            runtimeRecognizer = new LipSyncRuntimeRecognizer(recognizerLanguage, windowSize, amplitudeThreshold);
        }

        /// <summary>
        /// Fills whichever of audioSource.clip and audioClip is missing from the other, so either
        /// one can be set in the inspector. It also registers this component as instance and starts
        /// playback when playOnAwake is set.
        /// </summary>
        private void Awake()
        {
            instance = this;
            // Matching the previous state to the serialized value means the first LateUpdate sees
            // no change and broadcasts nothing.
            prevIsTalking = isTalking;
            if (audioSource != null)
            {                                
                if (audioSource.clip == null && audioClip != null)
                {
                    // 自动赋应AudioSource
                    audioSource.clip = audioClip;
                }
                if (audioSource.clip != null && audioClip == null)
                {
                    audioClip = audioSource.clip;
                }
                if (audioSource.playOnAwake)
                {
                    audioSource.Play();
                }
                
            }
        }

        private void Start()
        {
            InitializeRecognizer();
        }

        /// <summary>
        /// Hands the helper's mouth to lip sync while this component is enabled.
        /// </summary>
        private void OnEnable()
        {
            if (targetEmotionControlHelper)
            {
                targetEmotionControlHelper.isLipSyncOverWriteMouth = true;
            }
        }

        /// <summary>
        /// Gives mouth control back to the helper.
        /// </summary>
        private void OnDisable()
        {
            if (targetEmotionControlHelper)
            {
                targetEmotionControlHelper.isLipSyncOverWriteMouth = false;
            }
        }

        private void Update()
        {

        }

        /// <summary>
        /// Change detection compares against last frame's isTalking before refreshing it from
        /// playback. So if playback starts on frame N, receivers hear about it on frame N+1.
        /// </summary>
        private void LateUpdate()
        {
            if (prevIsTalking != isTalking)
            {
                //status changed
                prevIsTalking = isTalking;
                if (broadcast)
                {
                    //tell receivers
                    TalkStatusChanged();
                }                
            }
            if (audioSource != null)
            {
                if (audioSource.isPlaying)
                {
                    isTalking = true;
                }
                else
                {
                    isTalking = false;
                }
            }
            if (targetEmotionControlHelper)
            {
                // Set again every frame, so it follows playback rather than the enable state.
                targetEmotionControlHelper.isLipSyncOverWriteMouth = isTalking;
            }

            if (lipSyncMethod == ELipSyncMethod.Runtime)
            {
                // Stays null until Start has run InitializeRecognizer, so no output is written
                // before then.
                if (runtimeRecognizer != null)
                {
                    // A null result is handled below as no vowel: in the blend paths every target
                    // drops to zero, and on the SequenceFrame path the shut frame is used.
                    recognizeResult = runtimeRecognizer.RecognizeByAudioSource(audioSource);
                    if (targetType == ETargetType.BlendShape || targetType == ETargetType.Live2D || targetType == ETargetType.ExpressionControlMouth)
                    {
                        // 将参数目标值全部置0
                        for (int i = 0; i < this.targetBlendValues.Length; i++)
                        {
                            targetBlendValues[i] = 0;
                        }
                        // X and Y are sums rebuilt from all slots every frame, so they must start
                        // at zero.
                        currentPropertyXValue = 0;
                        currentPropertyYValue = 0;

                        if (recognizeResult != null)
                        {
                            // 赋值当前获取的参数值
                            targetBlendValues[vowelToIndexDict[recognizeResult]] = 1;
                        }
                        blendValuesSum = 0;

                        // 对所有自定义参数进行运算
                        for (int i = 0; i < currentBlendValues.Length; i++)
                        {
                            blendValuesSum += currentBlendValues[i];
                        }
                        for (int i = 0; i < currentBlendValues.Length; i++)
                        {
                            // Live2D and ExpressionControlMouth targets keep the default 0 in
                            // propertyIndexs, so every slot passes here. Only BlendShape targets
                            // can hold -1.
                            if (this.propertyIndexs[i] != -1)
                            {
                                // 平滑化过滤当前值接近目标值
                                this.currentBlendValues[i] = Mathf.MoveTowards(this.currentBlendValues[i], targetBlendValues[i], this.moveTowardsSpeed * Time.deltaTime);

                                if (targetType == ETargetType.BlendShape)
                                    this.targetBlendShapeObject.SetBlendShapeWeight(this.propertyIndexs[i], Mathf.Lerp(propertyMinValue, propertyMaxValue, this.currentBlendValues[i]));
                                else if (targetType == ETargetType.Live2D)
                                {
                                    // Adds this slot's lerped share of its maximum into the
                                    // running X and Y sums.
                                    currentPropertyXValue += Mathf.Lerp(0, paramMaxValues[i].x, currentBlendValues[i]);
                                    currentPropertyYValue += Mathf.Lerp(0, paramMaxValues[i].y, currentBlendValues[i]);
                                }
                                else if (targetType == ETargetType.ExpressionControlMouth && propertyNames[i] != "")
                                {
                                    // Finds the public field named propertyNames[i] by reflection
                                    // every frame and stores the lerped value truncated to int.
                                    // For example, 0.5 in the range 0 to 100 gives 50. The name
                                    // must match a field on ExpressionControlMouth.
                                    typeof(ExpressionControlMouth).GetField(propertyNames[i]).SetValue(targetExpressionControlMouthObject, (int)Mathf.Lerp(propertyMinValue, propertyMaxValue, currentBlendValues[i]));
                                }
                            }
                        }
                    }
                    else if (targetType == ETargetType.SequenceFrame)
                    {
                        // Frame choice changes only while audio plays, so silence leaves the last
                        // frame chosen.
                        if (isTalking)
                        {
                            currentImageIndex = paramIndexImage;
                            if (recognizeResult != null)
                            {
                                int index = vowelToIndexDict[recognizeResult];
                                currentValueIndex = paramIndexValues[index];
                            }
                            else
                            {
                                currentValueIndex = paramIndexValueShut;
                            }
                        }
                    }
                    else if (targetType == ETargetType.MultiBlendShape)
                    {
                        // 将参数目标值全部置0
                        for (int i = 0; i < this.targetPropertySubBlendValues.Length; i++)
                        {
                            targetPropertySubBlendValues[i] = 0;
                        }
                        if (recognizeResult != null)
                        {
                            // 赋值当前获取的参数值
                            int index = vowelToIndexDict[recognizeResult];
                            for (int i = 0; i < propertySetNames.Count; i++)
                            {
                                // Percent weights become 0 to 1 targets: 100 gives 1 and 40 gives
                                // 0.4. With no vowel recognized, every sub target stays 0.
                                targetPropertySubBlendValues[i] = propertyMultiValues[index].Data[i].propertyValue * 0.01f;
                            }
                        }                       

                        // 对所有自定义参数进行运算
                        for (int i = 0; i < currentPropertySubBlendValue.Length; i++)
                        {
                            // 平滑化过滤当前值接近目标值
                            this.currentPropertySubBlendValue[i] = Mathf.MoveTowards(this.currentPropertySubBlendValue[i], targetPropertySubBlendValues[i], this.moveTowardsSpeed * Time.deltaTime);
                            // Every shape in the set is written each frame, so with no vowel all
                            // of them ease down to propertyMinValue.
                            this.targetBlendShapeObject.SetBlendShapeWeight(propertyGroupIndexs[i], Mathf.Lerp(propertyMinValue, propertyMaxValue, this.currentPropertySubBlendValue[i]));
                        }
                    }

                    // 通过Helper赋值到模型
                    if (targetType == ETargetType.Live2D)
                    {
                        // Live2D parameters are written once, after the summed X and Y are
                        // complete.
                        targetLive2DHelper.SetParamFloat(paramXName, currentPropertyXValue);
                        targetLive2DHelper.SetParamFloat(paramYName, currentPropertyYValue);
                    }
                    else if (targetType == ETargetType.SequenceFrame)
                    {
                        if (isTalking)
                        {
                            // OverWriteMouth is called only when the frame differs from the
                            // helper's current mouth index, so a held vowel does not rewrite the
                            // same frame.
                            if ((int)targetEmotionControlHelper.Index_Mouth != currentValueIndex)
                            {
                                targetEmotionControlHelper.OverWriteMouth(currentValueIndex, currentImageIndex);
                            }
                        }                        
                    }
                }
            }
        }


        /// <summary>
        /// Inspector clamps: windowSize is limited to 32 to 8192 and then set to the closest power
        /// of two (1000 becomes 1024, and 20 becomes 32). amplitudeThreshold is kept at 0 or above,
        /// and moveTowardsSpeed is limited to 5 to 25.
        /// </summary>
        private void OnValidate()
        {
            this.windowSize = Mathf.ClosestPowerOfTwo(Mathf.Clamp(this.windowSize, 32, 8192));
            this.amplitudeThreshold = Mathf.Max(0f, this.amplitudeThreshold);
            this.moveTowardsSpeed = Mathf.Clamp(this.moveTowardsSpeed, 5, 25);
        }        

        /// <summary>
        /// Falls back to an AudioSource on the same object and adds one if none exists. The result
        /// is returned but not stored in audioSource.
        /// </summary>
        public AudioSource FindAudioSource()
        {
            AudioSource source = this.audioSource;
            if (null == source)
            {
                source = base.GetComponent<AudioSource>();
                if (null == source)
                {
                    source = base.gameObject.AddComponent<AudioSource>();
                }
            }
            return source;
        }

        /// <summary>
        /// Loads an AudioClip from a Resources path. A path that loads no AudioClip leaves both the
        /// clip and the source unchanged, while an empty name clears both.
        /// </summary>
        public void LoadAudioClip(string resourceClipName)
        {
            if (resourceClipName.Length > 0)
            {
                Object target = Resources.Load(resourceClipName) as AudioClip;
                if (target != null)
                {
                    AudioClip clip = target as AudioClip;
                    if (null != clip)
                    {
                        this.audioClip = clip;
                    }
                    if (null != this.audioSource)
                    {
                        this.audioSource.clip = this.audioClip;
                    }
                }
            }
            else
            {
                this.audioClip = null;
                if (null != this.audioSource)
                {
                    this.audioSource.clip = null;
                }
            }
        }

        /// <summary>
        /// Like Play and Stop, this does nothing when audioSource is unset. isTalking follows the
        /// new playback state on the next LateUpdate.
        /// </summary>
        public void Pause()
        {
            if (null != this.audioSource)
            {
                this.audioSource.Pause();
            }
        }

        public void Play()
        {
            if (null != this.audioSource)
            {
                this.audioSource.Play();
            }
        }

        /// <summary>
        /// Unlike LoadAudioClip, a null argument is stored as it is, which clears the clip on both
        /// this component and the source.
        /// </summary>
        public void SetAudioClip(AudioClip audioClip)
        {
            this.audioClip = audioClip;
            if (null != this.audioSource)
            {
                this.audioSource.clip = audioClip;
            }
        }

        public void Stop()
        {
            if (null != this.audioSource)
            {
                this.audioSource.Stop();
            }
        }

        /// <summary>
        /// clipName is null when there is no source or no clip at the moment talking changes.
        /// </summary>
        private void TalkStatusChanged()
        {
            ExpressionStatus status = new ExpressionStatus();
            status.instance = this;
            status.talkerName = this.gameObject.name;
            status.isTalking = isTalking;
            status.clipName = (this.audioSource != null && this.audioSource.clip != null) ? this.audioSource.clip.name : null;

            if (broadcastReceivers.Length == 0)
            {
                return;
            }

            if (propagateToChildren)
            {
                for (int i = 0; i < broadcastReceivers.Length; i++)
                {
                    // DontRequireReceiver lets objects without an _OnTalkStatusChanged method
                    // ignore the message without a Unity error. Every receiver gets the same
                    // status object.
                    broadcastReceivers[i].BroadcastMessage("_OnTalkStatusChanged", status, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                for (int i = 0; i < broadcastReceivers.Length; i++)
                {
                    broadcastReceivers[i].SendMessage("_OnTalkStatusChanged", status, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
