// Stand-in for the third-party package "ZPlayerPrefs" (a PlayerPrefs wrapper that encrypts keys
// and values with a password and salt), which is not in the repository. Written from the calls in
// src/StartScreenManager.cs. No encryption here: every value is stored plainly under its own key
// through UnityEngine.PlayerPrefs, so the password and salt only mark the store as initialized.
using UnityEngine;

public static class ZPlayerPrefs
{
    /// <summary>
    /// The kit derives its cipher from these. Values are not encoded here, so there is nothing to
    /// prepare; reads and writes work the same before and after.
    /// </summary>
    public static void Initialize(string password, string salt)
    {
    }

    public static int GetInt(string key) => PlayerPrefs.GetInt(key, 0);

    public static int GetInt(string key, int defaultValue) => PlayerPrefs.GetInt(key, defaultValue);

    /// <summary>
    /// The kit's form that says whether a value written by plain PlayerPrefs may be read too.
    /// Values here are always plain, so both answers read the same place.
    /// </summary>
    public static int GetInt(string key, int defaultValue, bool isDecryptionNeeded) => PlayerPrefs.GetInt(key, defaultValue);

    public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);

    public static string GetString(string key) => PlayerPrefs.GetString(key, "");

    public static string GetString(string key, string defaultValue) => PlayerPrefs.GetString(key, defaultValue);

    public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);

    public static bool HasKey(string key) => PlayerPrefs.HasKey(key);

    public static void DeleteKey(string key) => PlayerPrefs.DeleteKey(key);

    public static void Save() => PlayerPrefs.Save();
}
