using UnityEngine;
using UnityEngine.UI;

public class JoystickInput : MonoBehaviour {

    private UIJoystick joystick;
    private bool joystickMoved = false;

    // Use this for initialization
    void Start () {
        joystick = GetComponent<UIJoystick>();
    }
	
	// Update is called once per frame
	void Update () {
        // This flag latches on any non-zero x, so when the stick returns to x 0 a 0 is still
        // written to horizAxis.
        if (joystick.JoystickAxis.x != 0.0f)
        {
            joystickMoved = true;
        }

        Controller player = World.globals.currentPlayer;
        // Check if player controlling another object first (ie. turret):
        if (joystickMoved && !player.isBot) //if its the current user's turn
        {
            if (player.controlling) //the current player object might be another object which this player is controlling, such as a turret
            {
				player = player.controlling;
			}
            player.horizAxis = joystick.JoystickAxis.x;
        }

		// The flag is cleared once x is back at 0, at the end of the frame.
		if(joystick.JoystickAxis.x == 0){
			joystickMoved = false;
		}
    }
}
