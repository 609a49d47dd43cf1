/*
 * Static helpers for expression blending: clamping, turning 0-255 channels into a Color,
 * eye-tracking interpolation, stepping within a range of motion, loading textures from Resources
 * and remapping ranges. The two stepping helpers clamp the incoming value to 0..100 before moving
 * it by blendSpeed, so callers work on that scale.
 */
using UnityEngine;

namespace ObneRex
{
    public class ExpressionUtility
    {
        public enum BlendDirection
        {
            Increment,
            Decrement
        }

        public ExpressionUtility.BlendDirection blendType;

        public static float ClampValue(float currentVal, float rangeOfMotion)
        {
            return Mathf.Clamp(currentVal, 0f, rangeOfMotion);
        }

        public static float ClampValueMinMax(float currentVal, float min, float max)
        {
            return Mathf.Clamp(currentVal, min, max);
        }

        public static UnityEngine.Color ConvertColor(int r, int g, int b, int a)
        {
            // Each 0-255 channel is divided into Unity's 0-1 range, so 128 becomes about 0.502.
            // Inputs outside 0-255 are not clamped here.
            return new UnityEngine.Color((float)r / 255f, (float)g / 255f, (float)b / 255f, (float)a / 255f);
        }

        public static Vector3 Lerp2DEyeTracking(Vector3 currentPosition, Vector3 newPosition, float blendSpeed)
        {
            // blendSpeed divided by 20 becomes the lerp fraction, so a speed of 10 moves halfway
            // per call. Vector3.Lerp clamps the fraction to at most 1.
            return Vector3.Lerp(currentPosition, newPosition, blendSpeed / 20f);
        }

        public static float Lerp3DEyeTracking(float currentVal, float targetVal, float blendSpeed)
        {
            currentVal = ClampValue(currentVal, 100f);
            
            if (targetVal > currentVal)
            {
                currentVal += blendSpeed;
            }
            else if (targetVal < currentVal)
            {
                currentVal -= blendSpeed;
            }

            // The final clamp to 0..targetVal stops upward overshoot. For example, with current
            // 48, target 50 and speed 5, the step gives 53 and the clamp returns 50.
            return ClampValue(currentVal, targetVal);
        }

        public static float LerpRangeOfMotion(float currentVal, float blendSpeed, float rangeOfMotion, ExpressionUtility.BlendDirection blendDirection)
        {
            currentVal = ExpressionUtility.ClampValue(currentVal, 100f);
            // A value already past rangeOfMotion steps back by blendSpeed without the final clamp.
            // It therefore eases down over several calls instead of snapping to the limit.
            if (currentVal > rangeOfMotion)
            {
                return currentVal - blendSpeed;
            }

            if (blendDirection == ExpressionUtility.BlendDirection.Increment)
            {
                currentVal += blendSpeed;
            }
            else
            {
                currentVal -= blendSpeed;
            }

            // For example, current 38, speed 5, range 40 and Increment give 43, which is clamped
            // to 40.
            return ExpressionUtility.ClampValue(currentVal, rangeOfMotion);
        }

        public static Texture2D LoadResource(string resourceName)
        {
            return (UnityEngine.Texture2D)Resources.Load(resourceName);
        }

        public static float ScaleRange(float val, float inMin, float inMax, float outMin, float outMax)
        {
            val = Mathf.Clamp(val, inMin, inMax);
            // The value is clamped into the input range and then mapped linearly. For example, 5
            // in 0..10 mapped to 0..100 gives 50.
            return Mathf.Clamp((val - inMin) * (outMax - outMin) / (inMax - inMin) + outMin, outMin, outMax);
        }
    }

}
