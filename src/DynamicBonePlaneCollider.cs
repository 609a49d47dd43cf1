/*
 * Keeps a particle on one side of an infinite plane through m_Center, with its normal along the
 * chosen local axis. Collide corrects the position passed by ref, and the gizmo draws the same
 * plane's normal when selected.
 */
using UnityEngine;

[AddComponentMenu("Dynamic Bone/Dynamic Bone Plane Collider")]
public class DynamicBonePlaneCollider : DynamicBoneColliderBase
{
        public override void Collide(ref Vector3 particlePosition, float particleRadius)
        {
                Vector3 center;
                Vector3 direction;
                switch (m_Direction)
                {
                // Reached only for values outside the three defined axes, falling back to world
                // up.
                default: direction = Vector3.up; break;
                case Direction.X: direction = transform.right; break;
                case Direction.Y: direction = transform.up; break;
                case Direction.Z: direction = transform.forward; break;
                }
                center = transform.TransformPoint(m_Center);

                Plane plane = new Plane(direction, center);
                // Signed: positive on the side the normal points to, negative behind it.
                float distance = plane.GetDistanceToPoint(particlePosition);
                if (m_Bound == Bound.Outside)
                {
                        if (distance < 0)
                        {
                                // Outside keeps the particle on the normal side; a distance of
                                // -0.2 moves it 0.2 along the normal, exactly onto the plane.
                                particlePosition -= direction * distance;
                        }
                }
                else
                {
                        if (distance > 0)
                        {
                                // Inside is the mirror case, pulling particles on the normal side
                                // back onto the plane.
                                particlePosition -= direction * distance;
                        }
                }
        }

        void OnValidate()
        {
        }

        void OnDrawGizmosSelected()
        {
                if (!enabled)
                {
                        return;
                }

                // Yellow marks an outside bound, magenta an inside one.
                if (m_Bound == Bound.Outside)
                {
                        Gizmos.color = Color.yellow;
                }
                else
                {
                        Gizmos.color = Color.magenta;
                }

                Vector3 direction;
                switch (m_Direction)
                {
                default: direction = Vector3.up; break;
                case Direction.X: direction = transform.right; break;
                case Direction.Y: direction = transform.up; break;
                case Direction.Z: direction = transform.forward; break;
                }
                Vector3 center = transform.TransformPoint(m_Center);
                // Draws the normal as a one-unit line from the world center.
                Gizmos.DrawLine(center, center + direction);
        }
}
