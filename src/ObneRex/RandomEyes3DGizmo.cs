/*
 * Draws the "EyesGizmo" icon at this object's position in the Scene view while showGizmo is true,
 * and lets the icon scale.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ObneRex
{
	public class RandomEyes3DGizmo : MonoBehaviour
    {
        public static RandomEyes3DGizmo instance;
        public bool showGizmo = true;

        void OnDrawGizmos()
        {
            if (showGizmo)
            {
                Gizmos.DrawIcon(transform.position, "EyesGizmo", true);
            }
        }
	}
}
