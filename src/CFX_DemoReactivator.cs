/*
 * Deactivates and reactivates this object every TimeDelayToReactivate seconds, so its effects
 * replay.
 */
using UnityEngine;


public class CFX_DemoReactivator: MonoBehaviour 
{

    public float TimeDelayToReactivate = 3.0f;

    void Start () 
    {
        InvokeRepeating("Reactivate", TimeDelayToReactivate, TimeDelayToReactivate);
    }
	
	private void Reactivate() 
    {
        gameObject.SetActive(false);
        gameObject.SetActive(true);
	}
    
}
