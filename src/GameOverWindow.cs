/*
 * Holds game-over text fields and toggles the stats page through ShowStats and HideStats.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverWindow : MonoBehaviour {
	public Text winner;
	public Text jems;
	public Text time;
	public Text kills;

	public GameObject StatsPage;

	public void ShowStats() {
		StatsPage.SetActive(true);
	}

	public void HideStats() {
		StatsPage.SetActive(false);
	}
}
