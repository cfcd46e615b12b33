using UnityEngine;

/// <summary>
/// Applies Slowed with value 1 on entry and again on every stay callback, so the state keeps being
/// reapplied while the player remains inside.
/// </summary>
public class AreaSlow : MonoBehaviour {
    private int roundEntered;

    void OnTriggerEnter2D(Collider2D other) {
        //If the object entering the trigger zone has the tag player attached to it do to following
        if (other.gameObject.CompareTag("Player")) {
            // Locate the player controller component and slow that player
            Controller playerController =
                other.gameObject.GetComponentInParent<Controller>();
            if(playerController){
                playerController.ApplyCharacterState(CharacterStates.Slowed, 1);
            }
        }
    }

    //Keeps the player slowed whilst staying in the collider.
    void OnTriggerStay2D(Collider2D other) {
        if (other.gameObject.CompareTag("Player")) {
            // Locate the player controller component and slow that player
            Controller playerController =
                other.gameObject.GetComponentInParent<Controller>();
            if(playerController){
                playerController.ApplyCharacterState(CharacterStates.Slowed, 1);
            }       
        }
    }
}
