using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DranoDex;
using Prototype.NetworkLobby;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using static SceneKit;

/// <summary>Builds scene 0, the start screen, as the Unity scene holds it: the objects and inspector fields
/// that the start screen's scripts read, with the buttons wired to the methods they call.
/// Windows whose scripts work when they wake (character select, game settings, store, settings, login)
/// start inactive; the plain windows start active and StartScreenManager.Start hides them.</summary>
public static class StartScene
{
	/// <summary>The levels the level select offers (scene 1 builds as many).</summary>
	public const int LevelCount = 4;
	public static readonly string[] TeamNames = { "Red", "Blue", "Green", "Yellow" };
	/// <summary>Object names of the outfit slot grids, by OutfitLocation ("HairGrid", template slot "HairSlot").</summary>
	public static readonly string[] PartNames = { "Eyebrows", "Eyes", "Mouth", "Beard", "Helmet", "Glasses", "Mask", "Hair", "Back", "Legs", "ArmL", "ArmR", "Torso", "Pelvis" };

	static AudioSource clickSound;

	public static void Build()
	{
		var globals = Add<StartScreenGlobals>("StartScreenGlobals");
		GlobalDatabase db = GameAssets.AddGlobalDatabase(Obj("GlobalDatabase"));
		var manager = Add<StartScreenManager>("StartScreenManager");
		globals.manager = manager;
		manager.db = db;
		Add<EventSystem>("EventSystem");
		clickSound = Add<AudioSource>("ButtonSound");
		clickSound.playOnAwake = false;
		clickSound.clip = AudioClip.Create("click", 4410, 1, 44100, false);
		manager.levelInfo = Enumerable.Range(1, LevelCount).Select(i => new levelInfo { id = i, icon = "Levels/Level" + i }).ToArray();

		GameObject canvas = Obj("StartCanvas");
		canvas.AddComponent<Canvas>();
		manager.lobbyBackground = Add<Image>("LobbyBackground", canvas).gameObject;

		// The menus: play, and the bar of settings, store and account (Update shows store and logout once logged in).
		manager.gameMenuGroup = Obj("MainMenu", canvas);
		Btn("PlayButton", manager.gameMenuGroup, manager, "ShowGameModeWindow");
		manager.gameMenuGroup2 = Obj("MenuBar", canvas);
		Btn("SettingsButton", manager.gameMenuGroup2, manager, "ShowSettingsWindow");
		manager.StoreButton = Btn("StoreButton", manager.gameMenuGroup2, manager, "ShowStoreWindow").gameObject;
		manager.LoginButton = Btn("LoginButton", manager.gameMenuGroup2, manager, "ShowLoginWindow").gameObject;
		manager.LogoutButton = Btn("LogoutButton", manager.gameMenuGroup2, manager, "Logout").gameObject;

		// Play: game mode (local, network, tutorial), game type, level.
		GameObject w = manager.gameModeWindow = Obj("GameModeWindow", canvas);
		Btn("LocalGameButton", w, manager, "LocalGameSelected");
		Btn("NetworkGameButton", w, manager, "NetworkGameSelected");
		Btn("TutorialButton", w, manager, "ShowTutorialGame");
		Btn("GameModeBackButton", w, manager, "HideGameModeWindow");

		w = manager.gameTypeWindow = Obj("GameTypeWindow", canvas);
		Btn("DeathmatchButton", w, manager, "GameTypeSelected", (int)GameType.DEATHMATCH);
		Btn("TeamDeathmatchButton", w, manager, "GameTypeSelected", (int)GameType.TEAM_DEATHMATCH);
		Btn("AssistedSuicideButton", w, manager, "GameTypeSelected", (int)GameType.ASSISTED_SUICIDE);
		Btn("GameTypeBackButton", w, manager, "HideGameTypeWindow");

		w = manager.levelSelectWindow = Obj("LevelSelectWindow", canvas);
		for (int i = 1; i <= LevelCount; i++)
			Btn("Level" + i + "Button", w, manager, "SetlevelIndex", i).onClick.AddPersistentListener(manager, "ShowGameSettingsWindow");
		Btn("RandomLevelButton", w, manager, "RandomLevelSelected");
		Btn("LevelBackButton", w, manager, "HideLevelSelectWindow");

		manager.gameSettingsWindow = BuildGameSettings(canvas, manager, db);
		manager.networkGameWindow = BuildLobby(manager, db);
		manager.lobbyMenu = manager.networkGameWindow.GetComponentInChildren<LobbyMainMenu>(true);
		manager.characterSelectWindow = BuildCharacterSelect(canvas, manager, db);
		globals.player = manager.characterSelectWindow.transform.Find("CharacterPreview").gameObject; // the character the lobby's player takes
		manager.storeWindow = BuildStore(canvas, manager);

		// Settings: the mixer volumes, and the unlock-all switch of StartScreenGlobals.
		w = manager.settingsWindow = Obj("SettingsWindow", canvas, false);
		var settings = w.AddComponent<SettingsWindowManager>();
		settings.mixer = Mixer;
		settings.masterSlider = Slider("MasterVolume", w, -80, 0, 0, settings, "MasterVolChanged");
		settings.musicSlider = Slider("MusicVolume", w, -80, 0, 0, settings, "MusicVolChanged");
		settings.sfxSlider = Slider("SfxVolume", w, -80, 0, 0, settings, "SfxVolChanged");
		Btn("UnlockAllButton", w, globals, "UnlockAllitems");
		Btn("SettingsCloseButton", w, manager, "HideSettingsWindow");

		// Login: the account kit's sign-in screen; the welcome screen of a first login.
		w = manager.loginWindow = Obj("LoginWindow", canvas, false);
		var login = w.AddComponent<AS_LoginStandIn>();
		login.manager = manager;
		login.usernameInput = Input("UsernameInput", w);
		login.passwordInput = Input("PasswordInput", w);
		login.stayLoggedInToggle = Add<Toggle>("StayLoggedInToggle", w);
		Btn("SignInButton", w, login, "Login");
		Btn("LoginCloseButton", w, manager, "HideLoginWindow");

		w = manager.WelcomScreen = Obj("WelcomeScreen", canvas, false);
		Label("WelcomeText", w, "Welcome! Here is a jump start.");
		Btn("WelcomeOkButton", w, manager, "WelcomScreenOk");
	}

