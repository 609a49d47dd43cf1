/*
 * Shared settings for dynamic bone colliders: the axis to use, a local-space center, and whether
 * particles stay outside or inside. Collide here leaves the position unchanged for subclasses to
 * override.
 */
using UnityEngine;

public class DynamicBoneColliderBase : MonoBehaviour
{
        public enum Direction
        {
                X,
                Y,
                Z,
        }
        public enum Bound
        {
                Outside,
                Inside,
        }

        public Direction m_Direction = Direction.Y;
        public Vector3 m_Center = Vector3.zero;
        public Bound m_Bound = Bound.Outside;

        public virtual void Collide(ref Vector3 particlePosition, float particleRadius)
        {
        }
}
