using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ObneRex {
    #region RandomEyes3D class
    /// <summary>
    /// Drives eye blend shape weights every frame: random blinks, random glances or tracking of
    /// lookTarget, and custom expression shapes, and reports custom shape on/off changes to
    /// receiver objects. Look shapes and the blink shape may sit on different renderers, chosen by
    /// lookSkinIndex and blinkSkinIndex.
    /// </summary>
    [AddComponentMenu("Crazy Minnow Studio/SALSA/RandomEyes3D")]
    public class RandomEyes3D : MonoBehaviour {
        /// <summary>
        /// Array of found blend shapes
        /// </summary>
        public string[] blendShapes = new string[0];
        /// <summary>
        /// Secondary blend shape list.  Required when using multiple skin meshe renderers.
        /// </summary>
        [SerializeField]
        public List<string[]> blendShapesList = new List<string[]>();
        /// <summary>
        /// How fast blending occurs on eye movement
        /// </summary>
        [Range (0f, 100f)]
        public float blendSpeed = 15f;

        /// <summary>
        /// How long the eyes close when blinking
        /// </summary>
        public float blinkDuration = 0.05f;

        /// <summary>
        /// How fast the blink shape reaches max value
        /// </summary>
        [Range (0f, 100f)]
        public float blinkSpeed = 50f;

        /// <summary>
        /// Max blend shape value for closing eye blend shape
        /// </summary>
        public float closeMax = 100f;

        /// <summary>
        /// Array of found custom blend shapes
        /// </summary>
        public string[] dynamicCustomShapes = new string[0];

        /// <summary>
        /// Excludes eye shapes when AutoLink populates the list of custom blend shapes
        /// </summary>
        public bool excludeEyeShapes = true;

        /// <summary>
        /// Group list used for purposes such as targeting eye movement
        /// </summary>
        public List<Group> groups = new List<Group>();

        /// <summary>
        /// Container object for storing all blending of eye shapes
        /// </summary>
        public RandomEyesBlendAmounts lookAmount = new RandomEyesBlendAmounts();

        /// <summary>
        /// Container object for storing look position for random eye movement
        /// </summary>
        public Vector3 lookRandPosition = new Vector3(0, 0, 0);

        /// <summary>
        /// Max interval for blink timer
        /// </summary>
        public float maxBlinkInterval = 5f;

        /// <summary>
        /// Max interval for random custom shapes timer
        /// </summary>
        public float maxCustomShapeInterval = 3f;

        /// <summary>
        /// Max interval for random eyes timer
        /// </summary>
        public float maxRandomInterval = 3f;

        /// <summary>
        /// Max open value for closing eye blend shape
        /// </summary>
        public float openMax = 5f;

        /// <summary>
        /// Enables random blinking.  Random blink is otherwise disabled.
        /// </summary>
        public bool randomBlink = true;

        /// <summary>
        /// Random custom shape max blend speed.  Custom shapes are not included with Spore right now, but this might be used someday.
        /// </summary>
        public float randomCSBlendSpeedMax = 2f;

        /// <summary>
        /// Random custom shape min blend speed.  Custom shapes are not included with Spore right now, but this might be used someday.
        /// </summary>
        public float randomCSBlendSpeedMin = 0.75f;

        /// <summary>
        /// Random custom shape max duration.  Custom shapes are not included with Spore right now, but this might be used someday.
        /// </summary>
        public float randomCSDurationMax = 2.5f;

        /// <summary>
        /// Random custom shape min duration.  Custom shapes are not included with Spore right now, but this might be used someday.
        /// </summary>
        public float randomCSDurationMin = 0.25f;

        /// <summary>
        /// Random custom shape max range of motion.  Custom shapes are not included with Spore right now, but this might be used someday.
        /// </summary>
        public float randomCSRangeOfMotionMax = 40f;

        /// <summary>
        /// Random custom shape min range of motion.  Custom shapes are not included with Spore right now, but this might be used someday.
        /// </summary>
        public float randomCSRangeOfMotionMin = 10f;

        /// <summary>
        /// Random custom blend shapes are not included with Spore, but this could be used someday.
        /// </summary>
        public bool randomCustomShapes = true;
        public bool randomEyes = true;
        /// <summary>
        /// Fraction of full travel used for random glances. It is recomputed from rangeOfMotion /
        /// 100 on each pick, so this starting value only applies while rangeOfMotion is 0.
        /// </summary>
        float randomLookRange = 0.3f;
        string randomShape = "";

        /// <summary>
        /// Range of motion for all look blend shapes lookLeft, lookRight, lookUp, lookDown
        /// </summary>
        [Range (0f, 100f)]
        public float rangeOfMotion = 50f;
        public bool showBroadcast = true;
        public bool showBroadcastCS = true;
        public bool showCustom = true;
        public bool showEyeProps = true;
        public bool showEyeShapes = true;
        public bool showTracking = true;
        public int skinnedMeshRenderersNum = 2;

        /// <summary>
        /// Container object for a list of skin mesh renderers
        /// </summary>
        public SkinnedMeshRenderer[] skinnedMeshRenderers = new SkinnedMeshRenderer[2];

        /// <summary>
        /// Percentage (based on 1.0 = 100) that a tracked target will be lost.  Essentially causes random tracking.
        /// </summary>
        [Range (0f, 1f)]
        public float targetAffinityPercentage = 0.5f;
        /// <summary>
        /// Seconds between target affinity rolls, picked uniformly between x and y.
        /// </summary>
        Vector2 targetAffinityTimerRange = new Vector2(1f, 5f);

        /// <summary>
        /// If true and tracking, the eyes will follow the target look target object when behind this game object as it passes.
        /// </summary>
        public bool trackBehind = true;

        #region public RandomEyes3D fields
        /// <summary>
        /// Index of the custom blend shape skin mesh renderer
        /// </summary>
        public int CustomSkinIndex = 0;

        /// <summary>
        /// Index of the eye blend shape skin mesh renderer
        /// </summary>
        public int blinkSkinIndex = 0;

        /// <summary>
        /// Index of the eye blend shape blendshapes[]
        /// </summary>
        public int blinkIndex = 0;
        float blinkTimer;
        public bool broadcastCS = false;
        public GameObject[] broadcastCSReceivers;
        public int broadcastCSReceiversCount;
        public bool broadcastNeeded = false;
        public bool csNotRandomToggle;
        /// <summary>
        /// Current blink weight, kept between openMax and closeMax by DoBlink.
        /// </summary>
        float currentCloseAmount = 0;
        float currentDownVal = 0;
        float currentLeftVal = 0;
        float currentRightVal = 0;
        float currentUpVal = 0;

        /// <summary>
        /// Target custom blend shape.
        /// </summary>
        RandomEyesCustomShapeStatus customShape;

        /// <summary>
        /// Number of found custom blend shapes
        /// </summary>
        public int customShapeCount = 0;

        /// <summary>
        /// List of custom blend shapes
        /// </summary>
        public RandomEyesCustomShape[] customShapes;
        float customShapeTimer;
        public bool expandBroadcastCS = false;
        public bool expandCustomShapes = false;
        public bool expandShapeGroups = false;

        /// <summary>
        /// Container object for eye position
        /// </summary>
        public GameObject eyePosition;
        public GameObject eyePosVerify;
        public bool getSkndMshRndr;
        bool hasAffinity;
        bool inBlinkSequence;
        /// <summary>
        /// Static and overwritten in Start, so with several components it refers to the one that
        /// started last.
        /// </summary>
        public static RandomEyes3D instance;
        public bool invertTracking = false;
        bool isBlinking;
        Vector3 lookDirection;

        /// <summary>
        /// Index of the eye blend shape blendshapes[]
        /// </summary>
        public int lookDownIndex = 0;

        /// <summary>
        /// Index of the eye blend shape blendshapes[]
        /// </summary>
        public int lookLeftIndex = 0;

        /// <summary>
        /// Index of the eye blend shape blendshapes[]
        /// </summary>
        public int lookRightIndex = 0;

        /// <summary>
        /// Index of the eye blend shape skin mesh renderer
        /// </summary>
        public int lookSkinIndex = 0;

        /// <summary>
        /// Index of the eye blend shape blendshapes[]
        /// </summary>
        public int lookUpIndex = 0;

        /// <summary>
        /// Game object transform.
        /// </summary>
        public GameObject lookTarget;
        public GameObject lookTargetTracking;
        public int noneShapeIndex;
        public int prevBroadcastCSReceiversCount;
        int prevCustomShapeCount;
        bool[] prevIsOn;
        bool prevRandomCustomShapes;
        public SkinnedMeshRenderer prevSkinnedMeshRenderer;
        public SkinnedMeshRenderer[] prevSkinnedMeshRenderers;
        public bool propagateToChildrenCS;
        int randomShapeIndex;
        float randomTimer;

        /// <summary>
        /// Container object for SALSA3D controlled blend shape
        /// </summary>
        public SporeBlendShapeLipSync3D sporeBlendShapeLipSync3D;
        public int selectedCustomShape;
        public int shapeGroupCount;
        public SkinnedMeshRenderer skinnedMeshRenderer;
        /// <summary>
        /// Enables target affinity
        /// </summary>
        public bool targetAffinity = false;
        float targetAffinityTimer = 0f;
        public bool useCustomShapesOnly;
        #endregion

        #region public RandomEyes3D methods
        /// <summary>
        /// Automatically set the list of custom blend shapes based on found blend shapes.
        /// </summary>
        /// <param name="excludeEyeShapes">Excludes look and blink blend shapes for found custom blend shapes.</param>
        /// <param name="excludeSalsaShapes">Excludes SALSA shapes if applicable for found custom blend shapes.</param>
        public void AutoLinkCustomShapes(bool excludeEyeShapes, SporeBlendShapeLipSync3D excludeSalsaShapes) {
            // The parameters are stored into fields first because the rest of the method reads the
            // fields, not the arguments.
            SetCustomShapeExcludeEyes(excludeEyeShapes);
            SetCustomShapeExcludeMouth(excludeSalsaShapes);

            List<int> blendShapeCleanup = new List<int>();

            // A filtered list is built when eye shapes are excluded or a lip-sync component is
            // given. Otherwise the unfiltered list below is used.
            if (this.excludeEyeShapes || sporeBlendShapeLipSync3D != null) {
                if (skinnedMeshRenderers[CustomSkinIndex] != null) {
                    // Candidates are the blend shape indices 0..blendShapeCount-1 of the custom
                    // shape renderer.
                    for (int i = 0; i < skinnedMeshRenderers[CustomSkinIndex].sharedMesh.blendShapeCount; i++)
                        blendShapeCleanup.Add(i);
                }

                // Eye shapes are removed only when lookUpIndex differs from the other four
                // indices. If eye linking found nothing, all indices are still 0 and nothing is
                // removed.
                if (this.excludeEyeShapes && skinnedMeshRenderers[CustomSkinIndex] != null && lookUpIndex != lookDownIndex && lookUpIndex != lookLeftIndex && lookUpIndex != lookRightIndex && lookUpIndex != blinkIndex) {
                    for (int i = blendShapeCleanup.Count - 1; i >= 0; i--) {
                        if (CustomSkinIndex == lookSkinIndex) {
                            if (i == lookUpIndex)
                                blendShapeCleanup.Remove(i);
                            if (i == lookDownIndex)
                                blendShapeCleanup.Remove(i);
                            if (i == lookLeftIndex)
                                blendShapeCleanup.Remove(i);
                            if (i == lookRightIndex)
                                blendShapeCleanup.Remove(i);
                        } 
                        if (CustomSkinIndex == blinkSkinIndex) {
                            if (i == blinkIndex)
                                blendShapeCleanup.Remove(i);
                        }
                        
                    }
                }

                // Mouth shapes are removed only when the lip-sync component uses the same renderer
                // as the skinnedMeshRenderer field, and its small index differs from its medium
                // and large indices.
                if (sporeBlendShapeLipSync3D != null && sporeBlendShapeLipSync3D.skinnedMeshRenderer != null && skinnedMeshRenderer == sporeBlendShapeLipSync3D.skinnedMeshRenderer && sporeBlendShapeLipSync3D.saySmallIndex != sporeBlendShapeLipSync3D.sayMediumIndex && sporeBlendShapeLipSync3D.saySmallIndex != sporeBlendShapeLipSync3D.sayLargeIndex) {
                    for (int i = blendShapeCleanup.Count - 1; i >= 0; i--) {
                        if (blendShapeCleanup[i] == sporeBlendShapeLipSync3D.saySmallIndex)
                            blendShapeCleanup.RemoveAt(i);
                        else if (blendShapeCleanup[i] == sporeBlendShapeLipSync3D.sayMediumIndex)
                            blendShapeCleanup.RemoveAt(i);
                        else if (blendShapeCleanup[i] == sporeBlendShapeLipSync3D.sayLargeIndex)
                            blendShapeCleanup.RemoveAt(i);
                    }

                }

                
                customShapeCount = blendShapeCleanup.Count;
                customShapes = new RandomEyesCustomShape[customShapeCount];
                for (int i = 0; i < blendShapeCleanup.Count; i++) {
                    for (int j = 0; j < blendShapeCleanup.Count; j++) {
                        customShapes[j] = new RandomEyesCustomShape();
                        // shapeIndex is the blend shape index on the mesh, not the position in
                        // customShapes. All SetBlendShapeWeight calls use it.
                        customShapes[j].shapeIndex = blendShapeCleanup[j];
                        if (skinnedMeshRenderers[CustomSkinIndex] != null) {
                            customShapes[j].shapeName = skinnedMeshRenderers[CustomSkinIndex].sharedMesh.GetBlendShapeName(blendShapeCleanup[j]);
                        }
                    }
                }
                selectedCustomShape = customShapes.Length;
            }

            // Unfiltered path: every blend shape on the custom shape renderer becomes a custom
            // shape, with shapeIndex equal to its position.
            if (skinnedMeshRenderers[CustomSkinIndex] != null && !this.excludeEyeShapes && sporeBlendShapeLipSync3D == null) {
                customShapeCount = skinnedMeshRenderers[CustomSkinIndex].sharedMesh.blendShapeCount;
                customShapes = new RandomEyesCustomShape[customShapeCount];
                for (int i = 0; i < skinnedMeshRenderers[CustomSkinIndex].sharedMesh.blendShapeCount; i++) {
                    customShapes[i] = new RandomEyesCustomShape();
                    customShapes[i].shapeIndex = i;
                    customShapes[i].shapeName = skinnedMeshRenderers[CustomSkinIndex].sharedMesh.GetBlendShapeName(i);
                }
                selectedCustomShape = customShapes.Length;
            }

            // After relinking, the selection is reset to the trailing "None" entry so no custom
            // shape is driven until one is chosen.
            noneShapeIndex = RebuildCurrentCustomShapeList();
            selectedCustomShape = noneShapeIndex;



        }

        /// <summary>
        /// Automatically set the indices of found eye related blend shapes for a single skin mesh renderer.
        /// </summary>
        public void AutoLinkEyes() {
            if (skinnedMeshRenderer != null) {
                // Names are re-read when the cached array is missing or empty. A non-empty cache
                // is reused, so changing the mesh needs GetBlendShapes first.
                if (blendShapes == null)
                    GetBlendShapes();

                if (blendShapes != null && blendShapes.Length == 0)
                    GetBlendShapes();

                for (int i = 0; i < blendShapes.Length; i++) {
                    // Matching is case-insensitive on the first five letters, so "LookUp_L" sets
                    // lookUpIndex. Blink needs the whole name "blink". When several names match,
                    // the last one wins. Names shorter than five letters are skipped, including
                    // "blink" spelled shorter. Indices with no match keep their previous value.
                    if (blendShapes[i].Length >= 5) {
                        if (blendShapes[i].ToLower().Substring(0, 5) == "looku")
                            lookUpIndex = i;
                        if (blendShapes[i].ToLower().Substring(0, 5) == "lookd")
                            lookDownIndex = i;
                        if (blendShapes[i].ToLower().Substring(0, 5) == "lookl")
                            lookLeftIndex = i;
                        if (blendShapes[i].ToLower().Substring(0, 5) == "lookr")
                            lookRightIndex = i;
                        if (blendShapes[i].ToLower() == "blink")
                            blinkIndex = i;
                    }
                }
            }
        }

        /// <summary>
        /// Automatically set the indices of found eye related blend shapes for mulitple skin mesh renderers.
        /// </summary>
        public void AutoLinkEyesList() {
            if (skinnedMeshRenderers != null) {
                for (int i = 0; i < skinnedMeshRenderers.Length; i++) {
                    if (skinnedMeshRenderers[i] != null) {
                        if (blendShapesList == null) {
                            // GetBlendShapesList appends, so the list is recreated before it is
                            // refilled.
                            blendShapesList = new List<string[]>();
                            GetBlendShapesList();
                        }
                        if (blendShapesList != null && blendShapesList.Count == 0) {
                            blendShapesList = new List<string[]>();
                            GetBlendShapesList();
                        }
                        // Assumes blendShapesList[i] holds the names of skinnedMeshRenderers[i].
                        // GetBlendShapesFormSkin inserts a "None" entry for null renderers so
                        // positions stay aligned.
                        string[] shapeNames = blendShapesList[i];
                        for (int b = 0; b < shapeNames.Length; b++) {
                            if (shapeNames[b].Length >= 5) {
                                if (shapeNames[b].ToLower().Substring(0, 5) == "looku") {
                                    lookUpIndex = b;
                                    // All four look shapes share one lookSkinIndex. The renderer
                                    // of whichever look shape matched last is used for all four.
                                    lookSkinIndex = i;
                                }
                                if (shapeNames[b].ToLower().Substring(0, 5) == "lookd") {
                                    lookDownIndex = b;
                                    lookSkinIndex = i;
                                }
                                if (shapeNames[b].ToLower().Substring(0, 5) == "lookl") {
                                    lookLeftIndex = b;
                                    lookSkinIndex = i;
                                }
                                if (shapeNames[b].ToLower().Substring(0, 5) == "lookr") {
                                    lookRightIndex = b;
                                    lookSkinIndex = i;
                                }
                                if (shapeNames[b].ToLower() == "blink") {
                                    blinkIndex = b;
                                    blinkSkinIndex = i;
                                }

                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Closes eyes to blink
        /// </summary>
        /// <param name="duration">How long to hold eyes close</param>
        public void Blink(float duration) {
            // A blink requested while one is running is dropped rather than queued, so the random
            // timer never stacks blinks.
            if (!inBlinkSequence)
                StartCoroutine(DoBlink(duration));
        }

        /// <summary>
        /// Delay for blink duration and unset blink status
        /// </summary>
        /// <param name="duration">Duration to pause blink</param>
        /// <returns>IEnumerator</returns>
        IEnumerator BlinkEyes(float duration) {
            // Clears isBlinking after the wait. Random glances are held while isBlinking is set.
            yield return new WaitForSeconds(duration);
            isBlinking = false;
        }

        /// <summary>
        /// If a custom shape is changed, broadcast update with ExpressionBrush
        /// </summary>
        /// <param name="customShape">Status of updated custom blend shape</param>
        void CustomShapeChanged(RandomEyesCustomShapeStatus customShape) {
            // BroadcastMessage also reaches each receiver's children, while SendMessage reaches
            // only the receiver. DontRequireReceiver lets objects without
            // RandomEyes_OnCustomShapeChanged pass silently. broadcastCSReceivers must not be
            // null.
            if (broadcastCSReceivers.Length > 0) {
                if (propagateToChildrenCS == true) {
                    for (int i = 0; i < broadcastCSReceivers.Length; i++) {
                        broadcastCSReceivers[i].BroadcastMessage("RandomEyes_OnCustomShapeChanged", customShape, SendMessageOptions.DontRequireReceiver);
                    }
                }
                else {
                    for (int i = 0; i < broadcastCSReceivers.Length; i++) {
                        broadcastCSReceivers[i].SendMessage("RandomEyes_OnCustomShapeChanged", customShape, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }

        /// <summary>
        /// Disables all custom shape overrides
        /// </summary>
        void DisableAllCustomShapes() {
            if (customShapes != null) {
                for (int i = 0; i < customShapes.Length; i++) {
                    customShapes[i].overrideOn = false;
                }
            }
        }

        /// <summary>
        /// Closes eyes to blink
        /// </summary>
        /// <param name="duration">How long to hold eyes close</param>
        /// <returns>IEnumerator</returns>
        IEnumerator DoBlink(float duration) {
            inBlinkSequence = true;
            // Each step adds blinkSpeed and clamps to [openMax, closeMax]. With defaults 5, 50 and
            // 100 the weight goes 5, 55, 100, so the eye closes in two steps. The clamp is what
            // makes the value reach closeMax exactly and end the loop. blinkSpeed must be above
            // zero or the loop never ends and no later blink can start.
            while (currentCloseAmount < closeMax) {
                currentCloseAmount += blinkSpeed;
                currentCloseAmount = Mathf.Clamp(currentCloseAmount, openMax, closeMax);
                lookAmount.blink = currentCloseAmount;
                if (skinnedMeshRenderers[blinkSkinIndex] != null)
                    skinnedMeshRenderers[blinkSkinIndex].SetBlendShapeWeight(blinkIndex, currentCloseAmount);
                // Waits about one frame, so blink speed is measured in steps per frame, not per
                // second.
                yield return new WaitForSeconds(Time.deltaTime);
            }

            // Holds the eye closed for the requested duration, blinkDuration by default.
            yield return new WaitForSeconds(duration);

            // Opening mirrors closing: 100, 50, then clamped to openMax 5.
            while (currentCloseAmount > openMax) {
                currentCloseAmount -= blinkSpeed;
                currentCloseAmount = Mathf.Clamp(currentCloseAmount, openMax, closeMax);
                lookAmount.blink = currentCloseAmount;
                if (skinnedMeshRenderers[blinkSkinIndex] != null)
                    skinnedMeshRenderers[blinkSkinIndex].SetBlendShapeWeight(blinkIndex, currentCloseAmount);

                yield return new WaitForSeconds(Time.deltaTime);
            }
            // The flag is cleared only here and in OnEnable. Disabling the object stops the
            // coroutine mid-blink, so OnEnable must clear it.
            inBlinkSequence = false;
        }

        /// <summary>
        /// Automatically find and create an eye position object for look target calculations
        /// </summary>
        public void FindOrCreateEyePositionGizmo() {
            Vector3 eyePoint = gameObject.transform.position;
            GameObject headObj = null;
            GameObject leftObj = null;
            GameObject rightObj = null;

            // Runs only when no eye position is assigned, so an existing one is never moved.
            if (eyePosition == null) {
                Transform[] objs = gameObject.GetComponentsInChildren<Transform>();
                foreach (Transform o in objs) {
                    // The first child carrying the gizmo component is kept. Further gizmo objects
                    // are destroyed immediately so only one remains.
                    if (o.GetComponent<RandomEyes3DGizmo>() != null) {
                        if (eyePosition == null) {
                            eyePosition = o.gameObject;
                        }
                        else {
                            DestroyImmediate(o.gameObject);
                        }
                    }
                }

                if (eyePosition == null) {
                    foreach (Transform o in objs) {
                        // The head is the first transform without a SkinnedMeshRenderer whose name
                        // contains "head". Eye meshes are skipped so only bones or empties are
                        // picked.
                        if (headObj == null && o.GetComponent<SkinnedMeshRenderer>() == null && o.name.ToLower().Contains("head")) {
                            headObj = o.gameObject;
                        }

                        if (o.name.ToLower().Contains("eye") && !o.name.ToLower().Contains("lash")) {
                            if (leftObj == null && o.GetComponent<SkinnedMeshRenderer>() == null) {
                                // The loose test takes the first name containing "left" or ending
                                // in "l". The "l_eye" suffix test below overrides it regardless of
                                // order.
                                if (o.name.ToLower().Contains("left") || o.name.ToLower().EndsWith("l")) {
                                    leftObj = o.gameObject;
                                }
                            }
                            if (o.GetComponent<SkinnedMeshRenderer>() == null && o.name.ToLower().EndsWith("l_eye")) {
                                leftObj = o.gameObject;
                            }
                            if (rightObj == null && o.GetComponent<SkinnedMeshRenderer>() == null) {
                                // A right eye is accepted only after a left eye was found, and
                                // only if it is a different object.
                                if (o.name.ToLower().Contains("right") || o.name.ToLower().Contains("r")) {
                                    if (leftObj != null) {
                                        if (leftObj.GetInstanceID() != o.gameObject.GetInstanceID()) {
                                            rightObj = o.gameObject;
                                        }
                                    }
                                }
                            }
                            if (o.GetComponent<SkinnedMeshRenderer>() == null && o.name.ToLower().EndsWith("r_eye")) {
                                rightObj = o.gameObject;
                            }
                        }
                    }
                    
                    if (leftObj != null && rightObj != null) {
                        // Midpoint of the two eyes: (L - R) * 0.5 + R = (L + R) / 2. For L =
                        // (0.03, 1.6, 0.1) and R = (-0.03, 1.6, 0.1) this gives (0, 1.6, 0.1).
                        eyePoint = (leftObj.transform.position - rightObj.transform.position) * 0.5f + rightObj.transform.position;
                    }

                    // The head position is used only when neither eye was found. With just one eye
                    // found, the position stays at this object's origin.
                    if (leftObj == null && rightObj == null && headObj != null) {
                        eyePoint = headObj.transform.position;
                    }

                    eyePosition = new GameObject();
                    eyePosition.name = "RandomEyes3D_Eye_Position";
                    eyePosition.AddComponent<RandomEyes3DGizmo>();
                    eyePosVerify = eyePosition;
                    eyePosition.transform.position = eyePoint;
                    // Setting transform.parent keeps the world position already assigned.
                    // Parenting under the head below makes the point follow head animation.
                    eyePosition.transform.parent = gameObject.transform;

                    if (headObj != null) {
                        eyePosition.transform.parent = headObj.transform;
                    }
                }
            }
        }

        public void GetBlendShapes() {
            if (skinnedMeshRenderer != null) {
                blendShapes = new string[skinnedMeshRenderer.sharedMesh.blendShapeCount];
                for (int i = 0; i < blendShapes.Length; i++) {
                    blendShapes[i] = skinnedMeshRenderer.sharedMesh.GetBlendShapeName(i);
                }
            }
        }

        /// <summary>
        /// Container for grabbing all found blend shapes for a group of skinned mesh renderers and placing into a secondary blendShapesList list
        /// </summary>
        public void GetBlendShapesList() {
            if (skinnedMeshRenderers != null && skinnedMeshRenderers.Length > 0) {
                for (int i = 0; i < skinnedMeshRenderers.Length; i++) {
                    SkinnedMeshRenderer smr = skinnedMeshRenderers[i];
                    // A null renderer yields a single "None" entry, keeping list positions aligned
                    // with skinnedMeshRenderers.
                    string[] shapeNames = GetBlendShapesFormSkin(smr);
                    blendShapesList.Add(shapeNames);
                }
            }
        }

        /// <summary>
        /// Container for grabbing all found blend shapes for a skinned mesh renderer and returning a list of string names
        /// </summary>
        /// <param name="skinnedMeshRenderer">SkinnedMeshRenderer</param>
        /// <returns>string list</returns>
        string[] GetBlendShapesFormSkin(SkinnedMeshRenderer skinnedMeshRenderer) {
            // Returns the blend shape names of one renderer, in mesh order.
            string[] tempBlendShapes;
            if (skinnedMeshRenderer != null) {
                tempBlendShapes = new string[skinnedMeshRenderer.sharedMesh.blendShapeCount];
                for (int i = 0; i < tempBlendShapes.Length; i++) {
                    tempBlendShapes[i] = skinnedMeshRenderer.sharedMesh.GetBlendShapeName(i);
                }
            }
            else {
                // Used for a missing renderer so callers still get one entry per renderer.
                tempBlendShapes = new string[1] { "None" };
            }
            return tempBlendShapes;
        }

        /// <summary>
        /// Does the control processing of all eye related blend shape weights<br/>
        /// LookTracking(Vector3 lookDir)<br/>
        /// Blink(float duration)<br/>
        /// Custom Blend Shape Processing
        /// </summary>
        void LateUpdate() {
            // -1 means no random custom shape was picked this frame.
            randomShapeIndex = -1;

            if (!useCustomShapesOnly) {
                //BLINK
                if (randomBlink) {
                    if (Time.time > blinkTimer) {
                        // The next blink is due 1.5 to maxBlinkInterval seconds from now. The
                        // timer is set before Blink so a dropped request still waits a full
                        // interval.
                        blinkTimer = Time.time + Random.Range(1.5f, maxBlinkInterval);
                        Blink(blinkDuration);
                    }
                }

                //EYE TRACKING
                if (lookTarget == null && lookTarget != lookTargetTracking) {
                    lookTargetTracking = null;
                }
                if (lookTarget != null && lookTarget != lookTargetTracking && targetAffinity == false) {
                    lookTargetTracking = lookTarget;
                }
                if (lookTargetTracking != null) {
                    // eyePosition must be set whenever a target is tracked. This dereferences it
                    // without a check. The direction is turned into this object's local space, so
                    // x, y and z are right, up and ahead of the character however it is turned.
                    lookDirection = Quaternion.Inverse(transform.rotation) * (lookTargetTracking.transform.position - eyePosition.transform.position).normalized;
                    Debug.DrawLine(eyePosition.transform.position, lookTargetTracking.transform.position);
                }
                // Branch order matters. Without affinity, trackBehind follows the target on both
                // sides. Otherwise the local z sign of lookDirection decides, flipped by
                // invertTracking. With affinity, a successful roll is needed. Everything else
                // falls through to random or centred eyes.
                if (lookTargetTracking != null && targetAffinity == false && trackBehind == true)
                    LookTracking(lookDirection);
                else if (lookTargetTracking != null && targetAffinity == false && trackBehind == false && invertTracking == false && lookDirection.z > 0)
                    LookTracking(lookDirection);
                else if (lookTargetTracking != null && targetAffinity == false && trackBehind == false && invertTracking == true && lookDirection.z < 0)
                    LookTracking(lookDirection);
                else if (lookTargetTracking != null && targetAffinity == true && hasAffinity == true)
                    LookTracking(lookDirection);
                else {
                    // With random eyes off and no target, the zero vector eases all four look
                    // shapes back to 0.
                    if (!randomEyes) {
                        LookTracking(new Vector3(0, 0, 0));
                    }
                    if (randomEyes && !isBlinking) {
                        if (Time.time > randomTimer) {
                            // A new random point is chosen every 0.25 to maxRandomInterval
                            // seconds. Between picks the same point is passed each frame, so the
                            // eyes ease towards it.
                            randomTimer = Time.time + Random.Range(0.25f, maxRandomInterval);
                            lookRandPosition = new Vector3(0, 0, 0);

                            if (rangeOfMotion > 0.0f)
                                randomLookRange = rangeOfMotion / 100;

                            // Offsets are uniform in ±rangeOfMotion / 100, and z is fixed at 0.2.
                            // With rangeOfMotion 50, x and y lie in [-0.5, 0.5], which
                            // LookTracking maps to weights of up to 50.
                            lookRandPosition += new Vector3(Random.Range(-randomLookRange, randomLookRange), Random.Range(-randomLookRange, randomLookRange), 0.2f);
                        }
                        LookTracking(lookRandPosition);
                    }
                }
            }

            //broadcast custom shape changes
            if (prevCustomShapeCount != customShapeCount) {
                // When the shape count changes, prevIsOn is rebuilt from the current states so the
                // resize alone does not broadcast anything.
                prevIsOn = new bool[customShapeCount];
                if (customShapes != null) {
                    for (int i = 0; i < customShapes.Length; i++) {
                        prevIsOn[i] = customShapes[i].isOn;
                    }
                }
            }
            if (customShapes != null) {
                for (int i = 0; i < customShapes.Length; i++) {
                    // Only on/off edges are reported. prevIsOn is updated only when broadcasting,
                    // so turning broadcastCS on later reports every shape whose isOn differs from
                    // its last reported state.
                    if (broadcastCS && (prevIsOn[i] != customShapes[i].isOn)) {
                        // A new status object is made per change, so a receiver keeping it is
                        // unaffected by later changes.
                        customShape = new RandomEyesCustomShapeStatus();
                        customShape.instance = this;
                        customShape.shapeIndex = customShapes[i].shapeIndex;
                        customShape.shapeName = customShapes[i].shapeName;
                        customShape.overrideOn = customShapes[i].overrideOn;
                        customShape.isOn = customShapes[i].isOn;
                        customShape.blendSpeed = customShapes[i].blendSpeed;
                        customShape.rangeOfMotion = customShapes[i].rangeOfMotion;

                        CustomShapeChanged(customShape);

                        prevIsOn[i] = customShapes[i].isOn;
                    }
                }

                if (customShapes.Length > 0) {
                    // Keeps the count at least the array length, so prevIsOn is resized on the
                    // next frame.
                    if (customShapes.Length > customShapeCount)
                        customShapeCount = customShapes.Length;

                    if (dynamicCustomShapes != null && dynamicCustomShapes.Length > 0) {
                        if (selectedCustomShape < dynamicCustomShapes.Length) {

                            //select None and zero out bs
                            if (dynamicCustomShapes[selectedCustomShape] == "None") {
                                for (int i = 0; i < customShapes.Length; i++) {
                                    if (!customShapes[i].overrideOn) {
                                        if (customShapes[i].shapeValue > 0) {
                                            // Fades by blendSpeed per frame. For example, 10 with
                                            // speed 1.5 goes 8.5, 7, … 1, then -0.5, which snaps
                                            // to 0 and clears isOn.
                                            customShapes[i].shapeValue -= customShapes[i].blendSpeed;
                                            if (customShapes[i].shapeValue < 0) {
                                                customShapes[i].shapeValue = 0;
                                                customShapes[i].isOn = false;
                                            }
                                            if (skinnedMeshRenderers[CustomSkinIndex] != null)
                                                skinnedMeshRenderers[CustomSkinIndex].SetBlendShapeWeight(customShapes[i].shapeIndex, customShapes[i].shapeValue);
                                        }
                                    }
                                    else {
                                        customShapes[i].shapeValue = ExpressionUtility.LerpRangeOfMotion(customShapes[i].shapeValue, customShapes[i].blendSpeed, customShapes[i].rangeOfMotion, ExpressionUtility.BlendDirection.Increment);
                                        if (skinnedMeshRenderers[CustomSkinIndex] != null)
                                            skinnedMeshRenderers[CustomSkinIndex].SetBlendShapeWeight(customShapes[i].shapeIndex, customShapes[i].shapeValue);
                                        // isOn becomes true only once the value equals
                                        // rangeOfMotion exactly.
                                        if (customShapes[i].shapeValue == customShapes[i].rangeOfMotion)
                                            customShapes[i].isOn = true;
                                    }

                                }
                            }

                            else {
                                for (int i = 0; i < customShapes.Length; i++) {
                                    // Comparing i with selectedCustomShape relies on
                                    // dynamicCustomShapes[i] naming customShapes[i], which
                                    // RebuildCurrentCustomShapeList guarantees.
                                    if (!customShapes[i].overrideOn && i != selectedCustomShape) {
                                        if (customShapes[i].shapeValue > 0) {
                                            customShapes[i].shapeValue -= customShapes[i].blendSpeed;
                                            if (customShapes[i].shapeValue < 0) {
                                                customShapes[i].shapeValue = 0;
                                                customShapes[i].isOn = false;
                                            }
                                            skinnedMeshRenderers[CustomSkinIndex].SetBlendShapeWeight(customShapes[i].shapeIndex, customShapes[i].shapeValue);
                                        }
                                    }

                                    // The selected shape is matched by name. Overridden shapes
                                    // rise whatever is selected.
                                    if (customShapes[i].overrideOn || dynamicCustomShapes[selectedCustomShape] == customShapes[i].shapeName) {
                                        customShapes[i].shapeValue = ExpressionUtility.LerpRangeOfMotion(customShapes[i].shapeValue, customShapes[i].blendSpeed, customShapes[i].rangeOfMotion, ExpressionUtility.BlendDirection.Increment);
                                        if (skinnedMeshRenderers[CustomSkinIndex] != null)
                                            skinnedMeshRenderers[CustomSkinIndex].SetBlendShapeWeight(customShapes[i].shapeIndex, customShapes[i].shapeValue);
                                        if (customShapes[i].shapeValue == customShapes[i].rangeOfMotion)
                                            customShapes[i].isOn = true;
                                    }

                                }
                            }
                        }
                    }

                }
                if (randomCustomShapes == true & customShapes.Length > 0) {
                    // On a false-to-true switch the timer is set to now, so the first random pick
                    // comes on the next frame, not after an old due time.
                    if (prevRandomCustomShapes != randomCustomShapes) {
                        customShapeTimer = Time.time;
                        prevRandomCustomShapes = randomCustomShapes;
                    }
                    if (Time.time > customShapeTimer) {
                        randomShapeIndex = Random.Range(0, customShapes.Length);
                        randomShape = customShapes[randomShapeIndex].shapeName;
                        // Picks with an empty name, an active override or notRandom set are
                        // skipped. Because the timer advances only on a successful pick, a skipped
                        // pick is retried next frame.
                        if (randomShape != "" && customShapes[randomShapeIndex].overrideOn == false && customShapes[randomShapeIndex].notRandom == false) {

                            SetCustomShapeBlendSpeed(randomShape,
                                Random.Range(randomCSBlendSpeedMin, randomCSBlendSpeedMax));

                            SetCustomShapeRangeOfMotion(randomShape,
                                Random.Range(randomCSRangeOfMotionMin, randomCSRangeOfMotionMax));

                            // With the default ranges the shape blends at 0.75–2 per frame up to a
                            // weight of 10–40, and is held for 0.25–2.5 seconds.
                            SetCustomShapeOverride(randomShape,
                                Random.Range(randomCSDurationMin, randomCSDurationMax));

                        // Added to the previous due time, not to Time.time.
                        customShapeTimer += Random.Range(0.25f, maxCustomShapeInterval);                   
                        }
                    }
                }
            }
            // Stored after the broadcast step so a count change is seen on exactly one frame.
            prevCustomShapeCount = customShapeCount;
            prevRandomCustomShapes = randomCustomShapes;
        }

        /// <summary>
        /// Move eyes in the top, left, bottom, right directions based on the game object look position
        /// </summary>
        /// <param name="lookDir">Normalized look direction</param>
        void LookTracking(Vector3 lookDir) {
            currentUpVal = 0;
            currentDownVal = 0;
            currentLeftVal = 0;
            currentRightVal = 0;

            if (lookDir.y > 0) {
                // Weight is 100 * |y|, so y = 0.3 targets 30, capped later at rangeOfMotion. The
                // lerp factor deltaTime * blendSpeed is about 0.25 at 60 fps with speed 15,
                // closing a quarter of the gap each frame.
                currentUpVal = (Mathf.Abs(Mathf.Abs((-100f) * (lookDir.y - 0f) / (1f - 0f) + 0f)));
                lookAmount.lookUp = Mathf.Lerp(lookAmount.lookUp, currentUpVal, Time.deltaTime * blendSpeed);
                // The opposite shape drops by a flat blendSpeed per frame. The clamp below stops
                // it at 0, so 50 reaches 0 in four frames at speed 15.
                lookAmount.lookDown -= blendSpeed;
            }
            if (lookDir.y < 0) {
                currentDownVal = (Mathf.Abs(Mathf.Abs((-100f) * (lookDir.y - 0f) / (1f - 0f) + 0f)));
                lookAmount.lookDown = Mathf.Lerp(lookAmount.lookDown, currentDownVal, Time.deltaTime * blendSpeed);
                lookAmount.lookUp -= blendSpeed;
            }
            if (invertTracking) {
                if (lookDir.x < 0) {
                    // In inverted mode a negative x drives lookRight and a positive x drives
                    // lookLeft. The written weight is 100 * |x| without the lerp used in the
                    // normal branch.
                    lookAmount.lookRight = Mathf.Abs(((-100f) * (lookDir.x - 0f) / (1f - 0f) + 0f));
                    currentRightVal = ExpressionUtility.Lerp3DEyeTracking(currentRightVal, lookAmount.lookRight, blendSpeed);
                    lookAmount.lookLeft -= blendSpeed;
                }
                if (lookDir.x > 0) {
                    lookAmount.lookLeft = Mathf.Abs(((-100f) * (lookDir.x - 0f) / (1f - 0f) + 0f));
                    currentLeftVal = ExpressionUtility.Lerp3DEyeTracking(currentLeftVal, lookAmount.lookLeft, blendSpeed);
                    lookAmount.lookRight -= blendSpeed;
                }
            }
            else {
                if (lookDir.x > 0) {
                    currentRightVal = (Mathf.Abs(Mathf.Abs((-100f) * (lookDir.x - 0f) / (1f - 0f) + 0f)));
                    lookAmount.lookRight = Mathf.Lerp(lookAmount.lookRight, currentRightVal, Time.deltaTime * blendSpeed);
                    lookAmount.lookLeft -= blendSpeed;
                }
                if (lookDir.x < 0) {
                    currentLeftVal = (Mathf.Abs(Mathf.Abs((-100f) * (lookDir.x - 0f) / (1f - 0f) + 0f)));
                    lookAmount.lookLeft = Mathf.Lerp(lookAmount.lookLeft, currentLeftVal, Time.deltaTime * blendSpeed);
                    lookAmount.lookRight -= blendSpeed;
                }
            }

            // Also reached by a target straight ahead or behind (x and y both 0), not only by the
            // zero vector.
            if (lookDir.x == 0 && lookDir.y == 0) {
                lookAmount.lookUp = Mathf.Lerp(lookAmount.lookUp, 0, Time.deltaTime * blendSpeed);
                lookAmount.lookDown = Mathf.Lerp(lookAmount.lookDown, 0, Time.deltaTime * blendSpeed);
                lookAmount.lookLeft = Mathf.Lerp(lookAmount.lookLeft, 0, Time.deltaTime * blendSpeed);
                lookAmount.lookRight = Mathf.Lerp(lookAmount.lookRight, 0, Time.deltaTime * blendSpeed);
            }
            // Caps every look weight at rangeOfMotion and stops the flat subtraction above from
            // going negative.
            lookAmount.lookUp = Mathf.Clamp(lookAmount.lookUp, 0, rangeOfMotion);
            lookAmount.lookDown = Mathf.Clamp(lookAmount.lookDown, 0, rangeOfMotion);
            lookAmount.lookRight = Mathf.Clamp(lookAmount.lookRight, 0, rangeOfMotion);
            lookAmount.lookLeft = Mathf.Clamp(lookAmount.lookLeft, 0, rangeOfMotion);

            if (skinnedMeshRenderers != null) {
                if (skinnedMeshRenderers[lookSkinIndex] != null) {
                    skinnedMeshRenderers[lookSkinIndex].SetBlendShapeWeight(lookUpIndex, lookAmount.lookUp);
                    skinnedMeshRenderers[lookSkinIndex].SetBlendShapeWeight(lookDownIndex, lookAmount.lookDown);
                    skinnedMeshRenderers[lookSkinIndex].SetBlendShapeWeight(lookRightIndex, lookAmount.lookRight);
                    skinnedMeshRenderers[lookSkinIndex].SetBlendShapeWeight(lookLeftIndex, lookAmount.lookLeft);
                }
            }
        }

        /// <summary>
        /// Resets all timers for code driven events
        /// </summary>
        void OnEnable() {
            // OnEnable resets every timer and the blink state, because coroutines stop when the
            // object is disabled.
            targetAffinityTimer = Random.Range(targetAffinityTimerRange.x, targetAffinityTimerRange.y);
            StartCoroutine(TargetAffinityUpdate());

            blinkTimer = Time.time + Random.Range(1.5f, maxBlinkInterval);
            randomTimer = Time.time + Random.Range(0.25f, maxRandomInterval);
            customShapeTimer = Time.time + Random.Range(0.25f, maxCustomShapeInterval);

            prevCustomShapeCount = customShapeCount;
            prevRandomCustomShapes = randomCustomShapes;

            inBlinkSequence = false;
            // Eyes start at the open rest weight.
            currentCloseAmount = openMax;
            lookAmount.blink = currentCloseAmount;
        }

        /// <summary>
        /// Rebuild the dynamic custom shape list<br/>
        /// Returns the index of the None value
        /// </summary>
        /// <returns>int</returns>
        public int RebuildCurrentCustomShapeList() {
            int returnNone = 0;
            // One slot more than customShapeCount holds "None". With 3 shapes the result is ["a",
            // "b", "c", "None"] and 3 is returned. With customShapes null, only slot 0 is "None",
            // the rest stay null, and 0 is returned.
            dynamicCustomShapes = new string[customShapeCount + 1];
            for (int i = 0; i < dynamicCustomShapes.Length; i++) {
                if (customShapes != null) {
                    if (i < customShapes.Length) {
                        if (customShapes[i] != null)
                            dynamicCustomShapes[i] = customShapes[i].shapeName;
                    }
                    else {
                        dynamicCustomShapes[i] = "None";
                        returnNone = i;
                    }

                }
                else {
                    dynamicCustomShapes[0] = "None";
                }
            }

            return returnNone;

        }

        /// <summary>
        /// Resets the skinned mesh renderer.  Helpful when this script reset, but no mesh renderer / game object selected.
        /// </summary>
        void Reset() {
            // Unity calls Reset in the editor when the component is added or reset.
            if (skinnedMeshRenderers == null || skinnedMeshRenderers[0] == null) {
                skinnedMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
            }
        }

        #region public control methods
        /// <summary>
        /// Sets percentage for possibility that the target will be seen or lost based on tracking look at eyes
        /// </summary>
        /// <param name="percent">Percentage expessed as a whole number (1.0 == 100)</param>
        public void SetAffinityPercentage(float percent) {
            // Fraction, not a whole number: 0.25 keeps the target on about a quarter of rolls.
            targetAffinityPercentage = Mathf.Clamp(percent, 0, 1);
        }

        /// <summary>
        /// Sets blend speed
        /// </summary>
        /// <param name="speed">Blend speed</param>
        public void SetBlendSpeed(float speed) {
            blendSpeed = ExpressionUtility.ClampValue(speed, 100f);
        }

        /// <summary>
        /// Sets blink
        /// </summary>
        /// <param name="status">Blink status</param>
        public void SetBlink(bool status) {
            randomBlink = status;
        }

        /// <summary>
        /// Sets blink time
        /// </summary>
        /// <param name="duration">Blink time</param>
        public void SetBlinkDuration(float duration) {
            blinkDuration = duration;
        }

        /// <summary>
        /// Sets blink speed
        /// </summary>
        /// <param name="speed"></param>
        public void SetBlinkSpeed(float speed) {
            blinkSpeed = speed;
        }

        /// <summary>
        /// Sets close max or how close the eyes will close when blinking
        /// </summary>
        /// <param name="max">Close max</param>
        public void SetCloseMax(float max) {
            closeMax = max;
        }

        public void SetCustomShape(int shapeIndex) {
            if (skinnedMeshRenderer != null) {
                string shapeName = "";
                // -1 selects "None". The name is read from the skinnedMeshRenderer field's mesh,
                // not from the custom shape renderer. An unmatched name leaves the selection
                // unchanged, and with duplicate names the last match wins.
                if (shapeIndex > -1) {
                    shapeName = skinnedMeshRenderer.sharedMesh.GetBlendShapeName(shapeIndex);
                }
                for (int i = 0; i < dynamicCustomShapes.Length; i++) {
                    if (dynamicCustomShapes[i] == shapeName)
                        selectedCustomShape = i;
                    if (shapeIndex == -1) {
                        if (dynamicCustomShapes[i] == "None")
                            selectedCustomShape = i;
                    }
                }
            }
        }

        public void SetCustomShape(string shapeName) {
            for (int i = 0; i < dynamicCustomShapes.Length; i++) {
                if (dynamicCustomShapes[i] == shapeName)
                    selectedCustomShape = i;
                // null or empty selects "None".
                if (shapeName == null || shapeName == "") {
                    if (dynamicCustomShapes[i] == "None")
                        selectedCustomShape = i;
                }
            }
        }

        public void SetCustomShapeBlendSpeed(string shapeName, float blend) {
            for (int i = 0; i < customShapes.Length; i++) {
                if (customShapes[i].shapeName == shapeName)
                    customShapes[i].blendSpeed = blend;
            }
        }

        /// <summary>
        /// Set custom blend shape on for a duration specified by the custom shape index
        /// </summary>
        /// <param name="shapeIndex">shapeIndex of the custom shape</param>
        /// <param name="duration">How long the shape will be set to on</param>
        /// <returns></returns>
        IEnumerator SetCustomShapeDuration(int shapeIndex, float duration) {
            SetCustomShape(shapeIndex);
            yield return new WaitForSeconds(duration);
            // null binds to the string overload and selects "None", even if another shape was
            // chosen meanwhile.
            SetCustomShape(null);
        }

        /// <summary>
        /// Set custom blend shape on for a duration specified by the custom shape name
        /// </summary>
        /// <param name="shapeName">Name of the custom shape</param>
        /// <param name="duration">How long the shape will be set to on</param>
        /// <returns></returns>
        IEnumerator SetCustomShapeDuration(string shapeName, float duration) {
            SetCustomShape(shapeName);
            yield return new WaitForSeconds(duration);
            SetCustomShape(null);
        }
        
        void SetCustomShapeExcludeEyes(bool status) {
            excludeEyeShapes = status;
        }

        /// <summary>
        /// Automatically set the custom shapes to exclude similar SALSA controlled blend shapes
        /// </summary>
        /// <param name="salsa3D">SALSA3D Object</param>
        void SetCustomShapeExcludeMouth(SporeBlendShapeLipSync3D salsa3D) {
            sporeBlendShapeLipSync3D = salsa3D;
        }

        /// <summary>
        /// Sets custom shape override status by shape index
        /// </summary>
        /// <param name="shapeIndex">Index of the blend shape to update</param>
        /// <param name="overrideOn">Status override status</param>
        public void SetCustomShapeOverride(int shapeIndex, bool overrideOn) {
            for (int i = 0; i < customShapes.Length; i++) {
                if (customShapes[i].shapeIndex == shapeIndex)
                    customShapes[i].overrideOn = overrideOn;
            }
        }

        /// <summary>
        /// Sets custom shape override status by shape name
        /// </summary>
        /// <param name="shapeName">Name of the blend shape to update</param>
        /// <param name="overrideOn">Status of override</param>
        public void SetCustomShapeOverride(string shapeName, bool overrideOn) {
            for (int i = 0; i < customShapes.Length; i++) {
                if (customShapes[i].shapeName == shapeName)
                    customShapes[i].overrideOn = overrideOn;
            }
        }

        /// <summary>
        /// Sets customs shape overrides for a duration by shape name
        /// </summary>
        /// <param name="shapeName">Name of the blend shape to update</param>
        /// <param name="duration">Duration of the set status</param>
        public void SetCustomShapeOverride(string shapeName, float duration) {
            for (int i = 0; i < customShapes.Length; i++) {
                if (customShapes[i].shapeName == shapeName) {
                    // One coroutine starts per entry with this name. When overrides overlap, the
                    // first to end clears the override while later ones are still waiting.
                    StartCoroutine(SetCustomShapeOverrideDuration(shapeName, duration));
                }
            }
        }

        /// <summary>
        /// Sets custom shape override status for duration by shape index
        /// </summary>
        /// <param name="shapeIndex">Index of the blend shape to update</param>
        /// <param name="duration">Duration of the set status</param>
        /// <returns>IEnumerator</returns>
        IEnumerator SetCustomShapeOverrideDuration(int shapeIndex, float duration) {
            SetCustomShapeOverride(shapeIndex, true);
            yield return new WaitForSeconds(duration);
            SetCustomShapeOverride(shapeIndex, false);
        }

        /// <summary>
        /// Sets custom shape override status for a duration by shape name
        /// </summary>
        /// <param name="shapeName">Name of the blend shape to update</param>
        /// <param name="duration">Duration of the set status</param>
        /// <returns></returns>
        IEnumerator SetCustomShapeOverrideDuration(string shapeName, float duration) {
            SetCustomShapeOverride(shapeName, true);
            yield return new WaitForSeconds(duration);
            SetCustomShapeOverride(shapeName, false);
        }

        /// <summary>
        /// Enables random selection of custom shape blend shapes
        /// </summary>
        /// <param name="status">Random status</param>
        public void SetCustomShapeRandom(bool status) {
            randomCustomShapes = status;
            // The first random pick comes once Time.time passes now, so on the next frame.
            customShapeTimer = Time.time;
        }

        public void SetCustomShapeRangeOfMotion(int shapeIndex, float range) {
            for (int i = 0; i < customShapes.Length; i++) {
                if (customShapes[i].shapeIndex == shapeIndex)
                    customShapes[i].rangeOfMotion = range;
            }
        }

        public void SetCustomShapeRangeOfMotion(string shapeName, float range) {
            for (int i = 0; i < customShapes.Length; i++) {
                if (customShapes[i].shapeName == shapeName)
                    customShapes[i].rangeOfMotion = range;
            }
        }

        public void SetCustomShapesAllNotRandom(bool status) {
            for (int i = 0; i < customShapes.Length; i++) {
                customShapes[i].notRandom = status;
            }
            csNotRandomToggle = status;
        }

        /// <summary>
        /// Sets a target for the eyes to look based on tracking
        /// </summary>
        /// <param name="obj">Target transform object</param>
        public void SetLookTarget(GameObject obj) {
            // null clears the target. Passing the current target does nothing.
            if (obj == null && obj != lookTarget && lookTarget != null) {
                lookTarget = null;
            }
            if (obj != null && obj != lookTarget) {
                lookTarget = obj;
            }
        }

        /// <summary>
        /// Sets eye tracking target where target affinity is considered<br/>
        /// Prevents targeting while lookTarget is null
        /// </summary>
        /// <param name="obj">Target transform object</param>
        void SetLookTargetTracking(GameObject obj) {
            if (obj == null && obj != lookTargetTracking)
                lookTargetTracking = null;
            // A tracking target is refused while lookTarget is null, and cleared if lookTarget
            // became null.
            if (obj != null && obj != lookTargetTracking && lookTarget != null)
                lookTargetTracking = obj;
            if (lookTarget == null && lookTargetTracking != null) {
                lookTargetTracking = null;
            }
        }

        /// <summary>
        /// Sets open max or the open position of the eye
        /// </summary>
        /// <param name="max">Open max</param>
        public void SetOpenMax(float max) {
            openMax = max;
        }

        /// <summary>
        /// Sets random eye movement
        /// </summary>
        /// <param name="status">Random eye movement status</param>
        public void SetRandomEyes(bool status) {
            randomEyes = status;
            // Both timers are set to now so a new glance and a blink start on the next frame.
            blinkTimer = Time.time;
            randomTimer = Time.time;
        }

        /// <summary>
        /// Sets range of motion
        /// </summary>
        /// <param name="range">Range of motion</param>
        public void SetRangeOfMotion(float range) {
            rangeOfMotion = ExpressionUtility.ClampValue(range, 100f);
        }

        /// <summary>
        /// Sets target affinity enabling random tracking
        /// </summary>
        /// <param name="status">Target affinity status</param>
        public void SetTargetAffinity(bool status) {
            targetAffinity = status;
        }
        #endregion
        #endregion

        #region private RandomEyes3D methods
        /// <summary>
        /// Sets up initial eye settings and starts a coroutine for target affinity
        /// </summary>
        void Start() {
            instance = this;
            targetAffinityTimer = Random.Range(targetAffinityTimerRange.x, targetAffinityTimerRange.y);
            StartCoroutine(TargetAffinityUpdate());

            blinkTimer = Time.time + Random.Range(1.5f, maxBlinkInterval);
            randomTimer = Time.time + Random.Range(0.25f, maxRandomInterval);
            customShapeTimer = Time.time + Random.Range(0.25f, maxCustomShapeInterval);

            prevCustomShapeCount = customShapeCount;
            prevRandomCustomShapes = randomCustomShapes;

            // Sized to the larger of count and array length so the loop below indexes within
            // bounds.
            prevIsOn = new bool[customShapeCount];
            if (customShapes != null) {
                if (customShapes.Length > prevIsOn.Length) {
                    prevIsOn = new bool[customShapes.Length];
                }
                for (int i = 0; i < customShapes.Length; i++) {
                    prevIsOn[i] = customShapes[i].isOn;
                }
            }
            if (lookTarget == null && lookTarget != lookTargetTracking) {
                lookTargetTracking = null;
            }
            // Unlike LateUpdate this ignores targetAffinity, so tracking starts at once and lasts
            // until the first affinity roll.
            if (lookTarget != null && lookTarget != lookTargetTracking) {
                lookTargetTracking = lookTarget;
            }

            if (skinnedMeshRenderer != null) {
                // Starts the blink value from the current weight on the skinnedMeshRenderer field,
                // not on the blink renderer.
                currentCloseAmount = skinnedMeshRenderer.GetBlendShapeWeight(blinkIndex);
            }
        }

        /// <summary>
        /// Target affinity control for random tracking behaviors
        /// </summary>
        /// <returns>IEnumerator</returns>
        IEnumerator TargetAffinityUpdate() {

            while (true) {
                if (!targetAffinity)
                    hasAffinity = false;

                if (targetAffinity && lookTarget != null) {
                    // Random.value lies in [0, 1] inclusive. At 1 every roll keeps the target, and
                    // at 0 only a roll of exactly 0 does.
                    if (Random.value <= targetAffinityPercentage) {
                        hasAffinity = true;
                        SetLookTargetTracking(lookTarget);
                    }
                    else {
                        hasAffinity = false;
                        SetLookTargetTracking(null);
                    }
                }
                if (hasAffinity) {
                    if (trackBehind) {
                        SetLookTargetTracking(lookTargetTracking);
                    }
                    else {
                        // lookDirection comes from the last LateUpdate and is in this object's
                        // local space, so "behind" means behind the character's facing.
                        if ((!invertTracking && lookDirection.z > 0) || (invertTracking && lookDirection.z < 0))
                            SetLookTargetTracking(lookTargetTracking);
                        if ((!invertTracking && lookDirection.z < 0) || (invertTracking && lookDirection.z > 0))
                            SetLookTargetTracking(null);
                    }
                }
                // The first wait uses the value picked in Start or OnEnable. Later waits are
                // rolled again between 1 and 5 seconds.
                yield return new WaitForSeconds(targetAffinityTimer);
                targetAffinityTimer = Random.Range(targetAffinityTimerRange.x, targetAffinityTimerRange.y);
            }
        }
        #endregion

    } //End RandomEyes3D Class
    #endregion
} //End namespace ObneRex
