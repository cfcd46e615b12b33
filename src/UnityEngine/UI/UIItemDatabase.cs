/*
 * A ScriptableObject that holds an array of item infos, finds entries by array index or by ID, and
 * saves them to or loads them from a JSON file in the persistent data path.
 */
using System;
using System.IO;
using UnityEngine;

namespace UnityEngine.UI {
public class UIItemDatabase : ScriptableObject {
    public UIItemInfo[] items;

    /// <summary>
    /// An index outside the array throws.
    /// </summary>
    public UIItemInfo Get(int index) { return items[index]; }

    /// <summary>
    /// A linear scan that returns the first item with a matching ID, or null if none matches.
    /// </summary>
    public UIItemInfo GetByID(int ID) {
        for (int i = 0; i < items.Length; i++) {
            if (items[i].ID == ID) {
                return items[i];
            }
        }
        return null;
    }

    public void SaveData() {
        UIItemDatabaseStorage storage = new UIItemDatabaseStorage();
        storage.items = items;
        File.WriteAllText(Application.persistentDataPath + "/uiiteminfo.dat",
                          JsonUtility.ToJson(storage));
    }

    public void LoadData() {
        if (File.Exists(Application.persistentDataPath +
                        "/uiiteminfo.dat")) {
            UIItemDatabaseStorage storage =
                JsonUtility.FromJson<UIItemDatabaseStorage>(
                    File.ReadAllText(Application.persistentDataPath +
                                     "/uiiteminfo.dat"));
            // Replaces the whole array, and the array stays unchanged when the file is missing.
            items = storage.items;
        }
    }
}

/// <summary>
/// A wrapper class is used because JsonUtility cannot serialize a bare top-level array.
/// </summary>
[Serializable]
class UIItemDatabaseStorage {
    public UIItemInfo[] items;
}
} // namespace UnityEngine.UI
