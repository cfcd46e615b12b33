/*
 * Each database type is filled, saved, and then read back through a second, separate instance, so
 * every value checked has come back from storage rather than from a shared object. The second case
 * checks that an item lookup on the global database prefers the saved items to the ones assigned
 * in memory, and does not write those in-memory ones back. The third case checks that merging a
 * stored character into the character database keeps the newer entry even when the older one was
 * built under a different culture.
 */
using System.Globalization;
using DranoDex;
using UnityEngine;
using Xunit;

public class DatabaseTests : GameTest
{
	/// <summary>
	/// A new instance per call holds none of the values set on another, which the load half of the
	/// first case relies on.
	/// </summary>
	static T Db<T>() where T : ScriptableObject => ScriptableObject.CreateInstance<T>();

	[Fact]
	public void EachDatabaseSavesToTheDataFolderAndLoadsBack()
	{
		var rules = Db<GameRulesDatabase>();
		rules.data.gameType = GameType.TEAM_DEATHMATCH;
		rules.data.numberOfPlayers = 1;
		rules.data.players = new[] { new SavedCharacter { charName = "Robin" } };
		rules.data.numberOfBots = 1;
		rules.data.bots = new[] { new SavedCharacter { charName = "Rookie Bot", isBot = true } };
		rules.data.botBehaviors = new[] { new BotBehavior { description = "Rookie" } };
		rules.data.numberOfLives = 3;
		rules.data.level = 2;
		// Each database is saved as soon as it is filled, and every load below uses a new
		// instance, so nothing read back can come from these objects.
		rules.SaveData();

		var arrows = Db<ArrowDatabase>();
		arrows.data = new[] { new ArrowInfo { ID = 7, Name = "Fire", Damage = 30, Count = 4, Prefab = "Arrows/Fire" } };
		arrows.SaveData();

		var items = Db<ItemDatabase>();
		items.data = new[] { new ItemInfo { ID = 9005, Name = "Disguise", Count = 2 } };
		items.SaveData();

		var outfits = Db<OutfitDatabase>();
		outfits.data = new[] { new OutfitElement { ID = 101, Name = "Cap", characterLocation = OutfitLocation.HELMET, Locked = false } };
		outfits.SaveData();

		var characters = Db<SavedCharacterDatabase>();
		characters.data = new[] { new SavedCharacter { charName = "Marian", skinColor = Color.red } };
		characters.SaveData();

		var bots = Db<BotDatabase>();
		bots.botAppearance = new[] { new SavedCharacter { charName = "Bot", isBot = true } };
		bots.botBehaviors = new[] { new BotBehavior { description = "Sniper", aimAccuracy = 0.9f, SpecialWeapon = "Fire" } };
		bots.SaveData();

		var player = Db<PlayerInfoDatabase>();
		player.data.jems = 1234;
		player.data.codesused = new[] { "HELLO" };
		player.SaveData();

		var offers = Db<InAppPurchaseDatabase>();
		offers.data = new[] { new PurchaseOffer { title = "Chest", jemPrice = 50 } };
		offers.SaveData();

		// Besides the plain fields, the nested arrays of players, bots and behaviours must come
		// back with their first entries intact.
		var rules2 = Db<GameRulesDatabase>(); rules2.LoadData();
		Assert.Equal(GameType.TEAM_DEATHMATCH, rules2.data.gameType);
		Assert.Equal(3, rules2.data.numberOfLives);
		Assert.Equal(2, rules2.data.level);
		Assert.Equal("Robin", rules2.data.players[0].charName);
		Assert.Equal("Rookie Bot", rules2.data.bots[0].charName);
		Assert.Equal("Rookie", rules2.data.botBehaviors[0].description);

		var arrows2 = Db<ArrowDatabase>(); arrows2.LoadData();
		Assert.Equal(("Fire", 30, "Arrows/Fire"), (arrows2.data[0].Name, arrows2.data[0].Damage, arrows2.data[0].Prefab));

		var items2 = Db<ItemDatabase>(); items2.LoadData();
		// GetByID returns a more general type, hence the cast; finding ID 9005 shows the lookup
		// works on the loaded data.
		Assert.Equal("Disguise", ((ItemInfo)items2.GetByID(9005)).Name);

		var outfits2 = Db<OutfitDatabase>(); outfits2.LoadData();
		Assert.Equal(OutfitLocation.HELMET, outfits2.data[0].characterLocation);

		var characters2 = Db<SavedCharacterDatabase>(); characters2.LoadData();
		Assert.Equal("Marian", characters2.data[0].charName);
		// Color is compared by value, so the colour field has to survive the round trip exactly.
		Assert.Equal(Color.red, characters2.data[0].skinColor);

		var bots2 = Db<BotDatabase>(); bots2.LoadData();
		Assert.Equal("Sniper", bots2.botBehaviors[0].description);
		Assert.True(bots2.botAppearance[0].isBot);

		var player2 = Db<PlayerInfoDatabase>(); player2.LoadData();
		Assert.Equal(1234, player2.data.jems);
		// Assert.Equal on two arrays compares them element by element, so the string array must
		// come back with exactly the one entry.
		Assert.Equal(new[] { "HELLO" }, player2.data.codesused);

		var offers2 = Db<InAppPurchaseDatabase>(); offers2.LoadData();
		Assert.Equal(50, offers2.data[0].jemPrice);
	}

