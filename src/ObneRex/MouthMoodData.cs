/*
 * Serializable mouth mood settings. MouthMoodData picks shape indices for rest and three speaking
 * levels, plus a mouth image index. MouthMoodBlendData and MouthMoodShapeData hold float weights
 * for the small, medium and large levels. VowelsMouthMoodData keeps an array of parameter indices
 * and a shut index.
 */
using System;
using UnityEngine;

namespace ObneRex
{
    [Serializable]
	public class MouthMoodData
	{
        public string MoodName = "New Mood";
        /// <summary>
        /// The defaults step by four: 1, 5, 9 and 13 for rest, small, medium and large.
        /// </summary>
        public int sayRestIndex = 1;
        public int saySmallIndex = 5;
        public int sayMediumIndex = 9;
        public int sayLargeIndex = 13;
		public int UseImageIndex_Mouth;

        public MouthMoodData(){}
	}

    [Serializable]
    public class MouthMoodBlendData
    {
        public float sayLarge;

        public float sayMedium;

        public float saySmall;

        public MouthMoodBlendData()
        {
        }
    }

	[Serializable]
	public class MouthMoodShapeData
	{
		public MouthMoodShapeData()
		{
		}

		public float rest;

		public int sayShapeIndex;

		public float sayLarge;

		public float sayMedium;

		public float saySmall;
	}

	[Serializable]
	public class VowelsMouthMoodData
	{
        public string MoodName = "New Mood";
        public int[] paramIndexValues;
        public int paramIndexValueShut = 1;
		public int UseImageIndex_Mouth;

        public VowelsMouthMoodData()
        {
            paramIndexValues = new int[6];
            for (int i = 0; i < paramIndexValues.Length; i++){
                paramIndexValues[i] = 1;
            }
        }

        /// <summary>
        /// The array is sized to count, and every entry is set to 1, as in the default six-entry
        /// constructor. A negative count throws when the array is created.
        /// </summary>
        public VowelsMouthMoodData(int count)
        {
            paramIndexValues = new int[count];
            for (int i = 0; i < paramIndexValues.Length; i++){
                paramIndexValues[i] = 1;
            }
        }
    }
}
