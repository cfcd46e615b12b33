using UnityEngine;

public partial class HUDController : MonoBehaviour
{
    private Vector3 mousePos; //the screen position of the touch that may start a camera pan, z set to the camera's
}
