// Stand-in for the third-party "Account System" kit (AS_* types), which is not in the repository:
// AS_MySQLFieldMethods, which in the kit uploads and downloads an account's custom fields to a MySQL
// server through web scripts. Written from the calls in src/DranoDex/GlobalDatabase.cs. There is no
// server here: accounts live in a local account store, a folder under Application.persistentDataPath
// ("accounts": accounts.json lists the accounts, account_<id>.json holds each one's fields). The kit
// answers through callbacks once its request is done; so does this stand-in, on the next frame
// update, after the caller has returned.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

public static class AS_MySQLFieldMethods
{
    /// <summary>
    /// Reads the account's stored fields into accountInfo (none stored yet: the fields are left
    /// empty), then calls back with a message; a failure's message starts with "Error:".
    /// storeFolder: the account store's folder; null for the default one.
    /// </summary>
    public static void TryToDownload(AS_AccountInfo accountInfo, int accountId, Action<string> callback, string storeFolder = null)
    {
        string message;
        try
        {
            if (accountInfo == null)
            {
                message = "Error: no account info to download into.";
            }
            else if (accountId <= 0)
            {
                message = "Error: no account is signed in.";
            }
            else
            {
                AS_MySQLField[] fields = AS_LocalAccountStore.ReadFields(storeFolder, accountId);
                if (fields == null)
                {
                    accountInfo.fields = new AS_MySQLField[0];
                    message = "Account " + accountId + " has no stored data yet.";
                }
                else
                {
                    accountInfo.fields = fields;
                    message = "Downloaded " + fields.Length + " field(s) of account " + accountId + ".";
                }
            }
        }
        catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
        {
            message = "Error: could not read account " + accountId + ": " + e.Message;
        }
        AS_CallbackRunner.Later(callback, message);
    }

    /// <summary>
    /// Writes accountInfo's fields as the account's stored data, then calls back with a message; a
    /// failure's message starts with "Error:". storeFolder: the account store's folder; null for the default one.
    /// </summary>
    public static void TryToUpload(AS_AccountInfo accountInfo, int accountId, Action<string> callback, string storeFolder = null)
    {
        string message;
        try
        {
            if (accountInfo == null)
            {
                message = "Error: no account info to upload.";
            }
            else if (accountId <= 0)
            {
                message = "Error: no account is signed in.";
            }
            else
            {
                AS_LocalAccountStore.WriteFields(storeFolder, accountId, accountInfo.fields ?? new AS_MySQLField[0]);
                message = "Uploaded the data of account " + accountId + ".";
            }
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
        {
            message = "Error: could not write account " + accountId + ": " + e.Message;
        }
        AS_CallbackRunner.Later(callback, message);
    }
}

/// <summary>
/// The local account store: the account list (user names, salted password hashes, remembered
/// sign-in) and each account's fields, as JSON files in one folder.
/// </summary>
internal static class AS_LocalAccountStore
{
    internal class AccountRecord
    {
        public int id;
        public string username = "";
        public string passwordSalt = "";
        public string passwordHash = "";
        // Hash of the token kept on this device when the user chose to stay signed in; empty otherwise.
        public string rememberHash = "";
    }

    internal class AccountList
    {
        public List<AccountRecord> accounts = new List<AccountRecord>();
    }

    class FieldsFile
    {
        public List<AS_MySQLField> fields = new List<AS_MySQLField>();
    }

    const int HashIterations = 100000;

    static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

    internal static string Folder(string storeFolder)
    {
        string folder = string.IsNullOrEmpty(storeFolder) ? Path.Combine(Application.persistentDataPath, "accounts") : storeFolder;
        Directory.CreateDirectory(folder);
        return folder;
    }

    static string FieldsPath(string storeFolder, int accountId) => Path.Combine(Folder(storeFolder), "account_" + accountId + ".json");

    static string ListPath(string storeFolder) => Path.Combine(Folder(storeFolder), "accounts.json");

    internal static AS_MySQLField[] ReadFields(string storeFolder, int accountId)
    {
        string path = FieldsPath(storeFolder, accountId);
        if (!File.Exists(path))
        {
            return null;
        }
        FieldsFile file = JsonSerializer.Deserialize<FieldsFile>(File.ReadAllText(path), Json);
        return file?.fields?.ToArray() ?? new AS_MySQLField[0];
    }

    internal static void WriteFields(string storeFolder, int accountId, AS_MySQLField[] fields)
    {
        FieldsFile file = new FieldsFile();
        foreach (AS_MySQLField field in fields)
        {
            if (field != null)
            {
                file.fields.Add(field);
            }
        }
        WriteAtomically(FieldsPath(storeFolder, accountId), JsonSerializer.Serialize(file, Json));
    }

