// Stand-in for Unity Standard Assets' UnityStandardAssets.Utility.FollowTarget (Standard Assets,
// Utility), which is not in the repository. Written from its use in src/World.cs: the health
// canvas of each character keeps to its character.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class FollowTarget : MonoBehaviour
    {
        /// <summary>The transform to follow; while it is unset or destroyed this object stays where it is.</summary>
        public Transform target;

        /// <summary>Kept between the target's position and this object's position (the prefab sets it).</summary>
        public Vector3 offset;

        void LateUpdate()
        {
            if (target == null)
            {
                return;
            }

            transform.position = target.position + offset;
        }
    }
}
