/*
 * Plain data holders for expression animations. An Animation2Expression names a list of
 * ExpressionsData clips. Each clip carries a time length and an ordered list of KeyData keys. Each
 * key stores left eye, right eye and mouth indices, a wait time and one image index per part.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObneRex
{
    public class Animation2Expression
    {
        /// <summary>
        /// The parameterless constructor keeps this default name, and the string constructor
        /// replaces it.
        /// </summary>
        public string Name = "Express";
        public List<ExpressionsData> AnimatorExpressionList = new List<ExpressionsData>();

        public Animation2Expression()
        {
        }

        public Animation2Expression(string name)
        {
            Name = name;
        }
    }

    public class ExpressionsData
    {
        public string animationName;
        public double timelength;
        public List<KeyData> list = new List<KeyData>();
    }

    public class KeyData
    {
        public int UseImageIndex_Eye_L;
        public int UseImageIndex_Eye_R;
        public int UseImageIndex_Mouth;
        public int index_Eye_L;
        public int index_Eye_R;
        public int index_Mouth;
        public double waitTime;

        public KeyData()
        {
        }

        /// <summary>
        /// The three image indices default to 0 when they are omitted. They are set through
        /// SetUseImageIndex, so this constructor and a later call assign them the same way.
        /// </summary>
        public KeyData(int index_eye_l, int index_eye_r, int index_mouth, double waittime, int useimageindex_eye_l = 0, int useimageindex_eye_r = 0, int useimageindex_mouth = 0)
        {
            index_Eye_L = index_eye_l;
            index_Eye_R = index_eye_r;
            index_Mouth = index_mouth;
            waitTime = waittime;
            SetUseImageIndex(useimageindex_eye_l, useimageindex_eye_r, useimageindex_mouth);
        }

        public void SetUseImageIndex(int useimageindex_eye_l, int useimageindex_eye_r, int useimageindex_mouth)
        {
            UseImageIndex_Eye_L = useimageindex_eye_l;
            UseImageIndex_Eye_R = useimageindex_eye_r;
            UseImageIndex_Mouth = useimageindex_mouth;
        }
    }
}
