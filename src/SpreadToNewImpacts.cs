using UnityEngine;

/// <summary>
/// Has no behaviour. It is only a marker component.
/// </summary>
public class SpreadToNewImpacts : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
