using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One death message in the HUD: who died and how. HUDController.ShowDeathInfo clones an inactive
/// template and fills in both texts.
/// </summary>
public class DeathInfo : MonoBehaviour
{
    public Text playerName;
    public Text playerDeath;
}
