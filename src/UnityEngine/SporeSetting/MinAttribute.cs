/*
 * Unity PropertyAttribute that stores a read-only float minimum, given once at construction, for
 * marking serialized fields.
 */
namespace UnityEngine.SporeSetting
{
    using System;
    using UnityEngine.Animations;

    using Object = UnityEngine.Object;

    public sealed class MinAttribute : PropertyAttribute
    {
        public readonly float min;

        public MinAttribute(float min)
        {
            this.min = min;
        }
    }
}
