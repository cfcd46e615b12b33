using UnityEngine;

public class TimerManager : MonoBehaviour {

	private bool waitingOnPlayer = true;
	Animator anim;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	}



	
	/// <summary>
	/// percent is passed straight to the Animator's "TimeLeft" float.
	/// </summary>
	public void SetTimeLeft( float percent ) {
		

		anim.SetFloat("TimeLeft", percent);
	}

	public void ResetTimer()
	{
		anim.SetTrigger("ReadyPlayer");
	}

	/// <summary>
	/// Only the first entry in allPlayers is told. Nothing happens when the list is empty.
	/// </summary>
	public void TimeUp()
	{
		if (World.globals.allPlayers.Length > 0)
		{
			World.globals.allPlayers[0].TimeUp();
		}
	}
}