	/// <summary>A wired button that plays the click sound.</summary>
	static Button Btn(string name, GameObject parent, Object target, string method, object argument = null)
	{
		Button b = Button(name, parent, target, method, argument);
		b.gameObject.AddComponent<ButtonClickSound>().audioSource = clickSound;
		return b;
	}

	/// <summary>A child with a T for every public field of type T of holder that is still unset, named after the field.</summary>
	static void Parts<T>(object holder, GameObject parent) where T : Component
	{
		foreach (FieldInfo f in holder.GetType().GetFields().Where(f => f.FieldType == typeof(T) && f.GetValue(holder) == null))
			f.SetValue(holder, Add<T>(f.Name, parent));
	}

	static string Plain(string s) => new string(s.Where(char.IsLetterOrDigit).ToArray());

	/// <summary>Rules (players, bots, rounds, drop rate, lives: texts typed into), team fields, supply slots.</summary>
	static GameObject BuildGameSettings(GameObject canvas, StartScreenManager manager, GlobalDatabase db)
	{
		GameObject w = Obj("GameSettingsWindow", canvas, false);
		var rules = w.AddComponent<GameSettingsManager>();
		rules.db = db.rules;
		rules.numPlayers = Label("NumPlayers", w);
		rules.numBots = Label("NumBots", w);
		rules.numRounds = Label("NumRounds", w);
		rules.dropRate = Label("DropRate", w);
		rules.numLives = Label("NumLives", w);
		manager.TeamSpecificFields = new[] { Label("NumTeams", w, "2").gameObject, Label("TeamSize", w, "1").gameObject };

		// One slot per arrow and item: click "Supply<Name>" to allow drops, "Supply<Name>Count" to cycle the start count.
		GameObject supply = Obj("SupplySettings", w);
		var names = new HashSet<string>();
		foreach (UIItem item in db.arrows.data.Cast<UIItem>().Concat(db.items.data))
		{
			string name = "Supply" + Plain(item.Name);
			if (!names.Add(name)) names.Add(name += item.ID);
			var slot = Add<UIItemSlot>(name, supply);
			slot.iconGraphic = Add<Image>("Icon", slot.gameObject);
			var s = slot.gameObject.AddComponent<GameSettingsSlotManager>();
			s.slot = slot;
			s.assignItem = item.ID;
			s.itemDatabase = db;
			s.lockIcon = Icon("Lock", slot.gameObject, "locked");
			s.xIcon = Icon("X", slot.gameObject, "not in drops");
			s.itemCount = Label(name + "Count", slot.gameObject);
			Wire(slot.gameObject, s, "OnClick");
			Wire(s.itemCount.gameObject, s, "OnStartSupplyClick");
		}
		Btn("StartGameButton", w, manager, "StartGame");
		Btn("GameSettingsBackButton", w, manager, "HideGameSettingsWindow");
		return w;
	}

