using UnityEngine;

public partial class BallisticMotion : MonoBehaviour
{
    // Verlet state: the positions of the last two steps, and the impulse gathered for the next step.
    Vector3 lastPos;
    Vector3 lastLastPos;
    Vector3 impulse;
}
