// Stand-in for the third-party "Account System" kit (AS_* types), which is not in the repository:
// AS_MySQLFieldMethods, which in the kit uploads and downloads an account's custom data to its
// server. There is no server here: each account's data (see AS_AccountInfo) is a JSON file in a local
// account store, the folder "accounts" under Application.persistentDataPath. The kit answers through a
// callback once its request is done; so does this stand-in, on the next frame, after the caller has returned.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DranoDex;
using UnityEngine;

public static class AS_MySQLFieldMethods
{
    /// <summary>Hands the account's stored data to the game's databases, then calls back. An account with
    /// nothing stored yet has the defaults: no gems, codes or unlocks of its own.</summary>
    public static void TryToDownload(AS_AccountInfo accountInfo, int accountId, Action<string> callback, string storeFolder)
    {
        string path = AccountPath(accountId);
        JsonUtility.FromJson<AS_AccountInfo>(File.Exists(path) ? File.ReadAllText(path) : "{}").WriteTo(Owner(accountInfo));
        AS_CallbackRunner.Later(callback, "Downloaded the data of account " + accountId);
    }

    /// <summary>Stores the account's data, taken from the game's databases, then calls back.</summary>
    public static void TryToUpload(AS_AccountInfo accountInfo, int accountId, Action<string> callback, string storeFolder)
    {
        accountInfo.ReadFrom(Owner(accountInfo));
        File.WriteAllText(AccountPath(accountId), JsonUtility.ToJson(accountInfo));
        AS_CallbackRunner.Later(callback, "Uploaded the data of account " + accountId);
    }

    static GlobalDatabase Owner(AS_AccountInfo accountInfo) =>
        UnityEngine.Object.FindObjectsOfType<GlobalDatabase>().First(db => db.accountInfo == accountInfo);

    /// <summary>The local account store's folder.</summary>
    public static string Folder()
    {
        string folder = Path.Combine(Application.persistentDataPath, "accounts");
        Directory.CreateDirectory(folder);
        return folder;
    }

    static string AccountPath(int accountId) => Path.Combine(Folder(), "account_" + accountId + ".json");
}

/// <summary>Calls the account system's callbacks on the next frame, as a finished web request would.</summary>
internal sealed class AS_CallbackRunner : MonoBehaviour
{
    static AS_CallbackRunner instance;
    readonly List<(Action<string> callback, string message)> due = new List<(Action<string>, string)>();

    internal static void Later(Action<string> callback, string message)
    {
        if (callback == null) return;
        if (instance == null)
        {
            GameObject go = new GameObject("AS_AccountSystem");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<AS_CallbackRunner>();
        }
        instance.due.Add((callback, message));
    }

    void Update()
    {
        var now = due.ToArray();
        due.Clear();
        foreach (var entry in now) entry.callback(entry.message);
    }
}