	/// <summary>A status icon, hidden until its script shows it; its label tells what it marks.</summary>
	static GameObject Icon(string name, GameObject parent, string label)
	{
		GameObject icon = Label(name, parent, label).gameObject;
		icon.SetActive(false);
		return icon;
	}

	/// <summary>Makes an existing object a button that calls target.method.</summary>
	static void Wire(GameObject go, Object target, string method) => go.AddComponent<Button>().onClick.AddPersistentListener(target, method);

	/// <summary>The network game window: the lobby kit's manager (with the game's spawn hook) and its main menu.</summary>
	static GameObject BuildLobby(StartScreenManager manager, GlobalDatabase db)
	{
		var lobby = Add<LobbyManager>("LobbyManager");
		lobby.db = db;
		lobby.gameObject.AddComponent<CharacterSpawnHook>();
		var menu = Add<LobbyMainMenu>("LobbyMainMenu", lobby.gameObject);
		menu.lobbyManager = lobby;
		menu.ipInput = Input("IpInput", menu.gameObject);
		menu.matchNameInput = Input("MatchNameInput", menu.gameObject);
		Btn("HostGameButton", menu.gameObject, manager, "CreateIPGame");
		Btn("JoinGameButton", menu.gameObject, manager, "JoinIpGame");
		Btn("CreateMatchButton", menu.gameObject, manager, "CreateMatchMakerGame");
		Btn("FindMatchButton", menu.gameObject, manager, "JoinMatchMakerGame");
		Btn("LobbyBackButton", menu.gameObject, manager, "HideNetworkGameWindow");
		return lobby.gameObject;
	}

