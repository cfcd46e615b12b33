using System.IO;
using DranoDex;
using UnityEngine;

/// <summary>The ScriptableObject database assets, read from src/Data/*.json into the real DranoDex classes.
/// Like Unity's assets they are made once and outlive scene loads.</summary>
public static class GameAssets
{
	public static GameRulesDatabase rules;
	public static ItemDatabase items;
	public static ArrowDatabase arrows;
	public static OutfitDatabase outfits;
	public static SavedCharacterDatabase characters;
	public static BotDatabase bots;
	public static PlayerInfoDatabase playerInfo;
	public static InAppPurchaseDatabase purchases;

	public static void Load()
	{
		rules = Read<GameRulesDatabase>("GameRules");
		items = Read<ItemDatabase>("ItemInfo");
		arrows = Read<ArrowDatabase>("ArrowInfo");
		outfits = Read<OutfitDatabase>("OutfitElements");
		characters = Read<SavedCharacterDatabase>("SavedCharacters");
		bots = Read<BotDatabase>("Bots");
		playerInfo = Read<PlayerInfoDatabase>("PlayerInfoDatabase");
		purchases = Read<InAppPurchaseDatabase>("InAppPurchase");
	}

	static T Read<T>(string asset) where T : ScriptableObject
	{
		T db = JsonUtility.FromJson<T>(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Data", asset + ".json")));
		db.name = asset;
		return db;
	}

	/// <summary>A GlobalDatabase component holding the assets, as the scenes' inspectors would set it.</summary>
	public static GlobalDatabase AddGlobalDatabase(GameObject go)
	{
		GlobalDatabase db = go.AddComponent<GlobalDatabase>();
		db.rules = rules; db.items = items; db.arrows = arrows; db.outfits = outfits;
		db.characters = characters; db.bots = bots; db.playerInfo = playerInfo;
		return db;
	}
}
