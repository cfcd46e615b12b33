/*
 * Keeps a list of purchase offers as a Unity asset and saves it to, or loads it from, a JSON file
 * in the app's persistent data folder. SaveData writes the current array, and LoadData replaces it
 * only when the file exists and parses.
 */
using UnityEngine;
using System;
using System.IO;

namespace DranoDex
{
    [CreateAssetMenu(fileName = "InAppPurchase", menuName = "InAppPurchaseDatabase")]
    public class InAppPurchaseDatabase : ScriptableObject
    {
        private bool used;
        public PurchaseOffer[] data;

        public void SaveData()
        {
            // JsonUtility cannot serialize a top-level array, so the array is wrapped in a
            // serializable object.
            SavedPurchaseOffer savedPurchaseOffer = new SavedPurchaseOffer();
            savedPurchaseOffer.data = data;

            File.WriteAllText(Application.persistentDataPath + "/savedpurchaseoffer.dat", JsonUtility.ToJson(savedPurchaseOffer));
        }

        public void LoadData()
        {
            if (File.Exists(Application.persistentDataPath + "/savedpurchaseoffer.dat"))
            {
                string json = File.ReadAllText(Application.persistentDataPath + "/savedpurchaseoffer.dat");
                SavedPurchaseOffer savedPurchaseOffer = null;
                try
                {
                    savedPurchaseOffer = JsonUtility.FromJson<SavedPurchaseOffer>(json);
                }
                catch (ArgumentException)
                {
                }
                // Malformed JSON throws ArgumentException, which is caught, so a bad file leaves
                // data unchanged rather than setting it to null.
                if (savedPurchaseOffer != null)
                {
                    data = savedPurchaseOffer.data;
                }
            }
        }
    }

    [System.Serializable]
    class SavedPurchaseOffer
    {
        public PurchaseOffer[] data;
    }
}