	/// <summary>The character editor: the preview, the slot grid of each outfit slot, names, colours, teams,
	/// the bot info shown after the players, and the buttons.</summary>
	static GameObject BuildCharacterSelect(GameObject canvas, StartScreenManager manager, GlobalDatabase db)
	{
		GameObject w = Obj("CharacterSelectWindow", canvas, false);
		// The preview carries the outfit and the select manager; both rename it after the character shown.
		GameObject preview = Obj("CharacterPreview", w);
		var look = preview.AddComponent<CharacterOutfitManager>();
		look.outfits = db.outfits;
		look.outfit = preview.AddComponent<CharacterOutfit>();
		Parts<SpriteRenderer>(look.parts, preview);
		Parts<SpriteMask>(look.parts, preview);
		look.skinParts = new[] { Add<SpriteRenderer>("Head", preview), Add<SpriteRenderer>("Neck", preview) };

		var select = preview.AddComponent<CharacterSelectManager>();
		select.game = db;
		select.outfit = look;
		select.startScreen = manager;
		select.lobbyMainMenu = manager.lobbyMenu;
		select.TeamNames = TeamNames;
		select.playerSelectText = Label("PlayerSelectText", w);
		select.nameText = Label("CharacterName", w);
		select.prevButton = Btn("PrevCharacterButton", w, select, "PrevCharacter").gameObject;
		select.nextButton = Btn("NextCharacterButton", w, select, "NextCharacter").gameObject;
		Btn("NewCharacterButton", w, select, "CreateNew");
		Btn("DeleteCharacterButton", w, select, "DeleteCurrent");
		Btn("SaveCharacterButton", w, select, "SaveCurrent");
		Btn("RenameButton", w, select, "RenamePressed");
		Btn("SkinColorButton", w, select, "ShowSkinColorPicker");
		Btn("HairColorButton", w, select, "ShowHairColorPikcer");
		Btn("EyeColorButton", w, select, "ShowEyeColorPikcer");
		Btn("DoneButton", w, select, "DoneButtonPressed");
		Btn("CharacterBackButton", w, manager, "HideCharacterSelect");

		GameObject rename = select.renameWindow = Obj("RenameWindow", w, false);
		select.newNameText = Input("NewNameInput", rename).textComponent;
		Btn("RenameDoneButton", rename, select, "RenameDone");

		// The colour picker hands OnChangeColor a Color32: one swatch button per colour.
		GameObject picker = select.colorPicker = Obj("ColorPicker", w, false);
		var swatches = new (string, Color32)[] { ("White", new Color32(255, 255, 255, 255)), ("Black", new Color32(20, 20, 20, 255)),
			("Brown", new Color32(110, 70, 30, 255)), ("Blond", new Color32(230, 200, 110, 255)), ("Red", new Color32(200, 40, 30, 255)),
			("Green", new Color32(40, 160, 60, 255)), ("Blue", new Color32(40, 80, 220, 255)), ("LightSkin", new Color32(240, 205, 170, 255)),
			("DarkSkin", new Color32(120, 80, 50, 255)) };
		foreach (var (name, colour) in swatches) Btn("Color" + name, picker, select, "OnChangeColor", colour);
		Btn("ColorPickerCloseButton", picker, select, "HideSkinColorPicker");

		GameObject team = Obj("TeamControls", w);
		select.teamControls = new[] { team };
		select.teamText = Label("TeamText", team);
		Btn("PrevTeamButton", team, select, "PrevTeam");
		Btn("NextTeamButton", team, select, "NextTeam");

		select.BotInfoWindow = Obj("BotInfoWindow", w, false);
		select.BotDescription = Label("BotDescription", select.BotInfoWindow);

		// Shown for players only: the toggle that hides locked pieces in the grids.
		GameObject options = Obj("PlayerOptions", w);
		select.PlayerOptions = new[] { options };
		Toggle hideLocked = Add<Toggle>("HideLockedToggle", options);

		// One grid per outfit slot, filled from its template slot by SlotGridPopulator ("slot1", "slot2"... after it).
		GameObject grids = Obj("OutfitSlots", w);
		for (int i = 0; i < PartNames.Length; i++)
		{
			var grid = Add<SlotGridPopulator>(PartNames[i] + "Grid", grids);
			grid.db = db.outfits;
			grid.location = new[] { (OutfitLocation)i };
			grid.visToggle = hideLocked;
			var slot = Add<UIItemSlot>(PartNames[i] + "Slot", grid.gameObject);
			slot.iconGraphic = Add<Image>("Icon", slot.gameObject);
			var manage = slot.gameObject.AddComponent<CharacterSetupSlotManager>();
			manage.slot = slot;
			manage.itemDatabase = db.outfits;
			manage.outfit = look;
			manage.lockIcon = Icon("Lock", slot.gameObject, "locked");
			Wire(slot.gameObject, manage, "OnClick");
			grid.slot = manage;
		}
		return w;
	}

