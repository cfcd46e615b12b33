/*
 * ScriptableObject databases for items, outfits and player info, each saved with BinaryFormatter
 * to its own file under Application.persistentDataPath. Item and outfit tables can be replaced or
 * merged by ID from a saved snapshot. They can also be exported or imported as a list of unlocked
 * IDs, and GetByID loads from disk on first use. ItemDatabase writes to disk after each non-null
 * SetItemInfo. OutfitDatabase loads in Awake and saves in OnDestroy, and PlayerInfoDatabase saves
 * only when SaveData is called.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace DranoDex
{
[CreateAssetMenuAttribute(menuName = "ItemDatabase", fileName = "ItemInfo")]
public class ItemDatabase : ScriptableObject
{
    public ItemInfo[] data;
    public bool dataLoaded;

    /// <summary>
    /// Null input is ignored. With merge, incoming entries come first and win every ID conflict,
    /// followed by local entries whose ID is absent from the incoming set. Local {1,2,3} with
    /// incoming {2,4} gives {2,4,1,3}. Duplicate IDs within the incoming data are kept. Both paths
    /// then write the result to disk.
    /// </summary>
    public void SetItemInfo(SavedItemInfo ItemInfoDb, bool merge = false)
    {
        if (ItemInfoDb != null)
        {
            if (merge)
            {
                List<ItemInfo> tmp = new List<ItemInfo>();
                //add local ItemInfos
                foreach (ItemInfo item in data)
                {
                    bool add = false;
                    //go through incoming itemies
                    foreach (ItemInfo incomingItem in ItemInfoDb.data)
                    {
                        //does this item exist in the incoming items
                        if (item.ID == incomingItem.ID)
                        {
                            add = true;
                        }
                    }
                    if (add == false)
                    {
                        tmp.Add(item);
                    }
                }
                //copy items from ItemInfoDb
                ItemInfo[] tmpItemInfos = new ItemInfo[ItemInfoDb.data.Length + tmp.Count];
                int index = 0;
                foreach (ItemInfo a in ItemInfoDb.data)
                {
                    tmpItemInfos[index] = a;
                    index++;
                }
                //add remaining local items
                foreach (ItemInfo a in tmp)
                {
                    tmpItemInfos[index] = a;
                    index++;
                }
                data = tmpItemInfos;
            }
            else
            {
                data = ItemInfoDb.data;
            }
            SaveData();
        }
    }
    /// <summary>
    /// Counts unlocked entries first so the array has exactly that size, then fills it in table
    /// order. IDs 5, 6 and 7 with only 6 locked give {5,7}.
    /// </summary>
    public OnlineItemInfo GetOnlineItemInfo()
    {
        OnlineItemInfo info = new OnlineItemInfo();
        int count = 0;
        foreach (UIItem item in data)
        {
            if (item.Locked == false)
            {
                count++;
            }
        }
        info.unlocks = new int[count];
        int index = 0;
        foreach (UIItem item in data)
        {
            if (item.Locked == false)
            {
                info.unlocks[index] = item.ID;
                index++;
            }
        }
        return info;
    }
    /// <summary>
    /// This only unlocks. IDs not in the list keep their state, and unknown IDs are skipped. The
    /// first GetByID may load from disk, which replaces data before any flag is set.
    /// </summary>
    public void SetOnlineItemInfo(OnlineItemInfo info)
    {
        foreach(int ID in info.unlocks)
        {
            UIItem item = GetByID(ID);
            if(item!=null)
            {
                item.Locked = false;
            }
        }
    }
    /// <summary>
    /// The snapshot holds the same array reference, so edits made through it change this database.
    /// </summary>
    public SavedItemInfo GetItemInfo()
    {
        SavedItemInfo data = new SavedItemInfo();
        data.data = this.data;
        return data;
    }
    /// <summary>
    /// FileMode.Create replaces any existing file with the full current table.
    /// </summary>
    public void SaveData()
    {
        SavedItemInfo data = GetItemInfo();
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = File.Open(Application.persistentDataPath + "/savediteminfo.dat", FileMode.Create);
        formatter.Serialize(stream, data);
        stream.Close();
    }
    /// <summary>
    /// A missing file leaves data unchanged but still marks it loaded, so GetByID will not try the
    /// read again.
    /// </summary>
    public void LoadData()
    {
        if (File.Exists(Application.persistentDataPath + "/savediteminfo.dat"))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using FileStream stream = File.Open(Application.persistentDataPath + "/savediteminfo.dat", FileMode.Open);

            SavedItemInfo tmp = (SavedItemInfo)formatter.Deserialize(stream);
            data = tmp.data;
            stream.Close();
        }
        dataLoaded = true;
    }
    /// <summary>
    /// A linear scan that returns the first entry with a matching ID, or null if none matches.
    /// </summary>
    public UIItem GetByID(int ID)
    {
        if(!dataLoaded)
        {
            LoadData();
        }
        for(int i=0;i<data.Length;i++)
        {
            if(data[i].ID==ID)
            {
                return data[i];
            }
        }
        return null;
    }
}
[Serializable]
public class SavedItemInfo
{
    public ItemInfo[] data;
}
[Serializable]
public class OnlineItemInfo
{
    public int[] unlocks;
}

[Serializable]
public class OutfitElement : UIItem
{
    public OutfitLocation characterLocation;
    public string textureName;
};
/// <summary>
/// Unlike ItemDatabase, setting new data here does not write the file; saving happens through the
/// Awake load and OnDestroy save.
/// </summary>
[CreateAssetMenuAttribute(menuName = "OutFitDatabase", fileName = "OutfitElements")]
public class OutfitDatabase : ScriptableObject
{
    public OutfitElement[] data;
    private bool dataLoaded;
    void Awake()
    {
        LoadData();
    }

    void OnDestroy()
    {
        SaveData();
    }
    public void SaveData()
    {
        SavedOutfitElement data = new SavedOutfitElement();
        data.data = this.data;
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = File.Open(Application.persistentDataPath + "/savedoutfitinfo.dat", FileMode.Create);
        formatter.Serialize(stream, data);
        stream.Close();
    }
    
    /// <summary>
    /// With merge, incoming outfits are added first, skipping repeats of an ID already taken. Then
    /// local outfits are added if their ID is still absent, so incoming wins conflicts. Incoming
    /// {4,4,2} and local {1,2} give {4,2,1}. Null input leaves the table unchanged.
    /// </summary>
    public void SetOutfitElement(SavedOutfitElement element,bool merge = false)
    {
        if(element!=null)
        {
            if(merge)
            {
                List<OutfitElement> tmp = new List<OutfitElement>();
                //add incoming outfits
                foreach(OutfitElement elem in element.data)
                {
                    bool add = true;
                    //add only if not existing
                    foreach(OutfitElement elem2 in tmp)
                    {
                        if (elem.ID == elem2.ID)
                            add = false;
                    }
                    if(add)
                    {
                        tmp.Add(elem);
                    }
                }
                foreach (OutfitElement elem in data)
                {
                    bool add = true;
                    //add only if not existing
                    foreach (OutfitElement elem2 in tmp)
                    {
                        if (elem.ID == elem2.ID)
                            add = false;
                    }
                    if (add)
                    {
                        tmp.Add(elem);
                    }
                }
                data = new OutfitElement[tmp.Count];
                int index = 0;
                foreach (OutfitElement elem in tmp)
                {
                    data[index] = elem;
                    index++;
                }
            }
            else
            {
                data = element.data;
            }
        }
    }
    public SavedOutfitElement GetOutfitElement()
    {
        SavedOutfitElement data = new SavedOutfitElement();
        data.data = this.data;
        return data;
    }
    /// <summary>
    /// Uses the same two-pass count-then-fill export as GetOnlineItemInfo, over outfit entries.
    /// </summary>
    public OnlineOutfitElement GetOnlineOutfitElement()
    {
        OnlineOutfitElement info = new OnlineOutfitElement();
        int count = 0;
        foreach(UIItem item in data)
        {
            if(item.Locked == false)
            {
                count++;
            }
        }
        info.unlocks = new int[count];
        int index = 0;
        foreach(UIItem item in data)
        {
            if(item.Locked==false)
            {
                info.unlocks[index] = item.ID;
                index++;
            }
        }
        return info;
    }
    public void SetOnlineOutfitElement(OnlineOutfitElement info)
    {
        foreach(int ID in info.unlocks)
        {
            UIItem item = GetByID(ID);
            if(item!=null)
            {
                item.Locked = false;
            }
        }
    }
    /// <summary>
    /// Follows the same lazy-load rule as ItemDatabase, reading savedoutfitinfo.dat instead.
    /// </summary>
    public void LoadData()
    {
        if (File.Exists(Application.persistentDataPath + "/savedoutfitinfo.dat"))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using FileStream stream = File.Open(Application.persistentDataPath + "/savedoutfitinfo.dat", FileMode.Open);
            SavedOutfitElement tmp = (SavedOutfitElement)formatter.Deserialize(stream);
            data = tmp.data;
            stream.Close();
        }
        dataLoaded = true;
    }
    public UIItem GetByID(int ID)
    {
        if(!dataLoaded)
        {
            LoadData();
        }
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i].ID == ID)
            {
                return data[i];
            }
        }
        return null;
    }
}

[Serializable]
public class SavedOutfitElement
{
    public OutfitElement[] data;
}
[Serializable]
public class OnlineOutfitElement
{
    public int[] unlocks;
}

[Serializable]
public class PlayerInfo
{
    public string username;
    public long jems;
    public DateTime birthday;
    /// <summary>
    /// Empty arrays by default, so a newly constructed PlayerInfo has no null collections.
    /// </summary>
    public int[] unlockedLevels = new int[0];
    public string[] codesused = new string[0];
}
[CreateAssetMenuAttribute(menuName = "PlayerInfoDatabase", fileName = "PlayerInfoDatabase")]
public class PlayerInfoDatabase : ScriptableObject
{
    public PlayerInfo data;
    public void SaveData()
    {
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = File.Open(Application.persistentDataPath + "/savedplayerinfo.dat", FileMode.Create);
        formatter.Serialize(stream, data);
        stream.Close();
    }
    /// <summary>
    /// Captures the current jem count before the incoming record replaces data. With merge, if the
    /// current and last user IDs match or no last user is set (lastUserId &lt;= 0), the larger
    /// count is kept: local 120 and incoming 80 leave 120. For a different user the incoming value
    /// stands. The object passed in becomes data itself, and nothing is saved here.
    /// </summary>
    public void SetSavedPlayerInfo(PlayerInfo storage, bool merge = false)
    {
        long jemsMax = data.jems;
        if (storage != null)
        {
            data = storage;
        }
        if(merge)
        {
            int currentId = StartScreenGlobals.globals.currentUserId;
            int lastId = StartScreenGlobals.globals.lastUserId;
            bool same = (currentId == lastId || lastId <= 0);
            //decide upon using the max or transfered values
            if (same)
            {
                //use the max values (as on both devices values could be collected)
                if (jemsMax > data.jems)
                {
                    data.jems = jemsMax;
                }
            }
        }
    }
    public PlayerInfo GetSavedPlayerInfo()
    {
        return data;
    }
    /// <summary>
    /// Replaces data entirely when the file exists; otherwise data is left as it was.
    /// </summary>
    public void LoadData()
    {
        if (File.Exists(Application.persistentDataPath + "/savedplayerinfo.dat"))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using FileStream stream = File.Open(Application.persistentDataPath + "/savedplayerinfo.dat", FileMode.Open);

            data = (PlayerInfo)formatter.Deserialize(stream);

            stream.Close();
        }
    }
}
}
