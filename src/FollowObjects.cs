/*
 * Moves this object each frame to the average position of its targets while keeping its own z.
 * With no targets it goes to the x-y origin.
 */
using UnityEngine;

public class FollowObjects : MonoBehaviour {
	public Transform[] targets;

	void Start () {

	}
	
	void Update () {
		Vector3 aPos = Vector3.zero;
		if( targets.Length > 0 ){
			foreach(Transform targ in targets){
				aPos+=targ.position;
			}
			aPos /= targets.Length;

		}
		aPos.z = transform.position.z;
		transform.position = aPos;
	}
}
