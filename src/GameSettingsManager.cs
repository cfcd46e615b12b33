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
		if(lastPlayers != numPlayers.text && int.TryParse(numPlayers.text, out int players)) {
			// Text that is not a whole number (a field cleared or mistyped while editing) writes
			// nothing, so the rule keeps its value until a number is typed.
			db.data.numberOfPlayers = players;
		}
		if(lastBots != numBots.text && int.TryParse(numBots.text, out int bots)) {
			db.data.numberOfBots = bots;
		}
		if(lastRounds != numRounds.text && int.TryParse(numRounds.text, out int rounds)) {
			db.data.numberOfRounds = rounds;
		}
		if(lastDropRate != dropRate.text && int.TryParse(dropRate.text, out int rate)) {
			db.data.supplyDropRate = rate;
		}
		if(lastLives != numLives.text && int.TryParse(numLives.text, out int lives)) {
			db.data.numberOfLives = lives;
		}

		// Snapshots refresh every frame, so each edit is written to the database only once.
		lastPlayers = numPlayers.text;
		lastBots = numBots.text;
		lastRounds = numRounds.text;
		lastDropRate = dropRate.text;
		lastLives = numLives.text;
	}
}
