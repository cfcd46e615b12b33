// Stand-in for Unity Standard Assets' UnityStandardAssets.Utility.FollowTarget (Standard Assets,
// Utility), which is not in the repository. Written from its use in src/World.cs: the health
// canvas of each character keeps to its character.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class FollowTarget : MonoBehaviour
    {
        public Transform target;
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
