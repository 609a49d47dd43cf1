/*
 * Shows facial expressions by setting sprite-sheet parameters on the shared materials of separate
 * left-eye, right-eye and mouth renderers. Each part gets an atlas item, which supplies a texture
 * and a grid size, plus a frame index. Each Update may move the face root onto a head bone, then
 * refreshes the material bindings, pushes the current indices and, in play mode, advances a timed
 * expression. PlayExpression finds a keyframe list by animation name in JSON read from
 * animation2ExpressionData, and DoExpression applies the keyframe that covers the running time
 * through SetEmotion. The isAutoBlink and isLipSyncOverWriteMouth flags hand the eyes or mouth to
 * OverWriteEye and OverWriteMouth, and SetMat then skips those parts.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ObneRex
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(Animation))]
	public class SporeSequenceFrameControlHelper : MonoBehaviour
	{
        /// <summary>
        /// These shader property IDs are resolved once, so the per-frame SetFloat and SetTexture
        /// calls avoid string lookups.
        /// </summary>
        private static class Uniforms
        {
            internal static readonly int _MainTex = Shader.PropertyToID("_MainTex");
            internal static readonly int _Index = Shader.PropertyToID("_Index");
            internal static readonly int _SizeX = Shader.PropertyToID("_SizeX");
            internal static readonly int _SizeY = Shader.PropertyToID("_SizeY");
        }
        /// <summary>
        /// When true and HeadBone is set, Follow snaps Root_Eye_Mouth to the bone every frame.
        /// Follow sets this to false whenever HeadBone is null.
        /// </summary>
        public bool IsAttathBone;

		public Transform HeadBone;
		public Transform Root_Eye_Mouth;

		public GameObject Eye_L;
		public GameObject Eye_R;
		public GameObject Mouth;

		/// <summary>
		/// Frame indices are sent to _Index as floats. Awake copies them as the defaults that
		/// StopExpression restores.
		/// </summary>
		public float Index_Eye_L = 1;
		public float Index_Eye_R = 2;
		public float Index_Mouth = 1;

		/// <summary>
		/// These atlas item indices are cast to int and clamped to the Atlas items range in
		/// SetMatData.
		/// </summary>
		public float AtlasIndex_Eye_L = 0;
		public float AtlasIndex_Eye_R = 0;
		public float AtlasIndex_Mouth = 0;

        public EmotionAtlasProvider Atlas_Eye;
        public EmotionAtlasProvider Atlas_Mouth;
        public Animation2Expression animation2Expression;

		public TextAsset animation2ExpressionData;

        /// <summary>
        /// This is true while the root sits at its recorded local pose, so Follow restores that
        /// pose only once after detaching, not every frame.
        /// </summary>
        private bool isOriginTran = true;
        
        private Material material_Eye_L;
		private Material material_Eye_R;
		private Material material_Mouth;
		private Vector3 OriginTransformPosition;
		private Quaternion OriginTransformRotation;
		private Animation animation;
        [HideInInspector]
		public bool isAutoBlink;
		[HideInInspector]
		public bool isLipSyncOverWriteMouth;
		private float DefaltIndex_Eye_L;
		private float DefaltIndex_Eye_R;
		private float DefaltIndex_Mouth;

        [HideInInspector]
		public bool playtime;
		
		void Awake()
		{

			// Missing references are only logged, and Update then does nothing until IsAllReadyOK
			// passes.
			if(Eye_L==null)
			{
				Debug.LogError("Eye_L == null");
			}
			if(Eye_R==null)
			{
				Debug.LogError("Eye_R == null");
			}
			if(Mouth==null)
			{
				Debug.LogError("Mouth == null");
			}
			if(Atlas_Eye==null)
			{
				Debug.LogError("Atlas_Eye == null");
			}
			if(Atlas_Mouth==null)
			{
				Debug.LogError("Atlas_Mouth == null");
			}

			if(Eye_L!=null)
			{
				// These are shared materials, so writes reach every renderer that uses the same
				// material.
				material_Eye_L = Eye_L.GetComponent<Renderer>().sharedMaterial;
			}
			if(Eye_R!=null)
			{
				material_Eye_R = Eye_R.GetComponent<Renderer>().sharedMaterial;
			}
			if(Mouth!=null)
			{
				material_Mouth = Mouth.GetComponent<Renderer>().sharedMaterial;
			}

			if(animation==null)
			{
				animation = GetComponent<Animation>();
			}

			// Loading the JSON here means it is ready before OnEnable, which runs after Awake.
			InitExpressionData();

			// Captured after the inspector values load, these serve as the indices StopExpression
			// returns to.
			DefaltIndex_Eye_L=Index_Eye_L;
			DefaltIndex_Eye_R=Index_Eye_R;
			DefaltIndex_Mouth=Index_Mouth;
		}

		private void InitExpressionData()
		{
			if(animation2ExpressionData!=null)
			{
				animation2Expression = LitJson.JsonMapper.ToObject<Animation2Expression>(animation2ExpressionData.ToString());
			}
			
		}

		// Use this for initialization
		void Start ()
		{
			if(IsAttathBone==true && Root_Eye_Mouth!=null)
			{
				// This records the local pose that Follow restores after detaching, before the
				// first Follow moves the root.
				OriginTransformPosition = Root_Eye_Mouth.localPosition;
				OriginTransformRotation = Root_Eye_Mouth.localRotation;
			}
			
			Follow();
		}

		void OnEnable()
		{

            if (animation != null)
            {
                if (animation2Expression != null)
                {
                    if (animation.playAutomatically && animation.clip != null)
                    {
                        // On the first enable this runs after Awake, so the JSON data is already
                        // loaded. It only runs when a default clip plays automatically.
                        PlayExpression(animation.clip.name);
                    }
                }
            }
			
		}
		// Update is called once per frame
		void Update ()
		{
			Follow();

			// Until all five references are set, no material is touched and no expression
			// advances.
			if(IsAllReadyOK())
			{
				BindMat();
				
				SetMat();

                // ExecuteInEditMode also runs Update in the editor, where timed expressions do not
                // advance.
                if (Application.isPlaying)
                {
                    ExpressionUpdate();
                }
			}

		}

		/// <summary>
		/// Copies one keyframe's atlas and frame indices. SetMat still honours the override flags,
		/// so eyes under auto-blink and a mouth under lip-sync keep their values.
		/// </summary>
		public void SetEmotion(KeyData keyData)
		{
			AtlasIndex_Eye_L = keyData.UseImageIndex_Eye_L;
			Index_Eye_L = keyData.index_Eye_L;
			AtlasIndex_Eye_R = keyData.UseImageIndex_Eye_R;
			Index_Eye_R = keyData.index_Eye_R;
			AtlasIndex_Mouth = keyData.UseImageIndex_Mouth;
			Index_Mouth = keyData.index_Mouth;
			SetMat();
		}

        /// <summary>
        /// This does nothing unless isAutoBlink is set. When it is set, the eye materials are
        /// written immediately, because SetMat skips the eyes under that flag.
        /// </summary>
        public void OverWriteEye(int index_eye_l, int index_eye_r,int useimageindex_eye_l = 0,int useimageindex_eye_r= 0)
        {
			if(isAutoBlink)
			{
				AtlasIndex_Eye_L = useimageindex_eye_l;
				Index_Eye_L = index_eye_l;
				AtlasIndex_Eye_R = useimageindex_eye_r;
				Index_Eye_R = index_eye_r;
				SetMatData(material_Eye_L, Atlas_Eye,(int)AtlasIndex_Eye_L,Index_Eye_L);
				SetMatData(material_Eye_R, Atlas_Eye, (int)AtlasIndex_Eye_R, Index_Eye_R);
			}
        }

        /// <summary>
        /// This does nothing unless isLipSyncOverWriteMouth is set, and then it writes the mouth
        /// material at once.
        /// </summary>
        public void OverWriteMouth(int index, int atlasindex = 0)
        {
            if (isLipSyncOverWriteMouth)
            {
                AtlasIndex_Mouth = atlasindex;
                Index_Mouth = index;
                SetMatData(material_Mouth, Atlas_Mouth, (int)AtlasIndex_Mouth, Index_Mouth);
            }
        }

		public bool IsAllReadyOK()
		{
			if(Atlas_Eye==null|| Atlas_Mouth==null|| Eye_L==null||Eye_R==null|| Mouth == null)
			{
				return false;
			}
			return true;
		}

		private void SetMat()
        {
			if(isAutoBlink == false)
			{
				SetMatData(material_Eye_L, Atlas_Eye,(int)AtlasIndex_Eye_L,Index_Eye_L);
				SetMatData(material_Eye_R, Atlas_Eye, (int)AtlasIndex_Eye_R, Index_Eye_R);
			}
			if(isLipSyncOverWriteMouth == false)
			{
            	SetMatData(material_Mouth, Atlas_Mouth, (int)AtlasIndex_Mouth, Index_Mouth);
			}
        }

		private void Follow()
		{
			// With no root to move, the attach flag is left untouched.
			if(Root_Eye_Mouth==null)
			{
				return;
			}

			if(HeadBone == null)
			{
				IsAttathBone=false;
				return;
			}

			if(IsAttathBone==true)
			{
				if(HeadBone!=null)
				{
					Root_Eye_Mouth.SetPositionAndRotation(HeadBone.position,HeadBone.rotation);
					isOriginTran=false;
				}
			}
			else
			if(isOriginTran==false)
			{
				Root_Eye_Mouth.localPosition = OriginTransformPosition;
				Root_Eye_Mouth.localRotation = OriginTransformRotation;
				isOriginTran = true;
			}
		}

		private void BindMat()
		{
			// Null materials are retried each frame, for renderers assigned after Awake.
			if(material_Eye_L ==null)
			{
				if(Eye_L != null)
				{
					material_Eye_L = Eye_L.GetComponent<Renderer>().sharedMaterial;
				}
			}

			if(material_Eye_R ==null)
			{
				if(Eye_R != null)
				{
					material_Eye_R = Eye_R.GetComponent<Renderer>().sharedMaterial;
				}
			}

			if(material_Mouth ==null)
			{
				if(Mouth != null)
				{
					material_Mouth = Mouth.GetComponent<Renderer>().sharedMaterial;
				}
			}
			
		}


		/// <summary>
		/// With no usable atlas, only the frame index is set. A null texture leaves the material's
		/// current texture in place.
		/// </summary>
		private void SetMatData(Material mat,EmotionAtlasProvider Atlas,int TextureIndex,float Index)
		{
			if(mat==null)
			{
				return;
			}
			if(Atlas!=null)
            if(Atlas.items!=null && Atlas.items.Length > 0)
            {
				// With 3 items, index 5 uses item 2 and index −1 uses item 0.
				int _AtlasIndex = Mathf.Clamp(TextureIndex,0,Atlas.items.Length - 1);
                int RowValue = Atlas.items[_AtlasIndex].row;
                int ColumnValue = Atlas.items[_AtlasIndex].column;

				// The item's row count goes to _SizeX and its column count to _SizeY.
				mat.SetFloat(Uniforms._SizeX,RowValue);
				mat.SetFloat(Uniforms._SizeY,ColumnValue);

				var texture = Atlas.items[_AtlasIndex].EmotionTexture;
				if(texture!=null)
				{
					mat.SetTexture(Uniforms._MainTex,texture);
				}
            }
			
			mat.SetFloat(Uniforms._Index,Index);
        }

		private AnimationState GetAnimationState(string name)
		{
			// Enumerating an Animation yields its AnimationStates; the first exact name match is
			// returned, or null if none matches.
			foreach(AnimationState state in GetComponent<Animation>()){
				if(state.name.Equals(name)){
					return state;
				}
			}
			return null;
		}

        /// <summary>
        /// This field is cleared at the start of each PlayExpression, so a failed lookup leaves
        /// DoExpression with nothing to apply.
        /// </summary>
        private ExpressionsData m_CurrentData;
        public void PlayExpression(string animName,bool IsLoop = false)
        {
			// Loop mode comes from the clip's wrap mode and replaces the IsLoop argument, which is
			// kept when no animation state has that name.
			AnimationState state = GetAnimationState(animName);
			IsLoop = state != null ? state.wrapMode == WrapMode.Loop : IsLoop;
            m_CurrentData = null;
            if (animation2Expression == null)
            {
                // The JSON is loaded on demand for calls that arrive before Awake or when
                // animation2Expression is null.
                InitExpressionData();
            }
            if (animation2Expression == null)
            {
                Debug.LogError("animation2Expression is null,please check!");
                return;
            }
            // The first entry whose animationName equals animName exactly is used.
            foreach (var item in animation2Expression.AnimatorExpressionList)
            {
                if (item.animationName == animName)
                {
                    m_CurrentData = item;
                    break;
                }
            }
            if (m_CurrentData != null)
            {
                // The keyframe list's length becomes the wrap point, and the running time restarts
                // at 0.
                aniTime = (float)m_CurrentData.timelength;
                m_RunningTime = 0;
                this.IsLoop = IsLoop;
                playtime = true;
                return;
            }
            // An unknown name only logs, and playtime keeps its previous value.
            Debug.Log(animName + "表情数据不能存在");
        }

		/// <summary>
		/// Only the frame indices are restored; the atlas indices keep their last values. The
		/// materials change on the next Update through SetMat.
		/// </summary>
		public void StopExpression()
		{
			playtime=false;
			Index_Eye_L=	DefaltIndex_Eye_L;
			Index_Eye_R=	DefaltIndex_Eye_R;
			Index_Mouth=	DefaltIndex_Mouth;
		}

        private double delta;
        private float m_RunningTime;
        private double m_PreviousTime;
        protected float AutoPlaySpeed = 1.0f;
		private float aniTime;

        private bool IsLoop;

        /// <summary>
        /// m_RunningTime advances on every play-mode frame even while playtime is false, so
        /// PlayExpression's reset to 0 is what starts a new expression at its first keyframe.
        /// </summary>
        private void ExpressionUpdate()
        {
            if (Application.isPlaying)
            {

                delta = Time.deltaTime;
                m_PreviousTime = Time.realtimeSinceStartup;
                m_RunningTime += (float)delta * AutoPlaySpeed;
                if (playtime)
                {
                    // On reaching aniTime, both modes reset the time to 0 and drop the overshoot,
                    // then still call DoExpression(0). A non-looping expression therefore stops on
                    // its first keyframe. With aniTime 2, a time of 2.01 becomes 0.
                    if (m_RunningTime >= aniTime && !IsLoop)
                    {
                        m_RunningTime = 0;
                        playtime = false;
                    }
                    else if (m_RunningTime >= aniTime && IsLoop)
                    {
                        m_RunningTime = 0;
                        playtime = true;
                    }

                    DoExpression(m_RunningTime);
                }

            }
        }

        /// <summary>
        /// Sums waitTime in order and applies the first keyframe whose cumulative end exceeds time.
        /// For example, waits 0.5, 0.3 and 1.0 with time 0.6 pick the second keyframe. A time at or
        /// past the total applies nothing, so the last keyframe shown stays.
        /// </summary>
        public void DoExpression(float time)
        {
            double wait = 0;
            if (m_CurrentData != null)
            {
                for (int i = 0; i < m_CurrentData.list.Count; i++)
                {
                    var item = m_CurrentData.list[i];
                    wait += item.waitTime;
                    if (time < wait)
                    {
                        SetEmotion(item);
                        break;
                    }
                }
            }
        }
	}
}
