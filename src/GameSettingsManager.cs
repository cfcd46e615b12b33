using UnityEngine;
using DranoDex;
using UnityEngine.UI;

/// <summary>
/// Mirrors the rule fields of db.data into text fields and writes back any value whose text changed
/// since the last frame.
/// </summary>
public class GameSettingsManager : MonoBehaviour {

	public GameRulesDatabase db;
	public Text numPlayers;
	public Text numBots;
	public Text numRounds;
	public Text dropRate;
	public Text numLives;

	private string lastPlayers;
	private string lastBots;
	private string lastRounds;
	private string lastDropRate;
	private string lastLives;

	// Use this for initialization
	void Start () {
		numPlayers.text = db.data.numberOfPlayers.ToString();
		numBots.text = db.data.numberOfBots.ToString();
		numRounds.text = db.data.numberOfRounds.ToString();
		dropRate.text = db.data.supplyDropRate.ToString();
		numLives.text = db.data.numberOfLives.ToString();

		// Snapshots taken after filling the fields, so the first Update writes nothing back.
		lastPlayers = numPlayers.text;
		lastBots = numBots.text;
		lastRounds = numRounds.text;
		lastDropRate = dropRate.text;
		lastLives = numLives.text;
	}
	
	// Update is called once per frame
	void Update () {
		if(lastPlayers != numPlayers.text) {
			// int.Parse throws on empty or non-numeric text, so these fields must only ever hold
			// whole numbers.
			db.data.numberOfPlayers = int.Parse(numPlayers.text);
		}
		if(lastBots != numBots.text) {
			db.data.numberOfBots = int.Parse(numBots.text);
		}
		if(lastRounds != numRounds.text) {
			db.data.numberOfRounds = int.Parse(numRounds.text);
		}
		if(lastDropRate != dropRate.text) {
			db.data.supplyDropRate = int.Parse(dropRate.text);
		}
		if(lastLives != numLives.text) {
			db.data.numberOfLives = int.Parse(numLives.text);
		}

		// Snapshots refresh every frame, so each edit is written to the database only once.
		lastPlayers = numPlayers.text;
		lastBots = numBots.text;
		lastRounds = numRounds.text;
		lastDropRate = dropRate.text;
		lastLives = numLives.text;
	}
}
