// Stand-in for the third-party "Account System" kit (AS_* types: accounts with custom fields on a
// MySQL server), which is not in the repository: AS_AccountInfo, the account data that
// src/DranoDex/GlobalDatabase.cs hands to AS_MySQLFieldMethods for upload and download.
using System;

/// <summary>One custom field of an account: a name and its value as text.</summary>
[Serializable]
public class AS_MySQLField
{
    public string name;
    public string stringValue;
    public AS_MySQLFieldType type;
}

/// <summary>The custom data of one account.</summary>
[Serializable]
public class AS_AccountInfo
{
    public AS_MySQLField[] fields = new AS_MySQLField[0];
}
