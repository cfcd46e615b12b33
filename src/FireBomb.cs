/*
 * On start, spawns a short-lived explosion and flameCount flame objects at the bomb's position.
 * The camera's focus list is cleared and each flame is added to it. Each flame gets a random push,
 * so the camera follows the spread of the fire. If useViewTimer is set, after viewTime seconds the
 * camera returns to the player, or to the character the player controls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FireBomb : MonoBehaviour {

	public GameObject initialExplosion;

	public GameObject fireEffect;
	public int flameCount;
	public float spread;
	public float flameDuration;

	public bool useViewTimer = true;

	public float viewTime = 3;

	void Start () {

		GameObject obj = GameObject.Instantiate(initialExplosion);
		obj.transform.position = transform.position;
		Destroy( obj, 5f );

		World.globals.ClearCameraFocus();

		for( int i=0; i<flameCount; i++ ){
			Vector3 aPos = transform.position;
			// Z is flattened so flames stay on the 2D play plane before being moved into empty
			// space.
			aPos.z = 0;
			aPos = World.globals.EnsurePointInEmptySpace(aPos);
			GameObject flame = GameObject.Instantiate(fireEffect);
			World.globals.AddCameraFocus( flame.transform );
			flame.transform.position = aPos;

			Rigidbody2D rb = flame.GetComponent<Rigidbody2D>();

			float horz = Random.Range(-spread,spread);
			// The target always lies below the flame, so aDir points mostly up. For example, with
			// spread 4 the horizontal offset is in [-4,4] and the vertical offset is in [-4,-2],
			// giving a force with an upward part of 2 to 4.
			float vert = Random.Range(-spread/2, -spread);

			Vector3 aTarget = aPos;
			aTarget += transform.right * horz;
			aTarget += transform.up * vert;
			aTarget.z = 0;

			Vector3 aDir = aPos - aTarget;
			// A near-zero offset gets no force at all.
			if( aDir.magnitude > 0.01f ){
				rb.AddForce( aDir );
			}
		}

		if( useViewTimer )
			StartCoroutine(BackToPlayer());
	}
	public IEnumerator BackToPlayer(){
		yield return new WaitForSeconds(viewTime);

		BackToPlayerNow();

	}
	public void BackToPlayerNow(){
		var aTarget = World.globals.currentPlayer.transform;
		if(World.globals.currentPlayer.controlling){
			aTarget = World.globals.currentPlayer.controlling.transform;
		}
		World.globals.FocusCamera( aTarget );
	}
}
