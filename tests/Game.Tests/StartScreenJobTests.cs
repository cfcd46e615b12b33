/*
 * Drives the start screen with typed commands (click, text, send, wait) and checks which windows
 * show, the rules and player data in the global database, and what survives a restart. The helpers
 * look up live objects by name and reach the database through StartScreenGlobals on every call, so
 * they still work after Restart boots the screen again. The tests follow the path a player takes:
 * play, game type, level, settings and character select, then the store, login and settings.
 */
using System.Collections.Generic;
using System.Linq;
using DranoDex;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>DESIGN jobs 1-8, typed into the start screen the example builds, as a player runs them.</summary>
public class StartScreenJobTests : TypedGameTest
{

	/// <summary>
	/// Used to check what a fresh start shows from saved data; the helpers below fetch objects and
	/// the database anew on every call, so they pick up the rebooted screen.
	/// </summary>
	void Restart()
	{
		Host.Reset();
		Program.Boot();
	}

	/// <summary>The object of that name (an active one first); "Parent/Child" for a child of the parent.</summary>
	static GameObject Find(string name) => name.Contains('/') ? Find(name.Split('/')[0]).transform.Find(name.Split('/')[1]).gameObject
		: Host.LiveObjects().Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).First();
	/// <summary>
	/// activeInHierarchy makes an object count as hidden whenever any of its parents is inactive.
	/// </summary>
	static bool Shown(string name) => Find(name).activeInHierarchy;
	static string TextOf(string name) => Find(name).GetComponent<Text>().text;
	/// <summary>
	/// Read through the globals on each use, so after Restart these return the rebooted database
	/// rather than the old one.
	/// </summary>
	static GlobalDatabase Db => StartScreenGlobals.globals.manager.db;
	static GameRules Rules => Db.rules.data;
	static PlayerInfo Player => Db.playerInfo.data;
	/// <summary>
	/// Searches arrows, then items, then outfits and returns the first match, so a name shared
	/// across lists resolves to the earlier list; an unknown name throws from First.
	/// </summary>
	static UIItem Named(string name) => Db.arrows.data.Cast<UIItem>().Concat(Db.items.data).Concat(Db.outfits.data).First(i => i.Name == name);

	/// <summary>"Button#N": the typed name of that button of the store offer with this title.</summary>
	static string OfferButton(string title, string button)
	{
		var all = Host.LiveObjects().Where(g => g.name == button).ToList();
		// FindIndex is zero-based, so one is added: if the wanted offer's button is the third
		// DiamondButton found, the result is DiamondButton#3. If no offer matches, the index is -1
		// and the suffix becomes #0.
		return button + "#" + (all.FindIndex(g => g.GetComponentInParent<PurchaseUI>().title.text == title) + 1);
	}

	/// <summary>
	/// gameType is a button name without its Button suffix; for example, Deathmatch clicks
	/// DeathmatchButton.
	/// </summary>
	void ToCharacterSelect(string gameType, int players, int bots) => Type("click PlayButton", "click LocalGameButton",
		"click " + gameType + "Button", "click Level1Button", "text NumPlayers " + players, "text NumBots " + bots, "click StartGameButton");

	void Login(string user, bool stay = false)
	{
		Type("click LoginButton", "text UsernameInput " + user);
		// The toggle is clicked before SignInButton so that the choice applies to this sign-in.
		if (stay) Type("click StayLoggedInToggle");
		Type("click SignInButton");
	}

	// Job 1
	[Fact]
	public void StartScreenLoadsSavedDataAndItsMenusShowAndHideTheirWindows()
	{
		// Before any input, every menu window is expected to be hidden, and only the buttons for a
		// logged-out player show.
		foreach (string w in new[] { "GameModeWindow", "GameTypeWindow", "LevelSelectWindow", "GameSettingsWindow", "CharacterSelectWindow",
			"StoreWindow", "SettingsWindow", "LoginWindow", "WelcomeScreen", "LobbyManager" })
			Assert.False(Shown(w), w + " is shown");
		Assert.True(Shown("PlayButton") && Shown("SettingsButton") && Shown("LoginButton"));
		Assert.False(Shown("StoreButton") || Shown("LogoutButton"));

		// Each triple names an opening button, its window and the button that closes it, and the
		// three are checked in turn.
		foreach (var (open, window, close) in new[] { ("PlayButton", "GameModeWindow", "GameModeBackButton"),
			("SettingsButton", "SettingsWindow", "SettingsCloseButton"), ("LoginButton", "LoginWindow", "LoginCloseButton") })
		{
			Type("click " + open);
			Assert.True(Shown(window), window);
			Type("click " + close);
			Assert.False(Shown(window), window);
		}

		// What an earlier start saved to the data folder is what this start shows.
		Rules.numberOfLives = 4;
		// The rules are saved before Restart so the rebooted screen has to read numberOfLives 4
		// from saved data to show it in NumLives.
		Db.rules.SaveData();
		Restart();
		Type("click PlayButton", "click LocalGameButton", "click DeathmatchButton", "click Level1Button");
		Assert.Equal("4", TextOf("NumLives"));
	}

	// Job 2
	[Fact]
	public void LocalGameSetupWritesTypeLevelAndRulesThenOpensTheCharacterEditor()
	{
		// RandomLevelButton goes straight to the settings window, and level 1 is the level
		// expected here.
		Type("click PlayButton", "click LocalGameButton", "click DeathmatchButton", "click RandomLevelButton");
		Assert.Equal((PlayType.PASS_THE_PHONE_MULTIPLAYER, GameType.DEATHMATCH, 1), (Rules.playType, Rules.gameType, Rules.level));
		Assert.True(Shown("GameSettingsWindow"));
		// Plain deathmatch hides the team fields, which TeamDeathmatch shows below.
		Assert.False(Shown("LevelSelectWindow") || Shown("NumTeams") || Shown("TeamSize"));

		Type("click GameSettingsBackButton", "click TeamDeathmatchButton", "click Level3Button");
		Assert.True(Shown("NumTeams") && Shown("TeamSize"));
		// An empty entry and a non-number are typed before 3, and only the final 3 is expected to
		// be kept.
		Type("text NumPlayers ", "text NumPlayers x", "text NumPlayers 3", "text NumBots 2", "text NumRounds 5", "text DropRate 4", "text NumLives 2", "click StartGameButton");
		Assert.Equal((GameType.TEAM_DEATHMATCH, 3, 3, 2, 5, 4, 2),
			(Rules.gameType, Rules.level, Rules.numberOfPlayers, Rules.numberOfBots, Rules.numberOfRounds, Rules.supplyDropRate, Rules.numberOfLives));
		Assert.True(Shown("CharacterSelectWindow"));
		Assert.False(Shown("MainMenu"));
		// With three players, the character editor opens on the first player's slot.
		Assert.Equal("Player 1 of 3", TextOf("PlayerSelectText"));
	}

	[Fact]
	public void LevelIndexStaysWithinTheLevelsAndRandomPicksOnlyUnlockedOnes()
	{
		int count = StartScreenGlobals.globals.manager.levelInfo.Length;
		// Asking for five past the last level is expected to clamp to the last level.
		Type("send StartScreenManager SetlevelIndex " + (count + 5));
		Assert.Equal(count, Rules.level);
		var picked = new HashSet<int>();
		for (int i = 0; i < 30; i++)
		{
			// Index 0 picks at random; thirty tries make it very likely that every level appears
			// at least once.
			Type("send StartScreenManager SetlevelIndex 0");
			picked.Add(Rules.level);
		}
		Assert.Equal(Enumerable.Range(1, count), picked.OrderBy(l => l));

		// With only level 3 unlocked, RandomLevelSelected narrows its choices, unlike
		// SetlevelIndex 0 above, which picked across every level.
		Player.unlockedLevels = new[] { 3 };
		picked.Clear();
		for (int i = 0; i < 20; i++)
		{
			Type("send StartScreenManager RandomLevelSelected");
			picked.Add(Rules.level);
		}
		Assert.Equal(new[] { 1, 3 }, picked.OrderBy(l => l)); // level 1 is always playable
	}

	// Job 3
	[Fact]
	public void CharacterEditorMakesANewCharacterThatSurvivesARestart()
	{
		ToCharacterSelect("TeamDeathmatch", 2, 0);
		// The count is taken before the new character is made so the check after the restart can
		// expect exactly one more.
		int before = Db.characters.data.Length;
		Type("click NewCharacterButton", "click RenameButton", "text NewNameInput Robin", "click RenameDoneButton");
		Assert.Equal("Robin", TextOf("CharacterName"));
		// A second character now exists, so the previous-character button shows.
		Assert.True(Shown("PrevCharacterButton"));
		Type("click HairColorButton", "click ColorRed", "click EyeColorButton", "click ColorGreen", "click SkinColorButton", "click ColorDarkSkin",
			"click ColorPickerCloseButton", "click NextTeamButton");
		Assert.Equal("Blue", TextOf("TeamText"));

		// The slot grid: a piece from the hair grid; the toggle hides the locked pieces.
		CharacterSetupSlotManager[] hair = Find("HairGrid").GetComponentsInChildren<CharacterSetupSlotManager>(true);
		// Picks the first slot child that holds an item and is not locked, so the click below
		// selects a piece that can be worn.
		CharacterSetupSlotManager piece = hair.First(s => s.name.StartsWith("slot") && s.slot.GetItemInfo() != null && !s.ItemLocked());
		Type("click HairGrid/" + piece.name, "click HideLockedToggle");
		SpriteRenderer preview = Object.FindObjectOfType<CharacterOutfitManager>().parts.Hair;
		// The preview sprite is expected to be named after the last path part of the piece's
		// texture (a texture Hair/Long would give Long) and tinted with the red picked above.
		Assert.Equal((((OutfitElement)piece.slot.GetItemInfo()).textureName.Split('/').Last(), new Color32(200, 40, 30, 255)), (preview.sprite.name, (Color32)preview.color));
		Assert.Contains(hair, s => s.name.StartsWith("slot") && s.ItemLocked());
		// After the toggle, each slot is active exactly when its piece is unlocked.
		Assert.All(hair.Where(s => s.name.StartsWith("slot")), s => Assert.Equal(!s.ItemLocked(), s.gameObject.activeSelf));

		Type("click DoneButton");
		// Done writes the edited character into the first player slot of the rules and moves on to
		// the next player.
		Assert.Equal(("Robin", "Blue"), (Rules.players[0].charName, Rules.players[0].teamName));
		Assert.Equal(new Color32(200, 40, 30, 255), (Color32)Rules.players[0].hairColor); // the edits, though not saved before Done
		Assert.Equal("Player 2 of 2", TextOf("PlayerSelectText"));

		Restart();
		ToCharacterSelect("Deathmatch", 1, 0);
		// After the restart the saved list holds exactly one more character, and it is the last
		// one.
		Assert.Equal(before + 1, Db.characters.data.Length);
		SavedCharacter robin = Db.characters.data.Last();
		Assert.Equal("Robin", robin.charName);
		// Outfit ids are indexed by outfit location, so the chosen hair piece sits at the HAIR
		// position.
		Assert.Equal(piece.assignItem, robin.OutfitIds[(int)OutfitLocation.HAIR]);
		Assert.Equal(new Color32(200, 40, 30, 255), (Color32)robin.hairColor);
		Assert.Equal(new Color32(40, 160, 60, 255), (Color32)robin.eyeColor);
		Assert.Equal(new Color32(120, 80, 50, 255), (Color32)robin.skinColor);
	}

	[Fact]
	public void DeletingCharactersShiftsTheRestAndTheLastOneLeavesADefault()
	{
		ToCharacterSelect("Deathmatch", 1, 0);
		// Archer first wears HelmetGrid/slot1, then Robin and Marian are created;
		// PrevCharacterButton steps back from Marian to Robin.
		Type("click HelmetGrid/slot1", "click NewCharacterButton", "click RenameButton", "text NewNameInput Robin", "click RenameDoneButton",
			"click NewCharacterButton", "click RenameButton", "text NewNameInput Marian", "click RenameDoneButton", "click PrevCharacterButton");
		Assert.Equal("Robin", TextOf("CharacterName"));
		CharacterParts parts = Object.FindObjectOfType<CharacterOutfitManager>().parts;
		Assert.False(parts.Helmet.enabled || parts.HelmetMask.sprite != null); // Archer's helmet is gone with its mask
		Type("click DeleteCharacterButton");
		// Deleting Robin leaves Archer and Marian in their order, and the editor shows the
		// character that took Robin's place.
		Assert.Equal(new[] { "Archer", "Marian" }, Db.characters.data.Select(c => c.charName));
		Assert.Equal("Marian", TextOf("CharacterName"));

		// Two more deletes empty the list; a default named New Character takes its place, and with
		// one character neither arrow shows.
		Type("click DeleteCharacterButton", "click DeleteCharacterButton");
		Assert.Equal("New Character", Assert.Single(Db.characters.data).charName);
		Assert.Equal("New Character", TextOf("CharacterName"));
		Assert.False(Shown("PrevCharacterButton") || Shown("NextCharacterButton"));
	}

	// Job 4
	[Fact]
	public void BotsAreSetUpAfterThePlayersAndDoneOnTheLastSlotLoadsTheMatch()
	{
		ToCharacterSelect("Deathmatch", 1, 2);
		// The icon of a locked helmet slot is kept so its visibility can be checked as bot design
		// begins and ends.
		GameObject lockIcon = Find("HelmetGrid").GetComponentsInChildren<CharacterSetupSlotManager>().First(s => s.ItemLocked()).lockIcon;
		Assert.True(lockIcon.activeSelf);
		// With one player and two bots, Done on the only player slot moves on to the first bot.
		Type("click DoneButton");
		Assert.Equal("Bot 1 of 2", TextOf("PlayerSelectText"));
		Assert.True(Shown("BotInfoWindow") && StartScreenGlobals.globals.designingBots);
		// While bots are being designed, the lock icons are hidden.
		Assert.False(lockIcon.activeSelf);
		Assert.False(Shown("PlayerOptions"));
		// NextCharacterButton cycles the bot presets; Frost Bot's description comes from
		// botBehaviors index 1.
		Type("click NextCharacterButton");
		Assert.Equal("Frost Bot", TextOf("CharacterName"));
		Assert.Equal(Db.bots.botBehaviors[1].description, TextOf("BotDescription"));
		// On the second bot, PrevCharacterButton picks Rookie Bot, the preset before Frost Bot.
		Type("click HairColorButton", "click ColorRed", "click ColorPickerCloseButton", "click DoneButton", "click PrevCharacterButton");
		Assert.Equal("Bot 2 of 2", TextOf("PlayerSelectText"));
		// Still the start scene: the match loads only on Done at the last slot.
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Type("send StartScreenGlobals designingBots false"); // out of bot design, the lock icons show again
		Assert.True(lockIcon.activeSelf);

		// The rules are held in a local so they can still be read after the scene changes.
		GameRules rules = Rules;
		Program.Execute("click DoneButton"); // scene 1 is another job's: only its loading is checked here
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal("Archer", Assert.Single(rules.players).charName);
		Assert.Equal(new[] { "Frost Bot", "Rookie Bot" }, rules.bots.Select(b => b.charName));
		Assert.Equal(new Color32(200, 40, 30, 255), (Color32)rules.bots[0].hairColor); // the edit, though not saved before Done
		// Bot behaviours follow the bot order: index 1 for Frost Bot, then index 0 for Rookie Bot.
		Assert.Equal(new[] { GameAssets.bots.botBehaviors[1].description, GameAssets.bots.botBehaviors[0].description },
			rules.botBehaviors.Select(b => b.description));
	}

	// Job 5
	[Fact]
	public void SupplySlotsChooseWhatCanDropAndCycleStartCountsButLockedOnesStayOut()
	{
		Type("click PlayButton", "click LocalGameButton", "click DeathmatchButton", "click Level1Button");
		UIItem explosive = Named("Explosive Arrow"), nuke = Named("Nuke Arrow");
		// Clicking a supply slot toggles whether its item can drop and shows an X while it cannot.
		Type("click SupplyExplosiveArrow");
		Assert.False(explosive.CanBeFoundInSupplyDrops);
		Assert.True(Shown("SupplyExplosiveArrow/X"));
		Type("click SupplyExplosiveArrow");
		Assert.True(explosive.CanBeFoundInSupplyDrops);

		var counts = new List<string>();
		// Type's result is put in front of each read, so any output from the click would make the
		// expected strings fail to match.
		for (int i = 0; i < 5; i++) counts.Add(Type("click SupplyExplosiveArrowCount") + TextOf("SupplyExplosiveArrowCount"));
		// From its default the count steps to 10, wraps to 0, then climbs by one, so the item's
		// Count ends at 2, the last value shown.
		Assert.Equal(new[] { "5", "10", "0", "1", "2" }, counts);
		Assert.Equal(2, ((ArrowInfo)explosive).Count);
		Type("click SupplyHealthCount");
		// For Health a single click is expected to give 20.
		Assert.Equal((20, "20"), (((ItemInfo)Named("Health")).Count, TextOf("SupplyHealthCount")));

		// The Nuke Arrow is locked, so neither the drop toggle nor the count click changes it: it
		// stays out of drops at 0, with a lock icon.
		Type("click SupplyNukeArrow", "click SupplyNukeArrowCount");
		Assert.Equal((false, 0, "0"), (nuke.CanBeFoundInSupplyDrops, ((ArrowInfo)nuke).Count, TextOf("SupplyNukeArrowCount")));
		Assert.True(Shown("SupplyNukeArrow/Lock"));
	}

	// Job 6
	void OpenStore()
	{
		// The store button appears only when a user is logged in, so the store is opened after
		// signing in as ann.
		Login("ann");
		Type("click StoreButton");
	}

	[Fact]
	public void StoreShowsEveryOfferAndBuysWithGemsOnlyWhenThereAreEnough()
	{
		OpenStore();
		// Every offer in the purchase assets gets one store panel; both title lists are sorted so
		// their order does not matter.
		Assert.Equal(GameAssets.purchases.data.Select(o => o.title).OrderBy(t => t), Object.FindObjectsOfType<PurchaseUI>().Select(p => p.title.text).OrderBy(t => t));
		Assert.Equal("500", TextOf("GemsText"));

		Type("click " + OfferButton("Mystery Chest", "DiamondButton")); // 1000 gems
		Assert.True(Shown("NotEnoughGemsWindow"));
		// A refused purchase takes no gems.
		Assert.Equal(500, Player.jems);
		Assert.False(Shown("UnlocksWindow"));
		Type("click NotEnoughGemsOkButton");
		Assert.False(Shown("NotEnoughGemsWindow"));

		// Two arrows or items, all locked: the first page unlocks its find, the second trades it in for 6 gems.
		foreach (UIItem i in Db.arrows.data.Cast<UIItem>().Concat(Db.items.data)) i.Locked = true;
		Type("click " + OfferButton("Arrow Pack", "DiamondButton"));
		// The pack costs 100 gems, so 500 becomes 400, and its two finds are shown as two pages.
		Assert.Equal(("400", "1/2", "Unlock"), (TextOf("GemsText"), TextOf("PageText"), TextOf("UnlockText")));
		// The found item's name is recovered from the loot title by stripping its fixed wording.
		UIItem first = Named(TextOf("LootTitle").Replace("You found the ", "").TrimEnd('!'));
		Type("click UnlockButton");
		Assert.False(first.Locked);
		UIItem second = Named(TextOf("LootTitle").Replace("You found the ", "").TrimEnd('!'));
		Type("click TradeInButton");
		Assert.True(second.Locked);
		// 400 plus 6 for the trade-in gives 406, and the traded item stays locked.
		Assert.Equal(406, Player.jems);
		// After its last page the unlock window is expected to be closed once a little over a
		// second has passed.
		Type("wait 1.1");
		Assert.False(Shown("UnlocksWindow"));
	}

	[Fact]
	public void CashIsNeverPaidButACompletedPurchaseAndAWatchedVideoGrantTheirOffers()
	{
		GameAssets.purchases.data[1].videoPurchase = true; // the Arrow Pack: a video offer that is not the first
		OpenStore();
		// Cash buttons on their own grant nothing: neither click opens the unlock window or
		// changes the gems.
		Type("click " + OfferButton("Bag of Gems", "CashButton"), "click " + OfferButton("Mystery Chest", "CashButton"));
		Assert.False(Shown("UnlocksWindow"));
		Assert.Equal(500, Player.jems);

		var bag = Object.FindObjectsOfType<PurchaseUI>().First(p => p.title.text == "Bag of Gems");
		// Completing the Bag of Gems purchase grants its 500 gems as a find that still has to be
		// traded in.
		bag.CashButton.GetComponent<IAPButton>().CompletePurchaseForTest();
		Type("wait 0.05");
		Assert.Equal("You found 500 Diamonds!", TextOf("LootTitle"));
		Type("click TradeInButton");
		// Trading in that find adds its gems: 500 plus 500 is 1000.
		Assert.Equal(1000, Player.jems);

		// Free Chest's video button grants its offer straight away.
		Type("click " + OfferButton("Free Chest", "VideoButton"));
		Assert.True(Shown("UnlocksWindow"));
		Assert.StartsWith("You found", TextOf("LootTitle"));
		Type("click TradeInButton", "click " + OfferButton("Arrow Pack", "VideoButton"));
		// The Arrow Pack, made a video offer above, now grants its two pages through its video
		// button.
		Assert.Equal("1/2", TextOf("PageText"));
	}

	[Fact]
	public void ArrowPacksFindItemsAndArrowsInProportionToTheirCounts()
	{
		OpenStore();
		// At 100 gems per pack, 60 packs need 6000 gems, well under this balance.
		Player.jems = 100000;
		int items = 0;
		for (int i = 0; i < 60; i++)
		{
			Type("click " + OfferButton("Arrow Pack", "DiamondButton"));
			// Pages are counted even when hidden, and only finds that name an ItemInfo add to the
			// count.
			items += Find("UnlockPages").GetComponentsInChildren<LootManager>(true).Count(p => Named(p.titleText.text.Replace("You found the ", "").TrimEnd('!')) is ItemInfo);
		}
		// Integer division: with 4 items and 8 arrows, 120 * 4 / 12 gives 40, so any count from 30
		// to 50 passes.
		int expected = 120 * Db.items.data.Length / (Db.items.data.Length + Db.arrows.data.Length); // of 120 finds
		Assert.InRange(items, expected - 10, expected + 10);
	}

	[Fact]
	public void MapPagesUnlockOrTradeInUntilEveryLevelIsOwnedAndTheOfferIsSoldOut()
	{
		OpenStore();
		Player.jems = 100000;
		// No levels are owned at the start, so the loop runs until all four are unlocked or 50
		// packs have been bought.
		Player.unlockedLevels = new int[0];
		string buy = "click " + OfferButton("Map Pack", "DiamondButton");
		int tradeIns = 0, bought = 0;
		while (Player.unlockedLevels.Length < 4 && bought < 50)
		{
			Type(buy);
			bought++;
			int owned = Player.unlockedLevels.Length;
			// A page for a level that is already owned cannot be unlocked and is traded in
			// instead.
			if (TextOf("UnlockText") == "Already Unlocked")
			{
				Assert.Contains("takes no click", Program.Execute("click UnlockButton")); // disabled
				Assert.Equal(owned, Player.unlockedLevels.Length);
				Type("click TradeInButton");
				tradeIns++;
			}
			else
			{
				Type("click UnlockButton");
				// Distinct makes sure the unlock added a new level rather than a repeat.
				Assert.Equal(owned + 1, Player.unlockedLevels.Distinct().Count());
			}
		}
		Assert.Equal(new[] { 1, 2, 3, 4 }, Player.unlockedLevels.OrderBy(l => l));
		Assert.True(tradeIns > 0);
		// Each pack costs 150 and each trade-in returns 20; for example, 6 packs and 2 trade-ins
		// leave 100000 - 900 + 40 = 99140.
		Assert.Equal(100000 - 150 * bought + 20 * tradeIns, Player.jems);
		// With every level owned the Map Pack shows as sold out, while the Face Pack does not.
		Assert.True(Object.FindObjectsOfType<PurchaseUI>().First(p => p.title.text == "Map Pack").SoldOutText.activeSelf);
		Assert.False(Object.FindObjectsOfType<PurchaseUI>().First(p => p.title.text == "Face Pack").SoldOutText.activeSelf);
	}

	[Fact]
	public void AValidCodeGrantsItsOfferOnceAndUnknownOrUsedCodesAreRefused()
	{
		OpenStore();
		// An unknown code opens the invalid-code window.
		Type("text CodeInput NOT_A_CODE", "click ApplyCodeButton");
		Assert.True(Shown("CodeInvalidWindow"));
		Type("click CodeInvalidOkButton", "text CodeInput CHUMP_CHANGE", "click ApplyCodeButton");
		Assert.False(Shown("CodeInvalidWindow"));
		Assert.Equal("You found 20 Diamonds!", TextOf("LootTitle"));
		Type("click TradeInButton");
		Assert.Equal(520, Player.jems);

		// The code still in the input is applied again and refused as used, so codesused keeps one
		// entry and the gems stay the same.
		Type("click ApplyCodeButton");
		Assert.True(Shown("CodeInvalidWindow"));
		Assert.Equal(new[] { "CHUMP_CHANGE" }, Player.codesused);
		Assert.Equal(520, Player.jems);
	}

	// Job 7
	[Fact]
	public void FirstLoginWelcomesWithTheJumpStartOnceAndLogoutSignsOut()
	{
		Login("ann");
		Assert.True(StartScreenGlobals.globals.LoggedIn);
		Assert.True(Shown("WelcomeScreen") && Shown("StoreButton") && Shown("LogoutButton"));
		Assert.False(Shown("LoginWindow"));
		Type("click WelcomeOkButton");
		Assert.False(Shown("WelcomeScreen"));
		// Closing the welcome opens a find of 500 diamonds; trading it in takes the balance to
		// 1000 and records JUMP_START as used.
		Assert.Equal("You found 500 Diamonds!", TextOf("LootTitle"));
		Type("click TradeInButton");
		Assert.Equal(1000, Player.jems);
		Assert.Equal(new[] { "JUMP_START" }, Player.codesused);

		Type("click LogoutButton");
		Assert.False(StartScreenGlobals.globals.LoggedIn || Shown("StoreButton") || Shown("LogoutButton"));
		Type("click LoginButton");
		Assert.True(Shown("LoginWindow")); // asks again: no sign-in without the user
		Assert.False(StartScreenGlobals.globals.LoggedIn);
		Type("text UsernameInput ann", "click SignInButton");
		Assert.True(StartScreenGlobals.globals.LoggedIn);
		Assert.False(Shown("WelcomeScreen"));
		Assert.Equal(1000, Player.jems);

		// The account keeps its gems and used code: a later start does not welcome it again, a new account is welcomed.
		Restart();
		Login("ann");
		Type("wait 0.05");
		Assert.False(Shown("WelcomeScreen"));
		Assert.Equal((1000, "JUMP_START"), (Player.jems, Player.codesused.Single()));
		Type("click LogoutButton");
		// bob is a new account that has not used the jump start, so he is welcomed.
		Login("bob");
		Type("wait 0.05");
		Assert.True(Shown("WelcomeScreen"));
	}

	[Fact]
	public void StayLoggedInSignsTheUserInOnTheNextStart()
	{
		Login("ann");
		Type("click LogoutButton");
		Login("bob", stay: true);
		// With stay logged in set, the restart signs bob in without showing the login window.
		Restart();
		Type("wait 0.05");
		Assert.True(StartScreenGlobals.globals.LoggedIn && Shown("StoreButton"));
		Assert.Equal(2, StartScreenGlobals.globals.currentUserId); // bob's account
		Assert.False(Shown("LoginWindow"));

		Type("click LogoutButton");
		Login("bob"); // the switch left off
		Restart();
		// Without the switch, the next start is logged out and does not open the login window on
		// its own.
		Assert.False(StartScreenGlobals.globals.LoggedIn || Shown("StoreButton") || Shown("LoginWindow"));
	}

	[Fact]
	public void UnlockAllAndLockAllSwitchEveryPieceThatIsNotUnlockedByDefault()
	{
		UIItem[] all = Db.arrows.data.Cast<UIItem>().Concat(Db.items.data).Concat(Db.outfits.data).ToArray();
		Assert.Contains(all, i => i.Locked);
		Type("click SettingsButton", "click UnlockAllButton");
		// UnlockAll clears the lock on every arrow, item and outfit.
		Assert.DoesNotContain(all, i => i.Locked);
		// lockAllItems locks again only the pieces that are not unlocked by default.
		Type("send StartScreenGlobals lockAllItems true");
		Assert.All(all, i => Assert.Equal(!i.DefaultUnlocked, i.Locked));
	}

	// Job 8
	[Fact]
	public void AudioSlidersStartFromTheMixerAndSetItsVolumes()
	{
		// The mixer is set before the settings window opens, so the slider must take its start
		// value from the mixer.
		SceneKit.Mixer.SetFloat("MusicVol", -12f);
		Type("click SettingsButton");
		Assert.Equal(-12f, Find("MusicVolume").GetComponent<Slider>().value);
		// Each slider's value is sent directly and should land on its own mixer parameter.
		Type("send MasterVolume value -10", "send MusicVolume value -20", "send SfxVolume value -30");
		foreach (var (name, db) in new[] { ("MasterVol", -10f), ("MusicVol", -20f), ("SfxVol", -30f) })
		{
			// GetFloat returns false for an unknown parameter, so that result is asserted before
			// the value is compared.
			Assert.True(SceneKit.Mixer.GetFloat(name, out float v));
			Assert.Equal(db, v);
		}
	}
}