	/// <summary>The store: the offer panel (filled and cloned per offer by StoreManager), the gem count, promo
	/// codes, the not-enough-gems and invalid-code windows and the unlock pages with their pager.</summary>
	static GameObject BuildStore(GameObject canvas, StartScreenManager manager)
	{
		GameObject w = Obj("StoreWindow", canvas, false);
		var store = w.AddComponent<StoreManager>();
		store.offerDb = GameAssets.purchases;
		store.jemsRemaining = Label("GemsText", w);

		var offer = store.item = Add<PurchaseUI>("Offer", Obj("OfferList", w));
		GameObject o = offer.gameObject;
		offer.title = Label("OfferTitle", o);
		offer.desc = Label("OfferDescription", o);
		offer.icon = Add<Image>("OfferIcon", o);
		offer.CashButton = Button("CashButton", o).gameObject;
		offer.CashButton.AddComponent<IAPButton>();
		offer.cashText = Label("CashPrice", offer.CashButton);
		offer.DiamondButton = Button("DiamondButton", o).gameObject;
		offer.diamondText = Label("DiamondPrice", offer.DiamondButton);
		offer.VideoButton = Button("VideoButton", o).gameObject;
		offer.VideoButton.AddComponent<VideoAddButton>();
		offer.SoldOutText = Label("SoldOut", o, "Sold Out").gameObject;

		store.codeInput = Input("CodeInput", w);
		Btn("ApplyCodeButton", w, store, "ApplyCodePressed");
		Btn("StoreCloseButton", w, manager, "HideStoreWindow");
		store.NotEnoughGemsWindow = Obj("NotEnoughGemsWindow", w, false);
		Btn("NotEnoughGemsOkButton", store.NotEnoughGemsWindow, store, "HideNotEnoughGems");
		store.CodeInvalidWindow = Obj("CodeInvalidWindow", w, false);
		Btn("CodeInvalidOkButton", store.CodeInvalidWindow, store, "HideCodeInvalidWindow");

		GameObject unlocks = store.unlocksWindow = Obj("UnlocksWindow", w, false);
		store.pageContainer = Obj("UnlockPages", unlocks);
		var pager = store.pagination = unlocks.AddComponent<UIPagination>();
		pager.pagesContainer = store.pageContainer.transform;
		pager.pageText = Label("PageText", unlocks);
		pager.buttonPrev = Button("PrevPageButton", unlocks);
		pager.buttonNext = Button("NextPageButton", unlocks);
		store.page1 = BuildLootPage();
		return w;
	}

	/// <summary>The prefab of one unlock page: what was found (gems, item or arrow, level, outfit pieces), unlock and trade in.</summary>
	static LootManager BuildLootPage()
	{
		GameObject p = Obj("LootPage");
		p.AddComponent<RectTransform>();
		var page = p.AddComponent<LootManager>();
		page.titleText = Label("LootTitle", p);
		page.descText = Label("LootDescription", p);
		page.unlockButton = Button("UnlockButton", p);
		page.unlockText = Label("UnlockText", page.unlockButton.gameObject, "Unlock");
		page.tradeInButton = Button("TradeInButton", p);
		page.tradeInText = Label("TradeInText", page.tradeInButton.gameObject);
		page.gems = Obj("GemsFound", p);
		page.item = Obj("ItemFound", p);
		page.ItemImage = Add<Image>("ItemImage", page.item);
		page.level = Obj("LevelFound", p);
		page.levelImage = Add<Image>("LevelImage", page.level);
		page.outfit = Add<OutfitElementUI>("OutfitFound", p);
		Parts<Image>(page.outfit, page.outfit.gameObject);
		return Host.MakePrefab(page);
	}
}
