/*
 * Turns UI button events into actions on the current player. Walk buttons set its horizontal axis.
 * Jump and item buttons skip bots and act on the character the player controls, if any. The item
 * button's hold state lets Update call ItemButtonHeld every frame with the frame time.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
	bool walkRt = false;
	bool walkLft = false;
	
	bool ItemHeld = false;
	void Start () {
	
	}
	
	void Update () {
		if(ItemHeld){
			ItemButtonHeld(Time.deltaTime);
		}
	}
	public void WalkRightDown(){
		if(World.globals.currentPlayer==null) return;
		walkRt = true;
		World.globals.currentPlayer.horizAxis = 1;
	}
	public void WalkLeftDown(){
		if(World.globals.currentPlayer==null) return;
		walkLft = true;
		World.globals.currentPlayer.horizAxis = -1;
	}
	public void WalkRightUp(){
		if(World.globals.currentPlayer==null) return;
		walkRt = false;
		// If the left button is still held when right is released, walking switches to the left
		// instead of stopping.
		if(walkLft){
			World.globals.currentPlayer.horizAxis = -1;
		} else {
			World.globals.currentPlayer.horizAxis = 0;
		}
	}
	public void WalkLeftup(){
		if(World.globals.currentPlayer==null) return;
		walkLft = false;
		if(walkRt){
			World.globals.currentPlayer.horizAxis = 1;
		} else {
			World.globals.currentPlayer.horizAxis = 0;
		}
	}
	public void JumpCommand(){
		if(World.globals.currentPlayer!=null){
			var ce = World.globals.currentPlayer;
			if(ce.isBot) return;
			if(ce.controlling){
				ce = ce.controlling;
			}
			ce.JumpDown();
		}
	}
	public void JumpCommandUp(){
		if(World.globals.currentPlayer!=null){
			var ce = World.globals.currentPlayer;
			if(ce.isBot) return;
			if(ce.controlling){
				ce = ce.controlling;
			}
			ce.JumpUp();
		}
	}
	public void ItemButtonDown(){
		// This flag is set before the player check, so Update keeps calling ItemButtonHeld even
		// when there is no player. That method checks for a player again itself.
		ItemHeld = true;
		if(World.globals.currentPlayer!=null){
			var ce = World.globals.currentPlayer;
			if(ce.isBot) return;
			if(ce.controlling){
				ce = ce.controlling;
			}
			// Items are matched by name. Bomb and Disguise act once on press, while Jetpack acts
			// only while the button is held and on release.
			if(ce.currentItem.Name=="Bomb") ce.DeployBomb();
			if(ce.currentItem.Name=="Disguise") ce.DeployDisguise();
		}
	}
	public void ItemButtonHeld(float deltaTime){
		if(World.globals.currentPlayer!=null){
			var ce = World.globals.currentPlayer;
			if(ce.isBot) return;
			if(ce.controlling){
				ce = ce.controlling;
			}
			if(ce.currentItem.Name=="Jetpack") ce.JetpackBoost(deltaTime);
		}
	}
	public void ItemButtonUp(){
		ItemHeld=false;
		if(World.globals.currentPlayer!=null){
			var ce = World.globals.currentPlayer;
			if(ce.isBot) return;
			if(ce.controlling){
				ce = ce.controlling;
			}
			if(ce.currentItem.Name=="Jetpack") ce.JetpackBoostOff();
		}
	}
}
