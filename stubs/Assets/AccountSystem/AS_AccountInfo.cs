// Stand-in for the third-party "Account System" kit (AS_* types: accounts with custom data on a MySQL
// server), which is not in the repository: AS_AccountInfo, the account data that
// src/DranoDex/GlobalDatabase.cs hands to AS_MySQLFieldMethods for upload and download. In the kit
// its custom part is what the game keeps on the server; here that is what the game's databases hand
// out and take back for it (their Get/SetOnline* and Get/SetSavedPlayerInfo members): the player's
// gems and used codes, and the arrows, items and outfit pieces the player has unlocked.
using System;
using DranoDex;

[Serializable]
public class AS_AccountInfo
{
    public PlayerInfo player;
    public OnlineArrowInfo arrows;
    public OnlineItemInfo items;
    public OnlineOutfitElement outfits;

    /// <summary>Takes the account's data from the game's databases, before an upload.</summary>
    internal void ReadFrom(GlobalDatabase db)
    {
        player = db.playerInfo.GetSavedPlayerInfo();
        arrows = db.arrows.GetOnlineArrowInfo();
        items = db.items.GetOnlineItemInfo();
        outfits = db.outfits.GetOnlineOutfitElement();
    }

    /// <summary>Hands downloaded data to the game's databases, the player's merged with what this device holds.</summary>
    internal void WriteTo(GlobalDatabase db)
    {
        db.playerInfo.SetSavedPlayerInfo(player, true);
        db.arrows.SetOnlineArrowInfo(arrows);
        db.items.SetOnlineItemInfo(items);
        db.outfits.SetOnlineOutfitElement(outfits);
    }
}
