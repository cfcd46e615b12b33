/*
 * Keeps the arrow catalogue as an ArrowInfo array on a ScriptableObject asset and saves it with
 * BinaryFormatter to savedarrowinfo.dat under Application.persistentDataPath. GetByID loads that
 * file on its first call, so callers can look arrows up without calling LoadData first; if the
 * file is absent, the array set on the asset stays in use. Unlock state travels separately as a
 * list of IDs: GetOnlineArrowInfo collects the unlocked IDs and SetOnlineArrowInfo clears Locked
 * for each one it finds. SetSavedArrowInfo replaces or merges the array and then writes it
 * straight back to disk.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

namespace DranoDex {
	[CreateAssetMenu(fileName = "ArrowInfo", menuName = "ArrowDatabase")]
	public class ArrowDatabase : ScriptableObject {
		public ArrowInfo[] data;
		/// <summary>
		/// LoadData sets this even when no file exists, so GetByID triggers the disk read only
		/// once.
		/// </summary>
		bool dataLoaded = false;
		/// <summary>
		/// This only unlocks: arrows whose IDs are not in info keep their current Locked value, and
		/// unknown IDs are skipped.
		/// </summary>
		public void SetOnlineArrowInfo(OnlineArrowInfo info){
			foreach (int ID in info.unlocks) {
				UIItem item = GetByID (ID);
				if (item != null) {
				
					item.Locked = false;
				}
			}
		}
		public OnlineArrowInfo GetOnlineArrowInfo(){
			OnlineArrowInfo info = new OnlineArrowInfo ();
			// Uses two passes: the first counts unlocked arrows to size the array exactly, and the
			// second fills it in data order.
			int unlocks = 0;
			foreach (ArrowInfo arrow in data) {
				if (!arrow.Locked) {
					unlocks++;
				}
			}
			info.unlocks = new int[unlocks];
			int i = 0;
			foreach (ArrowInfo arrow in data) {
				if (!arrow.Locked) {
					info.unlocks [i] = arrow.ID;
					i++;
				}
			}
			return info;
		}
		public SavedArrowInfo GetSavedArrowInfo(){
			SavedArrowInfo info = new SavedArrowInfo ();
			// Hands over the same array reference, so the wrapper sees any later changes to its
			// elements.
			info.data = data;

			return info;
		}
		public void SetSavedArrowInfo(SavedArrowInfo storage, bool merge = false){ if (storage != null) {
				// Merge keeps every stored entry and appends the local entries whose ID is absent
				// from storage. For example, local IDs {1,2,3} and stored {2,5} give {2,5,1,3},
				// and the stored copy of 2 wins.
				if (merge) {
					List<ArrowInfo> unadded = new List<ArrowInfo> ();
					foreach (ArrowInfo arrow in data) {
						bool exists = false;
						foreach (ArrowInfo storedArrow in storage.data) {
							if (arrow.ID == storedArrow.ID) {
								exists = true;
							}
						}
						if (!exists) {
							unadded.Add (arrow);
						}
					}

					ArrowInfo[] newArrows = new ArrowInfo[storage.data.Length + unadded.Count];
					int index = 0;
					foreach (ArrowInfo arrow in storage.data) {
						newArrows [index] = arrow;
						index++;
					}
					foreach (ArrowInfo arrow in unadded) {
						newArrows [index] = arrow;
						index++;
					}
					data = newArrows;
				} else {
					data = storage.data;
				}
				// Persists the result immediately; a null storage skips both the update and the
				// write.
				SaveData ();
			
			}

		}
		public void SaveData(){
			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Open(Application.persistentDataPath + "/savedarrowinfo.dat", FileMode.Create);

			bf.Serialize(file, GetSavedArrowInfo());
			file.Close();
		}
		public void LoadData(){
			if (File.Exists(Application.persistentDataPath + "/savedarrowinfo.dat")) {
				BinaryFormatter bf = new BinaryFormatter();
				using FileStream file = File.Open(Application.persistentDataPath + "/savedarrowinfo.dat", FileMode.Open);


				SavedArrowInfo storage = (SavedArrowInfo)bf.Deserialize(file);

				// Replaces the asset's array wholesale, so entries that exist on the asset but not
				// in the file are dropped, unlike in the merge path of SetSavedArrowInfo.
				data = storage.data;
				file.Close();
			}
			dataLoaded = true;
		}
		/// <summary>
		/// Linear search that returns the first entry with a matching ID, or null.
		/// </summary>
		public UIItem GetByID(int ID){
			if (!dataLoaded) {
				LoadData ();
			}
			for (int i = 0; i < data.Length; i++) {
				if (data [i].ID == ID) {
					return data [i];
				}
			}
			return null;
		}
	}
	[Serializable]
	public class SavedArrowInfo{
		public ArrowInfo[] data;
	}
	[Serializable]
	public class OnlineArrowInfo{
		public int[] unlocks;
	}
}
