/*
 * Shows the current player's aim angle and power while they aim the bow, and hides the panel three
 * seconds after aiming stops.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ShotStatistics : MonoBehaviour {

	public GameObject background;
	public Text AngleText;
	public Text PowerText;
	bool lastAimState = false;
	// Use this for initialization
	void Start () {
		background.SetActive(false);
	}

	// Update is called once per frame
	void Update () {

		if (World.globals.currentPlayer)
		{
			if (World.globals.currentPlayer.AimBow)
			{
				background.SetActive(true);
			} 

			// Only the change from aiming to not aiming starts the hide timer.
			if (lastAimState && World.globals.currentPlayer.AimBow != lastAimState)
			{
				StartCoroutine(HideBackground());
			}
			lastAimState = World.globals.currentPlayer.AimBow;

			int dir = -1;
			if (World.globals.currentPlayer.facingLeft)
				dir = 1;
			// Vector3.Angle is unsigned, so the sign comes from the attack vector's y. When facing
			// right, the reference is +x: an attack vector of (1,1) gives 45 and (1,-1) gives -45.
			float angle = Vector3.Angle(Vector3.left * dir, World.globals.currentPlayer.AttackVector) * (World.globals.currentPlayer.AttackVector.y < 0 ? -1 : 1);
			float power = World.globals.currentPlayer.AttackVector.magnitude;
			// At most one decimal place is shown, e.g. 12.34 shows as "12.3" and 45 as "45".
			AngleText.text = string.Format("{0:0.#}", angle);
			PowerText.text = string.Format("{0:0.#}", power);

		}
	}

	IEnumerator HideBackground() {
		yield return new WaitForSeconds(3);
		background.SetActive(false);
	}
}
