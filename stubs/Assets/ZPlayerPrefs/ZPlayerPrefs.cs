// Stand-in for the third-party package "ZPlayerPrefs" (a PlayerPrefs wrapper that encrypts keys
// and values with a password and salt), which is not in the repository. Written from the calls in
// src/StartScreenManager.cs. No encryption here: every value is stored plainly under its own key
// through UnityEngine.PlayerPrefs, so Initialize has nothing to prepare.
using UnityEngine;

public static class ZPlayerPrefs
{
    public static void Initialize(string password, string salt)
    {
    }

    public static int GetInt(string key) => PlayerPrefs.GetInt(key, 0);

    // isDecryptionNeeded: values here are always plain.
    public static int GetInt(string key, int defaultValue, bool isDecryptionNeeded) => PlayerPrefs.GetInt(key, defaultValue);

    public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);

    public static string GetString(string key) => PlayerPrefs.GetString(key, "");

    public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
}
