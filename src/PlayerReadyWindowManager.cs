/*
 * Holds a ready window's text fields and shows its OK button only when it is set as local.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerReadyWindowManager : MonoBehaviour
{
    public Text playerName;
    public Text PlayerCount;
    public Text GemCount;

    public GameObject OkButton;


    public bool IsLocal
    {
        // This is write-only; setting false hides the OK button.
        set
        {
            OkButton.SetActive(value);
        }
        
    }
}
