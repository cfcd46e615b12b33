// Stand-in for the third-party "Account System" kit (AS_* types: MySQL-backed accounts with custom
// fields), which is not in the repository: AS_AccountInfo, the account data that
// src/DranoDex/GlobalDatabase.cs hands to AS_MySQLFieldMethods for upload and download, and the
// AS_MySQLField entries it holds. The field types are the kit's AS_MySQLFieldType (src/AS_Enums.cs).
using System;

/// <summary>One custom field of an account: a name and its value as text.</summary>
[Serializable]
public class AS_MySQLField
{
    public string name;
    public string stringValue;
    public AS_MySQLFieldType type;

    public AS_MySQLField()
    {
        name = "";
        stringValue = "";
        type = AS_MySQLFieldType.LongText;
    }

    public AS_MySQLField(string name, string stringValue, AS_MySQLFieldType type)
    {
        this.name = name ?? "";
        this.stringValue = stringValue ?? "";
        this.type = type;
    }
}

/// <summary>The custom data of one account, as the account store keeps it.</summary>
[Serializable]
public class AS_AccountInfo
{
    /// <summary>The account's custom fields, by name (no two with the same name).</summary>
    public AS_MySQLField[] fields = new AS_MySQLField[0];

    /// <summary>The value of the named field, or null when the account has no such field.</summary>
    public string GetFieldValue(string fieldName)
    {
        AS_MySQLField field = Find(fieldName);
        return field != null ? field.stringValue : null;
    }

    /// <summary>Sets the named field, adding it when missing.</summary>
    public void SetFieldValue(string fieldName, string value, AS_MySQLFieldType type = AS_MySQLFieldType.LongText)
    {
        AS_MySQLField field = Find(fieldName);
        if (field == null)
        {
            AS_MySQLField[] grown = new AS_MySQLField[(fields ?? new AS_MySQLField[0]).Length + 1];
            if (fields != null)
            {
                Array.Copy(fields, grown, fields.Length);
            }
            field = new AS_MySQLField(fieldName, value, type);
            grown[grown.Length - 1] = field;
            fields = grown;
            return;
        }
        field.stringValue = value ?? "";
        field.type = type;
    }

    AS_MySQLField Find(string fieldName)
    {
        if (fields == null)
        {
            return null;
        }
        foreach (AS_MySQLField field in fields)
        {
            if (field != null && field.name == fieldName)
            {
                return field;
            }
        }
        return null;
    }
}