	[Fact]
	public void ALookupBeforeTheGlobalLoadReadsTheSavedItemsAndKeepsThem()
	{
		var items = Db<ItemDatabase>();
		items.data = new[] { new ItemInfo { ID = 9005, Name = "Disguise", Count = 7 } };
		items.SaveData();
		// The saved items hold a count of 7, while the component's own database, which was never
		// loaded, holds a count of 1.
		var db = new GameObject("GlobalDatabase").AddComponent<GlobalDatabase>();
		db.items = Db<ItemDatabase>(); db.arrows = Db<ArrowDatabase>(); db.outfits = Db<OutfitDatabase>();
		db.items.data = new[] { new ItemInfo { ID = 9005, Name = "Disguise", Count = 1 } };

		// The lookup returns 7, so it read the saved items instead of the assigned ones. The fresh
		// load after it still reads 7, so the lookup did not save the count of 1 over them.
		Assert.Equal(7, ((ItemInfo)db.GetByID(9005)).Count);
		var items2 = Db<ItemDatabase>(); items2.LoadData();
		Assert.Equal(7, items2.data[0].Count);
	}

	[Fact]
	public void MergeKeepsTheNewerCharacterWhicheverCultureWroteItsTime()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		SavedCharacter stored;
		try
		{
			// The Thai culture's default calendar is the Thai Buddhist one, so anything formatted
			// during construction differs from text written under most other cultures. The finally
			// block restores the culture even if construction throws, because CurrentCulture stays
			// changed for the thread and later code would otherwise inherit it.
			CultureInfo.CurrentCulture = new CultureInfo("th-TH"); // saved earlier on a device set to Thai
			stored = new SavedCharacter { charName = "Older" };
		}
		finally { CultureInfo.CurrentCulture = culture; }
		var characters = Db<SavedCharacterDatabase>();
		// This entry shares the stored entry's uniqueId, so the merge treats the two as one
		// character and must keep only one of them. It is also created after the stored one.
		characters.data = new[] { new SavedCharacter { uniqueId = stored.uniqueId, charName = "Newer" } };

		characters.SetSavedCharacterInfo(new SavedCharactersInfo { data = new[] { new SavedCharacterElement(stored) } }, false, true);
		// Single fails if the merge kept both entries, and the name shows which one stayed.
		Assert.Equal("Newer", Assert.Single(characters.data).charName);
	}
}
