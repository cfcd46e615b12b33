using UnityEngine;

public partial class RotateToVelocity : MonoBehaviour {
	// The position on the previous frame, for the direction of movement.
	private Vector3 lastpos;
}
