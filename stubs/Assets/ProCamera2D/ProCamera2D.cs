// Stand-in for the third-party package ProCamera2D (namespace Com.LuisPedroFonseca.ProCamera2D:
// the ProCamera2D camera component, its CameraTarget entries and the ProCamera2DNumericBoundaries
// extension), which is not in the repository. Written from its callers in src/ (World.cs,
// RotateToVelocity.cs, PC2DAddOrRemoveCameraTargetMixerBehaviour.cs). The enums and interfaces
// of the package that src/ already holds (src/Com/LuisPedroFonseca/ProCamera2D/) are not repeated.
//
// Plain behaviour: each LateUpdate the camera moves its transform toward the average of its
// targets' positions (x and y; its own z is kept), smoothed, and clamped to the numeric
// boundaries on the same object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    [Serializable]
    public class CameraTarget
    {
        public Transform TargetTransform;
    }

    public class ProCamera2D : MonoBehaviour
    {
        public static ProCamera2D Instance => FindObjectOfType<ProCamera2D>();

        public List<CameraTarget> CameraTargets = new List<CameraTarget>();

        // Time, in seconds, for the camera to close most (about 63%) of the gap to its goal.
        const float followSmoothness = 0.15f;

        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f)
        {
            CameraTarget target = new CameraTarget();
            target.TargetTransform = targetTransform;
            CameraTargets.Add(target);
            return target;
        }

        /// <summary>Removes every entry for the transform.</summary>
        public void RemoveCameraTarget(Transform targetTransform)
        {
            CameraTargets.RemoveAll(target => target.TargetTransform == targetTransform);
        }

        public void RemoveAllCameraTargets()
        {
            CameraTargets.Clear();
        }

        /// <summary>
        /// Moves the camera one step of deltaTime seconds toward its targets (a long step reaches
        /// nearly all the way), then applies the numeric boundaries.
        /// </summary>
        public void Move(float deltaTime)
        {
            Vector3 position = transform.position;
            float sumX = 0f, sumY = 0f;
            int count = 0;
            foreach (CameraTarget target in CameraTargets)
            {
                if (target.TargetTransform == null)
                {
                    continue;
                }
                Vector3 p = target.TargetTransform.position;
                sumX += p.x;
                sumY += p.y;
                count++;
            }
            if (count > 0)
            {
                float t = 1f - (float)Math.Exp(-deltaTime / followSmoothness);
                position.x += (sumX / count - position.x) * t;
                position.y += (sumY / count - position.y) * t;
            }

            ProCamera2DNumericBoundaries bounds = GetComponent<ProCamera2DNumericBoundaries>();
            if (bounds != null)
            {
                position = bounds.Clamp(position, GetComponent<Camera>());
            }

            transform.position = position;
        }

        void LateUpdate()
        {
            Move(Time.deltaTime);
        }
    }

    /// <summary>
    /// Keeps the camera's view inside fixed world coordinates: the game sets LeftBoundary,
    /// BottomBoundary and RightBoundary from the level; the top is open.
    /// </summary>
    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
        public float LeftBoundary;
        public float RightBoundary;
        public float BottomBoundary;

        // The camera centre moved so that the orthographic view stays within the boundaries; a
        // view wider than the space between left and right is centred between them.
        internal Vector3 Clamp(Vector3 position, Camera cam)
        {
            float halfHeight = cam.orthographicSize;
            float halfWidth = halfHeight * cam.aspect;

            if (RightBoundary - LeftBoundary < 2f * halfWidth)
            {
                position.x = (LeftBoundary + RightBoundary) * 0.5f;
            }
            else
            {
                position.x = Mathf.Clamp(position.x, LeftBoundary + halfWidth, RightBoundary - halfWidth);
            }
            if (position.y - halfHeight < BottomBoundary)
            {
                position.y = BottomBoundary + halfHeight;
            }
            return position;
        }
    }
}
