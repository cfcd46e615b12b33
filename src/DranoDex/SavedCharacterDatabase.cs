/*
 * Stores player-made characters and converts them to and from a flat form with colors split into
 * float channels for binary serialization. A merge matches characters by uniqueId and keeps the
 * copy with the later modified timestamp. That timestamp is written and parsed with the invariant
 * culture, so the comparison does not depend on locale. SaveData writes the flattened list to
 * savedcharacters.dat. LoadData reads it back through the same setter, without merging or saving
 * again.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Globalization;

namespace DranoDex
{
[Serializable]
public class SavedCharacter
{
    public string uniqueId;
    public string modified;
    public string charName;
    public string teamName;
    public bool isBot;
    public Color skinColor;
    public Color hairColor;
    public Color eyeColor;
    public int[] OutfitIds;
    /// <summary>
    /// A new character gets a fresh GUID and the current time. Colors are given as byte values over
    /// 255, so each channel lies between 0 and 1. OutfitIds gets (int)OutfitLocation.COUNT slots,
    /// and teamName stays null.
    /// </summary>
    public SavedCharacter()
    {
        uniqueId = Guid.NewGuid().ToString();
        modified = DateTime.Now.ToString(CultureInfo.InvariantCulture);
        charName = "No-Name";
        hairColor = new Color(170f / 255f, 100f / 255f, 35f / 255f, 255f / 255f);
        skinColor = new Color(225f / 255f, 190f / 255f, 136f / 255f, 255f / 255f);
        eyeColor = new Color(0f, 0f, 255f / 255f, 255f / 255f);
        isBot = false;
        OutfitIds = new int[(int)OutfitLocation.COUNT];
    }
    /// <summary>
    /// Alpha is forced to 1 because the flat form keeps only RGB. OutfitIds shares the element's
    /// array instead of copying it.
    /// </summary>
    public SavedCharacter(SavedCharacterElement element)
    {
        uniqueId = element.uniqueId;
        modified = element.modified;
        skinColor.r = element.skinColorR;
        skinColor.g = element.skinColorG;
        skinColor.b = element.skinColorB;
        skinColor.a = 1f;
        hairColor.r = element.hairColorR;
        hairColor.g = element.hairColorG;
        hairColor.b = element.hairColorB;
        hairColor.a = 1f;
        eyeColor.r = element.eyeColorR;
        eyeColor.g = element.eyeColorG;
        eyeColor.b = element.eyeColorB;
        eyeColor.a = 1f;
        isBot = element.isBot;
        charName = element.charName;
        teamName = element.teamName;
        OutfitIds = element.OutfitIds;
    }
}
[CreateAssetMenuAttribute(menuName = "SavedCharacterDatabase", fileName = "SavedCharacters")]
public class SavedCharacterDatabase : ScriptableObject
{
    public SavedCharacter[] data;
    /// <summary>
    /// Builds one element per slot, in the same order. A null character becomes an element with
    /// default fields, because that constructor skips null.
    /// </summary>
    public SavedCharactersInfo GetSavedCharacterInfo()
    {
        SavedCharactersInfo info = new SavedCharactersInfo();
        info.data = new SavedCharacterElement[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            info.data[i] = new SavedCharacterElement(data[i]);
        }
        return info;
    }
    /// <summary>
    /// Null storage returns without saving. Merge first copies local characters, dropping repeats
    /// of a non-empty uniqueId. It then applies incoming characters that have both uniqueId and
    /// modified set. An incoming copy replaces the local one only when the local is missing, has no
    /// timestamp, or is strictly older; ties keep the local copy. A replaced entry is removed and
    /// the new one appended, so local [A,B] with a newer A and a new C gives [B,A',C]. An
    /// unparseable timestamp makes DateTime.Parse throw.
    /// </summary>
    public void SetSavedCharacterInfo(SavedCharactersInfo storage, bool save = true, bool merge = false)
    {
        if (storage == null)
        {
            return;
        }
        if (merge)
        {
            List<SavedCharacter> tmp = new List<SavedCharacter>();
            //add local chars
            foreach (SavedCharacter elem in data)
            {
                bool add = true;
                //add only if not existing
                foreach (SavedCharacter elem2 in tmp)
                {
                    if (elem2!=null 
                        && elem!=null 
                        && !string.IsNullOrEmpty(elem2.uniqueId)
                        && !string.IsNullOrEmpty(elem.uniqueId)
                        && elem2.uniqueId == elem.uniqueId)
                        add = false;
                }
                if (add)
                {
                    tmp.Add(elem);
                }
            }

            foreach (SavedCharacterElement storedChar in storage.data)
            {
                if (storedChar!=null
                    && !string.IsNullOrEmpty(storedChar.modified)
                    && !string.IsNullOrEmpty(storedChar.uniqueId))
                {
                    SavedCharacter existing = null;
                    foreach (SavedCharacter item in tmp)
                    {
                        if (item != null
                            && !string.IsNullOrEmpty(item.uniqueId) 
                            && item.uniqueId == storedChar.uniqueId)
                        {
                            existing = item;
                        }
                    }

                    if (existing==null
                        || string.IsNullOrEmpty(existing.modified)
                        || DateTime.Parse(existing.modified, CultureInfo.InvariantCulture) < DateTime.Parse(storedChar.modified, CultureInfo.InvariantCulture))
                    {
                        if(existing!=null)
                        {
                            tmp.Remove(existing);
                        }
                        SavedCharacter tmpEntry = new SavedCharacter(storedChar);
                        tmp.Add(tmpEntry);
                    }
                }
            }
            data = new SavedCharacter[tmp.Count];
            
            int index = 0;
            foreach (SavedCharacter elem in tmp)
            {
                data[index] = elem;
                index++;
            }
        }
        else
        {
            // Without merge, the stored list replaces the local one entirely.
            data = new SavedCharacter[storage.data.Length];
            for (int i = 0; i < storage.data.Length; i++)
            {
                data[i] = new SavedCharacter(storage.data[i]);
            }
        }
            // LoadData passes false for save, so reading the file does not write it straight back.
            if(save)
            SaveData();
    }
    public void SaveData()
    {
        // An empty or null list is never written, so any earlier file stays on disk.
        if (data == null || data.Length == 0)
            return;
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = File.Open(Application.persistentDataPath + "/savedcharacters.dat", FileMode.Create);
        formatter.Serialize(stream, GetSavedCharacterInfo());
        stream.Close();
    }
    public void LoadData()
    {
        if (File.Exists(Application.persistentDataPath + "/savedcharacters.dat"))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using FileStream stream = File.Open(Application.persistentDataPath + "/savedcharacters.dat", FileMode.Open);
            if (stream != null)
            {
                SavedCharactersInfo info = (SavedCharactersInfo)formatter.Deserialize(stream);
                // Loads through the non-merging setter, which rebuilds each SavedCharacter from
                // its flat element.
                SetSavedCharacterInfo(info, false, false);
            }
            stream.Close();
        }
    }
}
/// <summary>
/// Flat serializable copy of a SavedCharacter, with colors stored as separate R, G and B floats and
/// no alpha.
/// </summary>
[Serializable]
public class SavedCharacterElement
{
    public string uniqueId;
    public string modified;
    public string name;
    public bool isBot;
    public string charName;
    public string teamName;
    public float skinColorR;
    public float skinColorG;
    public float skinColorB;
    public float hairColorR;
    public float hairColorG;
    public float hairColorB;
    public float eyeColorR;
    public float eyeColorG;
    public float eyeColorB;
    public int[] OutfitIds;
    public SavedCharacterElement ()
    {

    }
    /// <summary>
    /// A null source leaves every field at its default.
    /// </summary>
    public SavedCharacterElement(SavedCharacter ci)
    {
        if(ci!=null)
        {
            uniqueId = ci.uniqueId;
            modified = ci.modified;
            skinColorR = ci.skinColor.r;
            skinColorG = ci.skinColor.g;
            skinColorB = ci.skinColor.b;
            hairColorR = ci.hairColor.r;
            hairColorG = ci.hairColor.g;
            hairColorB = ci.hairColor.b;
            eyeColorR = ci.eyeColor.r;
            eyeColorG = ci.eyeColor.g;
            eyeColorB = ci.eyeColor.b;
            charName = ci.charName;
            OutfitIds = ci.OutfitIds;
            isBot = ci.isBot;
            teamName = ci.teamName;
        }
    }
}
[Serializable]
public class SavedCharactersInfo
{
    public SavedCharacterElement[] data;
}
}