    internal static AccountList ReadList(string storeFolder)
    {
        string path = ListPath(storeFolder);
        if (!File.Exists(path))
        {
            return new AccountList();
        }
        AccountList list = JsonSerializer.Deserialize<AccountList>(File.ReadAllText(path), Json);
        if (list == null || list.accounts == null)
        {
            return new AccountList();
        }
        return list;
    }

    internal static void WriteList(string storeFolder, AccountList list)
    {
        WriteAtomically(ListPath(storeFolder), JsonSerializer.Serialize(list, Json));
    }

    internal static AccountRecord FindByName(AccountList list, string username)
    {
        foreach (AccountRecord record in list.accounts)
        {
            if (string.Equals(record.username, username, StringComparison.OrdinalIgnoreCase))
            {
                return record;
            }
        }
        return null;
    }

    /// <summary>
    /// Signs in: an unknown user name makes a new account with this password; a known one must
    /// give its password. Returns the account, or null (with the reason in message).
    /// </summary>
    internal static AccountRecord SignIn(string storeFolder, string username, string password, out string message)
    {
        AccountList list = ReadList(storeFolder);
        AccountRecord record = FindByName(list, username);
        if (record == null)
        {
            int next = 1;
            foreach (AccountRecord r in list.accounts)
            {
                next = Math.Max(next, r.id + 1);
            }
            byte[] salt = RandomNumberGenerator.GetBytes(16);
            record = new AccountRecord
            {
                id = next,
                username = username,
                passwordSalt = Convert.ToBase64String(salt),
                passwordHash = Convert.ToBase64String(HashPassword(password, salt)),
            };
            list.accounts.Add(record);
            WriteList(storeFolder, list);
            message = "Created account " + record.id + " for " + username + ".";
            return record;
        }

        byte[] expected = Convert.FromBase64String(record.passwordHash);
        byte[] given = HashPassword(password, Convert.FromBase64String(record.passwordSalt));
        if (!CryptographicOperations.FixedTimeEquals(expected, given))
        {
            message = "Wrong password for " + username + ".";
            return null;
        }
        message = "Signed in as " + record.username + " (account " + record.id + ").";
        return record;
    }

    /// <summary>Remembers the sign-in on this device: returns a new token (to keep on the device) and stores only its hash.</summary>
    internal static string Remember(string storeFolder, int accountId)
    {
        AccountList list = ReadList(storeFolder);
        foreach (AccountRecord record in list.accounts)
        {
            if (record.id == accountId)
            {
                string token = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
                record.rememberHash = HashToken(token);
                WriteList(storeFolder, list);
                return token;
            }
        }
        return null;
    }

    /// <summary>Forgets the remembered sign-in of the account.</summary>
    internal static void Forget(string storeFolder, int accountId)
    {
        AccountList list = ReadList(storeFolder);
        foreach (AccountRecord record in list.accounts)
        {
            if (record.id == accountId && record.rememberHash != "")
            {
                record.rememberHash = "";
                WriteList(storeFolder, list);
            }
        }
    }

    /// <summary>The account whose remembered sign-in matches the user name and token, or null.</summary>
    internal static AccountRecord Recall(string storeFolder, string username, string token)
    {
        if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(token))
        {
            return null;
        }
        AccountRecord record = FindByName(ReadList(storeFolder), username);
        if (record == null || string.IsNullOrEmpty(record.rememberHash))
        {
            return null;
        }
        byte[] expected = Encoding.ASCII.GetBytes(record.rememberHash);
        byte[] given = Encoding.ASCII.GetBytes(HashToken(token));
        return CryptographicOperations.FixedTimeEquals(expected, given) ? record : null;
    }

    static byte[] HashPassword(string password, byte[] salt) =>
        Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password ?? ""), salt, HashIterations, HashAlgorithmName.SHA256, 32);

    static string HashToken(string token) => Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(token)));

    static void WriteAtomically(string path, string text)
    {
        string temp = path + ".tmp";
        File.WriteAllText(temp, text);
        File.Move(temp, path, true);
    }
}

/// <summary>Calls the account system's callbacks on the next frame update, as a finished web request would.</summary>
internal sealed class AS_CallbackRunner : MonoBehaviour
{
    static AS_CallbackRunner instance;

    readonly List<KeyValuePair<Action<string>, string>> due = new List<KeyValuePair<Action<string>, string>>();

    internal static void Later(Action<string> callback, string message)
    {
        if (message.StartsWith("Error:", StringComparison.Ordinal))
        {
            Debug.LogWarning("Account system: " + message);
        }
        if (callback == null)
        {
            return;
        }
        if (instance == null)
        {
            GameObject go = new GameObject("AS_AccountSystem");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<AS_CallbackRunner>();
        }
        instance.due.Add(new KeyValuePair<Action<string>, string>(callback, message));
    }

    void Update()
    {
        if (due.Count == 0)
        {
            return;
        }
        var now = due.ToArray();
        due.Clear();
        foreach (var entry in now)
        {
            entry.Key(entry.Value);
        }
    }
}
