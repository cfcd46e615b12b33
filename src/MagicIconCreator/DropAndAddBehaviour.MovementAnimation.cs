using UnityEngine;

namespace MagicIconCreator {
    public partial class DropAndAddBehaviour : MonoBehaviour {

        private partial class MovementAnimation {
            // where the moved item starts and where it goes (its parent's position, followed while moving)
            private Vector3 startPosition;
            private Vector3 endPosition;
        }
    }
}
