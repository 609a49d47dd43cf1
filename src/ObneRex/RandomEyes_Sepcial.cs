/*
 * Declares plain data holders for eye and shape control: blend amounts per look direction,
 * per-shape settings with a blend speed of 5 and a range of motion up to 100 by default, status
 * objects that pair settings with a Unity object reference, and a serializable shape record.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ObneRex
{
	[Serializable]
	public class RandomEyesBlendAmounts
	{
		public float blink;
		public float lookDown;
		public float lookLeft;
		public float lookRight;
		public float lookUp;
	}

	[Serializable]
	public class RandomEyesCustomShape
	{
		public bool isOn;
        public bool notRandom;
        public bool overrideOn;
		public int shapeIndex;
		public float shapeValue;
		public float blendSpeed = 5f;
        /// <summary>
        /// The Range attribute limits the value only in the inspector; a value assigned from code
        /// is not clamped.
        /// </summary>
        [Range(0, 100)]
        public float rangeOfMotion = 100;
        public string shapeName = "";
	}

    public class RandomEyesCustomShapeStatus : RandomEyesCustomShape
    {
        public UnityEngine.Object instance { get; set; }

        public RandomEyesCustomShapeStatus()
        {

        }
    }

    public class RandomEyesLookStatus
    {
        public float blendSpeed { get; set; }
        public UnityEngine.Object instance { get; set; }
        public float rangeOfMotion { get; set; }
    }

    [Serializable]
    public class Shape
    {
        public float blendSpeed;
        public int index;
        public string name;
        public float rangeOfMotion;

        /// <summary>
        /// Unlike RandomEyesCustomShape, index and rangeOfMotion start at 0 here.
        /// </summary>
        public Shape()
        {
            name = "";
            this.blendSpeed = 5f;
        }

        /// <summary>
        /// The defaults are assigned and then overwritten, so the object ends up holding exactly
        /// the arguments, including a null name.
        /// </summary>
        public Shape(int index, string name, float blendSpeed, float rangeOfMotion)
        {
            this.name = "";
            this.blendSpeed = 5f;
            this.index = index;
            this.name = name;
            this.blendSpeed = blendSpeed;
            this.rangeOfMotion = rangeOfMotion;
        }
    }
}
