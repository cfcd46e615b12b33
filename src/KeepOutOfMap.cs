using UnityEngine;

public class KeepOutOfMap : MonoBehaviour {
	//One-way trigger to help ensure characters are not stuck in map geometry when level loads up
	private float timeToTest = 0.2f; //How long to check for stuck in level geometry
	// Update is called once per frame
	void Update () {
		// Only runs during the first 0.2 seconds, and moves the object out of solid terrain
		// pixels.
		if(timeToTest > 0){
			Vector2i pixelPos = World.globals.ToTextureSpace(transform.position);
			if(!World.globals.IsEmptySpace(pixelPos.x, pixelPos.y)){
				transform.position = World.globals.EnsurePointInEmptySpace(transform.position, 0, 0, 0, 0);
			}
		}
		// Keeps decreasing after the window ends. Only the sign is tested.
		timeToTest -= Time.deltaTime;
	}
}
