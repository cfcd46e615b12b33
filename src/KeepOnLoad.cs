/*
 * Keeps this object alive across scene loads, starting from Awake.
 */
using UnityEngine;

public class KeepOnLoad : MonoBehaviour {
	void Awake(){
		DontDestroyOnLoad(gameObject);
	}
}
