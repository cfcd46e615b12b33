/*
 * When created, moves the shot's owner, or the current player if there is no owner, to a free
 * point found near this object and focuses the camera on them.
 */
using UnityEngine;

public class TeleportCurrentPlayer : MonoBehaviour {

	public Controller shotOwner;


	// Use this for initialization
	void Start () {
		Vector3 pos = World.globals.EnsurePointInEmptySpace( transform.position, -1, 1, 0, 3 );
		if( shotOwner )
		{
			shotOwner.transform.position = pos;
			World.globals.FocusCamera( shotOwner.transform );
		}
		else
		{
			World.globals.currentPlayer.transform.position = pos;
			World.globals.FocusCamera( World.globals.currentPlayer.transform );
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
