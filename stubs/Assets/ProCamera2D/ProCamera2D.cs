// Stand-in for the third-party package ProCamera2D (namespace Com.LuisPedroFonseca.ProCamera2D:
// the ProCamera2D camera component, its CameraTarget entries and the ProCamera2DNumericBoundaries
// extension), which is not in the repository. Written from its callers in src/ (World.cs,
// RotateToVelocity.cs, PC2DAddOrRemoveCameraTargetMixerBehaviour.cs). The enums and interfaces
// of the package that src/ already holds (src/Com/LuisPedroFonseca/ProCamera2D/) are not repeated.
//
// Plain behaviour: each LateUpdate the camera moves its transform toward the influence-weighted
// average of its targets' positions (x and y; its own z is kept), smoothed, and clamped to the
// numeric boundaries on the same object when those are enabled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    /// <summary>One thing the camera frames, with how strongly it pulls on each axis.</summary>
    [Serializable]
    public class CameraTarget
    {
        public Transform TargetTransform;

        /// <summary>Pull on the horizontal axis, 0 to 1.</summary>
        public float TargetInfluenceH = 1f;

        /// <summary>Pull on the vertical axis, 0 to 1.</summary>
        public float TargetInfluenceV = 1f;

        /// <summary>Added to the target's position.</summary>
        public Vector2 TargetOffset;

        internal Vector3 TargetPosition
        {
            get
            {
                Vector3 p = TargetTransform.position;
                return new Vector3(p.x + TargetOffset.x, p.y + TargetOffset.y, p.z);
            }
        }

        // A target added or removed with a duration changes its influence over that time.
        [NonSerialized] internal float fadeTime;
        [NonSerialized] internal float fadeElapsed;
        [NonSerialized] internal float fadeFromH, fadeFromV, fadeToH, fadeToV;
        [NonSerialized] internal bool removeWhenFaded;
    }

    public class ProCamera2D : MonoBehaviour
    {
        static ProCamera2D instance;

        /// <summary>The camera of the scene: the last one awoken, or else the first one found.</summary>
        public static ProCamera2D Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<ProCamera2D>();
                }
                return instance;
            }
        }

        /// <summary>What the camera frames.</summary>
        public List<CameraTarget> CameraTargets = new List<CameraTarget>();

        // Time, in seconds, for the camera to close most (about 63%) of the gap to its goal.
        [SerializeField]
        float followSmoothness = 0.15f;

        void Awake()
        {
            instance = this;
        }

        void OnDestroy()
        {
            if (ReferenceEquals(instance, this))
            {
                instance = null;
            }
        }

        /// <summary>
        /// Adds a target. With a duration above zero its influence grows from zero to the given
        /// values over that many seconds.
        /// </summary>
        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f, Vector2 targetOffset = default(Vector2))
        {
            CameraTarget target = new CameraTarget();
            target.TargetTransform = targetTransform;
            target.TargetOffset = targetOffset;
            if (duration > 0f)
            {
                target.TargetInfluenceH = 0f;
                target.TargetInfluenceV = 0f;
                StartFade(target, targetInfluenceH, targetInfluenceV, duration, false);
            }
            else
            {
                target.TargetInfluenceH = targetInfluenceH;
                target.TargetInfluenceV = targetInfluenceV;
            }
            CameraTargets.Add(target);
            return target;
        }

        /// <summary>
        /// Removes every entry for the transform. With a duration above zero their influence falls
        /// to zero over that many seconds first.
        /// </summary>
        public void RemoveCameraTarget(Transform targetTransform, float duration = 0f)
        {
            for (int i = CameraTargets.Count - 1; i >= 0; i--)
            {
                CameraTarget target = CameraTargets[i];
                if (target.TargetTransform != targetTransform)
                {
                    continue;
                }
                if (duration > 0f)
                {
                    StartFade(target, 0f, 0f, duration, true);
                }
                else
                {
                    CameraTargets.RemoveAt(i);
                }
            }
        }

        /// <summary>Removes every target, at once or fading out over the duration.</summary>
        public void RemoveAllCameraTargets(float duration = 0f)
        {
            if (duration > 0f)
            {
                foreach (CameraTarget target in CameraTargets)
                {
                    StartFade(target, 0f, 0f, duration, true);
                }
            }
            else
            {
                CameraTargets.Clear();
            }
        }

        /// <summary>
        /// Moves the camera one step of deltaTime seconds toward its targets (a long step reaches
        /// nearly all the way), then applies the numeric boundaries.
        /// </summary>
        public void Move(float deltaTime)
        {
            if (deltaTime < 0f)
            {
                deltaTime = 0f;
            }

            UpdateFades(deltaTime);

            Vector3 position = transform.position;
            Vector3 goal = position;
            if (TryGetTargetsMidPoint(out float x, out bool hasX, out float y, out bool hasY))
            {
                if (hasX)
                {
                    goal.x = x;
                }
                if (hasY)
                {
                    goal.y = y;
                }
            }

            float t = followSmoothness <= 0f ? 1f : 1f - (float)Math.Exp(-deltaTime / followSmoothness);
            position.x += (goal.x - position.x) * t;
            position.y += (goal.y - position.y) * t;

            ProCamera2DNumericBoundaries bounds = GetComponent<ProCamera2DNumericBoundaries>();
            if (bounds != null && bounds.enabled)
            {
                position = bounds.Clamp(position, GetComponent<Camera>());
            }

            transform.position = position;
        }

        void LateUpdate()
        {
            Move(Time.deltaTime);
        }

        // The influence-weighted average of the live targets, per axis; an axis with no pull has no answer.
        bool TryGetTargetsMidPoint(out float x, out bool hasX, out float y, out bool hasY)
        {
            float sumX = 0f, weightX = 0f, sumY = 0f, weightY = 0f;
            foreach (CameraTarget target in CameraTargets)
            {
                if (target == null || target.TargetTransform == null)
                {
                    continue;
                }
                Vector3 p = target.TargetPosition;
                sumX += p.x * target.TargetInfluenceH;
                weightX += target.TargetInfluenceH;
                sumY += p.y * target.TargetInfluenceV;
                weightY += target.TargetInfluenceV;
            }
            hasX = weightX > 0f;
            hasY = weightY > 0f;
            x = hasX ? sumX / weightX : 0f;
            y = hasY ? sumY / weightY : 0f;
            return hasX || hasY;
        }

        static void StartFade(CameraTarget target, float toH, float toV, float duration, bool remove)
        {
            target.fadeFromH = target.TargetInfluenceH;
            target.fadeFromV = target.TargetInfluenceV;
            target.fadeToH = toH;
            target.fadeToV = toV;
            target.fadeTime = duration;
            target.fadeElapsed = 0f;
            target.removeWhenFaded = remove;
        }

        void UpdateFades(float deltaTime)
        {
            for (int i = CameraTargets.Count - 1; i >= 0; i--)
            {
                CameraTarget target = CameraTargets[i];
                if (target == null || target.fadeTime <= 0f)
                {
                    continue;
                }
                target.fadeElapsed += deltaTime;
                float k = Mathf.Clamp01(target.fadeElapsed / target.fadeTime);
                target.TargetInfluenceH = target.fadeFromH + (target.fadeToH - target.fadeFromH) * k;
                target.TargetInfluenceV = target.fadeFromV + (target.fadeToV - target.fadeFromV) * k;
                if (k >= 1f)
                {
                    target.fadeTime = 0f;
                    if (target.removeWhenFaded)
                    {
                        CameraTargets.RemoveAt(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Keeps the camera's view inside fixed world coordinates. The game sets LeftBoundary,
    /// BottomBoundary and RightBoundary from the level; the top is open unless turned on.
    /// </summary>
    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
        public bool UseNumericBoundaries = true;

        public bool UseLeftBoundary = true;
        public float LeftBoundary;

        public bool UseRightBoundary = true;
        public float RightBoundary;

        public bool UseBottomBoundary = true;
        public float BottomBoundary;

        public bool UseTopBoundary;
        public float TopBoundary;

        /// <summary>
        /// The camera centre moved so that the view (half extents from the orthographic camera, or
        /// a point without one) stays within the boundaries in use. When the view is wider or taller
        /// than the space between two boundaries it is centred between them.
        /// </summary>
        internal Vector3 Clamp(Vector3 position, Camera cam)
        {
            if (!UseNumericBoundaries)
            {
                return position;
            }

            float halfHeight = 0f, halfWidth = 0f;
            if (cam != null && cam.orthographic)
            {
                halfHeight = cam.orthographicSize;
                halfWidth = halfHeight * cam.aspect;
            }

            position.x = ClampAxis(position.x, halfWidth, UseLeftBoundary, LeftBoundary, UseRightBoundary, RightBoundary);
            position.y = ClampAxis(position.y, halfHeight, UseBottomBoundary, BottomBoundary, UseTopBoundary, TopBoundary);
            return position;
        }

        static float ClampAxis(float value, float half, bool useMin, float min, bool useMax, float max)
        {
            if (useMin && useMax && max - min < 2f * half)
            {
                return (min + max) * 0.5f;
            }
            if (useMin && value - half < min)
            {
                value = min + half;
            }
            if (useMax && value + half > max)
            {
                value = max - half;
            }
            return value;
        }
    }
}
