using System.Collections.Generic;
using UnityEngine;

public partial class ChasePlayer : MonoBehaviour {

    /// <summary>
    /// The world-space path toward the target, first node first; null when not chasing.
    /// </summary>
    List<Vector3> currentCourse;
}
