/*
 * Holds the settings for a match and saves them to gamerulesinfo.dat with BinaryFormatter.
 * GameRules is the form the game edits, with players and bots as SavedCharacter. GameRulesElement
 * mirrors it field for field but uses SavedCharacterElement, and GameRulesInfo wraps it as the
 * serialized root. SaveData copies GameRules into that mirror before writing, and LoadData builds
 * a fresh GameRules from it, sizing the character arrays from the stored counts.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using UnityEngine;


namespace DranoDex {
	[Serializable]
	public class GameRules {
		public GameType gameType;
		public PlayType playType;
		public int numberOfPlayers;
		public int numberOfBots;
		public int numberOfTeams;
		public int teamSize;
		public int numberOfRounds;
		public int supplyDropRate;
		public int numberOfLives = 1;
		public int level;
		public SavedCharacter[] players;
		public SavedCharacter[] bots;
		public BotBehavior[] botBehaviors;

	}

	[CreateAssetMenu(fileName = "GameRules", menuName = "GameRulesDatabase")]
	public class GameRulesDatabase : ScriptableObject {
		public GameRules data;
		public void SaveData(){
			GameRulesInfo storage = new GameRulesInfo ();
			storage.data = new GameRulesElement (); 
			storage.data.level = data.level;
			storage.data.gameType = data.gameType;
			storage.data.playType = data.playType;
			storage.data.numberOfPlayers = data.numberOfPlayers;
			storage.data.numberOfBots = data.numberOfBots;
			storage.data.numberOfTeams = data.numberOfTeams;
			storage.data.teamSize = data.teamSize;
			storage.data.numberOfRounds = data.numberOfRounds;
			storage.data.supplyDropRate = data.supplyDropRate;
			// Both data.players and data.bots must be non-null here; the element arrays take their
			// lengths from them, not from numberOfPlayers or numberOfBots.
			storage.data.players = new SavedCharacterElement[data.players.Length];
			storage.data.bots = new SavedCharacterElement[data.bots.Length];
			// The behaviour array is written by reference, since BotBehavior is itself
			// serializable.
			storage.data.botBehaviors = data.botBehaviors;
			storage.data.numberOfLives = data.numberOfLives;
			for(int i = 0; i < data.players.Length; i++){
				storage.data.players [i] = new SavedCharacterElement (data.players [i]);
			}
			for (int i = 0; i < data.bots.Length; i++) {
				storage.data.bots [i] = new SavedCharacterElement (data.bots [i]);
			}


			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Open(Application.persistentDataPath + "/gamerulesinfo.dat", FileMode.Create);

			bf.Serialize(file, storage);
			file.Close();	
		}
		public void LoadData(){
			Debug.Log (Application.persistentDataPath);
			if (File.Exists(Application.persistentDataPath + "/gamerulesinfo.dat")) {
				BinaryFormatter bf = new BinaryFormatter();
				using FileStream file = File.Open(Application.persistentDataPath + "/gamerulesinfo.dat", FileMode.Open);


				GameRulesInfo storage = (GameRulesInfo)bf.Deserialize(file);
				// A new GameRules replaces the asset's object, so any reference held to the
				// previous data will not see the loaded values.
				data = new GameRules ();
				data.gameType = storage.data.gameType;
				data.playType = storage.data.playType;
				data.numberOfPlayers = storage.data.numberOfPlayers;
				data.numberOfBots = storage.data.numberOfBots;
				data.numberOfTeams = storage.data.numberOfTeams;
				data.teamSize = storage.data.teamSize;
				data.numberOfRounds = storage.data.numberOfRounds;
				data.supplyDropRate = storage.data.supplyDropRate;
				data.level = storage.data.level;
				// Array sizes come from the stored counts, not from the stored array lengths. With
				// numberOfPlayers 4 and two stored players, slots 2 and 3 stay null.
				data.players = new SavedCharacter[data.numberOfPlayers];
				data.bots = new SavedCharacter[data.numberOfBots];
				data.botBehaviors = new BotBehavior[data.numberOfBots];
				data.numberOfLives = storage.data.numberOfLives;


				// Each character is rebuilt from flattened colour components, setting only r, g
				// and b. OutfitIds is shared by reference with the deserialized element.
				for (int i = 0; i < data.players.Length && i < storage.data.players.Length; i++) {
					data.players [i] = new SavedCharacter ();
					data.players [i].hairColor.r = storage.data.players [i].hairColorR;
					data.players [i].hairColor.g = storage.data.players [i].hairColorG;
					data.players [i].hairColor.b = storage.data.players [i].hairColorB;

					data.players [i].skinColor.r = storage.data.players [i].skinColorR;
					data.players [i].skinColor.g = storage.data.players [i].skinColorG;
					data.players [i].skinColor.b = storage.data.players [i].skinColorB;

					data.players [i].eyeColor.r = storage.data.players [i].eyeColorR;
					data.players [i].eyeColor.g = storage.data.players [i].eyeColorG;
					data.players [i].eyeColor.b = storage.data.players [i].eyeColorB;
					data.players [i].charName = storage.data.players [i].charName;
					data.players [i].OutfitIds = storage.data.players [i].OutfitIds;

				}
				// Bots are restored only when both stored arrays exist. The loop stops at the
				// shortest of the three lengths, so each bot gets the behaviour at its own index.
				if (storage.data.bots != null && storage.data.botBehaviors != null) {
					for (int i = 0; i < data.bots.Length && i < storage.data.bots.Length && i < storage.data.botBehaviors.Length; i++) {
						data.bots [i] = new SavedCharacter ();
						data.bots [i].hairColor.r = storage.data.bots [i].hairColorR;
						data.bots [i].hairColor.g = storage.data.bots [i].hairColorG;
						data.bots [i].hairColor.b = storage.data.bots [i].hairColorB;

						data.bots [i].skinColor.r = storage.data.bots [i].skinColorR;
						data.bots [i].skinColor.g = storage.data.bots [i].skinColorG;
						data.bots [i].skinColor.b = storage.data.bots [i].skinColorB;

						data.bots [i].eyeColor.r = storage.data.bots [i].eyeColorR;
						data.bots [i].eyeColor.g = storage.data.bots [i].eyeColorG;
						data.bots [i].eyeColor.b = storage.data.bots [i].eyeColorB;
						data.bots [i].charName = storage.data.bots [i].charName;
						data.bots [i].OutfitIds = storage.data.bots [i].OutfitIds;
						data.botBehaviors [i] = storage.data.botBehaviors [i];

					}
				}

				file.Close();
			}
		}




	}
	/// <summary>
	/// File-side mirror of GameRules. Any field not copied in SaveData and LoadData is not
	/// persisted, so keep the three in step.
	/// </summary>
	[Serializable]
	class GameRulesElement {
		public GameType gameType;
		public PlayType playType;
		public int numberOfPlayers;
		public int numberOfBots;
		public int numberOfTeams;
		public int teamSize;
		public int numberOfRounds;
		public int supplyDropRate;
		public int numberOfLives = 1;
		public int level;
		public SavedCharacterElement[] players;
		public SavedCharacterElement[] bots;
		public BotBehavior[] botBehaviors;
	}
	/// <summary>
	/// Root object passed to BinaryFormatter, which is why LoadData casts the deserialized result
	/// to this type.
	/// </summary>
	[Serializable]
	class GameRulesInfo {

		public GameRulesElement data;
	}
}
