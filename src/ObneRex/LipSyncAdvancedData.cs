/*
 * Enums that configure lip sync (data layout, recognizer language, runtime or baked method, and
 * target kind) and two serializable classes for multi-blend data. A propertyMultiValue names one
 * group and holds its per-blend-shape entries. Each propertyBlendShapeValue pairs a blend shape
 * index with a weight that defaults to 100. For MultiBlendShape targets,
 * SporeVowelsLipSyncAdvanced multiplies that weight by 0.01 to get a 0 to 1 target.
 */
namespace ObneRex
{
    using UnityEngine;
    using System.Collections.Generic;

    public enum ELipDataType
    {
        SingleBlend,
        MultiBlend
    }
    public enum ERecognizerLanguage
    {
        Japanese,
        Chinese,
    }

    public enum ELipSyncMethod
    {
        Runtime,
        Baked
    }

    public enum ETargetType
    {
        BlendShape,
        Live2D,
        SequenceFrame,
        MultiBlendShape,
        ExpressionControlMouth
    }    

    [System.Serializable]
    public class propertyMultiValue
    {
        [SerializeField]
        public string name;
        [SerializeField]
        public List<propertyBlendShapeValue> Data;                

        
        /// <summary>
        /// Creates count entries with Index 0..count-1, each at full weight 100. A count of 0 gives
        /// an empty list.
        /// </summary>
        public propertyMultiValue(int count, string name = "New Blend")
        {
            this.name = name;            
            this.Data = new List<propertyBlendShapeValue>();
            for (int i = 0; i < count; i++)
            {
                this.Data.Add(new propertyBlendShapeValue(i));
            }            
        }
    }

    [System.Serializable]
    public class propertyBlendShapeValue
    {
        [SerializeField]
        //BlendShape key
        public int Index = 0;
        [SerializeField]
        public int propertyValue = 100;

        public propertyBlendShapeValue(int index)
        {
            this.Index = index;
        }
    }   

}
