/*
 * Stores bot appearances and behaviour tuning on a ScriptableObject and round-trips them through
 * savedbots.dat with BinaryFormatter. Appearances are held as SavedCharacter at runtime but
 * written as SavedCharacterElement, so GetSavedBotInfo and SetSavedBotInfo convert them element by
 * element in opposite directions. The BotBehavior array is stored as is. LoadData reads the file
 * and hands it to SetSavedBotInfo, which leaves the current arrays untouched when the stored data
 * is empty.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace DranoDex {
	[Serializable]
	public class BotBehavior {
		public string description;
		public float aimAccuracy;
		public float powerAccuracy;
		public float reSupplyTendency;
		public float aggressionTendency;
		public float safetyTendency;
		public float attackClosestTendency;
		public float holdGrudgeTendency;
		public float trapTendency;
		public string SpecialWeapon = string.Empty;
		public string SpecialItem = string.Empty;
	}
	[CreateAssetMenu(fileName = "Bots", menuName = "BotDatabase")]
	public class BotDatabase : ScriptableObject {
		public SavedCharacter[] botAppearance;
		public BotBehavior[] botBehaviors;
		public void SaveData(){
			// Nothing is written unless both arrays have entries, so an existing file is kept when
			// the asset is empty.
			if (botAppearance != null && botAppearance.Length > 0 && botBehaviors != null && botBehaviors.Length > 0) {
			
				
				BinaryFormatter bf = new BinaryFormatter();
				FileStream file = File.Open(Application.persistentDataPath + "/savedbots.dat", FileMode.Create);
				bf.Serialize(file, GetSavedBotInfo());
				file.Close();
			}
		}
	
		public void LoadData(){
			if (File.Exists(Application.persistentDataPath + "/savedbots.dat")) {
				Debug.Log (Application.persistentDataPath);
				BinaryFormatter bf = new BinaryFormatter();
				using FileStream file = File.Open(Application.persistentDataPath + "/savedbots.dat", FileMode.Open);

				if (file != null) {
					SavedBotsElements storage = (SavedBotsElements)bf.Deserialize(file);
					SetSavedBotInfo (storage, false);
				}



				file.Close();
			}


		}

		public void SetSavedBotInfo(SavedBotsElements storage, bool merge){
			// Null storage, or an empty outfit or behaviour list, is ignored; the two lists need
			// not have equal lengths.
			if (storage == null || storage.outfits.Length < 1 || storage.behaviors.Length < 1) {
				return;
			}
			// Adopts the stored behaviour array by reference, while the outfits are rebuilt as new
			// SavedCharacter objects.
			botBehaviors = storage.behaviors;
			botAppearance = new SavedCharacter[storage.outfits.Length];

			for (int i = 0; i < botAppearance.Length; i++) {
				botAppearance [i] = new SavedCharacter (storage.outfits [i]);
			}




		}
		public SavedBotsElements GetSavedBotInfo(){
			SavedBotsElements element = new SavedBotsElements ();
			element.outfits = new SavedCharacterElement[botAppearance.Length];
			for (int i = 0; i < element.outfits.Length; i++) {
				element.outfits [i] = new SavedCharacterElement (botAppearance [i]);
			}
			element.behaviors = botBehaviors;


			return element;

		}

	}
	[Serializable]
	public class SavedBotsElements{
		public SavedCharacterElement[] outfits;
		public BotBehavior[] behaviors;
	}
}
