/*
 * Gathers the game's databases on one component so loading and saving can be driven together, and
 * resolves IDs across the item, arrow and outfit catalogues. LoadData and SaveData call each
 * database in turn except playerInfo. Server transfers pass accountInfo and the current user ID to
 * AS_MySQLFieldMethods, and the download callback forwards its message to the start-screen
 * manager.
 */
using UnityEngine;

namespace DranoDex {
	public class GlobalDatabase : MonoBehaviour {
		public GameRulesDatabase rules;
		public ItemDatabase items;
		public ArrowDatabase arrows;
		public OutfitDatabase outfits;
		public SavedCharacterDatabase characters;
		public BotDatabase bots;
		public PlayerInfoDatabase playerInfo;
		public AS_AccountInfo accountInfo = new AS_AccountInfo();
		bool dataLoaded;
		public void LoadData(){
			rules.LoadData ();
			items.LoadData ();
			arrows.LoadData ();
			outfits.LoadData ();
			characters.LoadData ();
			bots.LoadData ();
			dataLoaded = true;
		}
		public void SaveData(){
			rules.SaveData ();
			items.SaveData ();
			arrows.SaveData ();
			outfits.SaveData ();
			characters.SaveData ();
			bots.SaveData ();
		}
		public void LoadDataFromServer(){
			AS_MySQLFieldMethods.TryToDownload (accountInfo, StartScreenGlobals.globals.currentUserId, OnDataLoadedFromServer, null);
		}
		public void SaveDataToServer(){
			AS_MySQLFieldMethods.TryToUpload (accountInfo, StartScreenGlobals.globals.currentUserId, OnDataUploadedToServer, null);
		}
		public void OnDataLoadedFromServer(string msg){
            StartScreenGlobals.globals.manager.DataLoadedFromServer(msg);
        }
		public void OnDataUploadedToServer(string msg){
            

        }
		/// <summary>
		/// Loads only the three catalogues on first use, then searches items, arrows and outfits in
		/// that order, so a duplicate ID resolves to the first catalogue that holds it.
		/// </summary>
		public UIItem GetByID(int ID){
			if(!dataLoaded){
				items.LoadData ();
				arrows.LoadData ();
				outfits.LoadData ();
				dataLoaded = true;
			}
			UIItem item = items.GetByID (ID);
			if (item == null) {
				item = arrows.GetByID (ID);
			}
			if (item == null) {
				item = outfits.GetByID (ID);
			}
			return item;
		}
		public bool IsTeamGame(){
            return rules.data.gameType == GameType.CAPTURE_THE_FLAG || rules.data.gameType == GameType.TEAM_DEATHMATCH 
				|| rules.data.gameType == GameType.CHESS || rules.data.gameType == GameType.SOCCER;
		}
	}
}
