/*
 * Runs the character select screen. The user pages through saved characters, or through bot
 * appearances once the players are done, and edits, renames, creates, deletes or assigns a team to
 * them. curOption indexes game.characters.data while curPlayer is below the player count, and
 * otherwise game.bots.botAppearance with its parallel botBehaviors. Nearly every method repeats
 * that test. Most actions call SaveCurrent before moving curOption, then RefreshOutfit and
 * RefreshButtons show the new selection. In pass-the-phone play, DoneButtonPressed copies entries
 * into player and bot slots one press at a time; network modes hand over to the lobby.
 */
using DranoDex;
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class CharacterSelectManager : MonoBehaviour
{
	public GlobalDatabase game;

	public CharacterOutfitManager outfit;

	public StartScreenManager startScreen;

	public GameObject[] PlayerOptions;

	public Text BotDescription;

	public GameObject BotInfoWindow;

	public GameObject[] teamControls;

	public Text teamText;

	/// <summary>
	/// Index of the selected entry in whichever list is active; RefreshOutfit pulls it back into
	/// range.
	/// </summary>
	private int curOption;

	/// <summary>
	/// Count of player slots already filled in pass-the-phone play. While it is below
	/// numberOfPlayers, the character list is the active one.
	/// </summary>
	private int curPlayer;

	/// <summary>
	/// Count of bot slots already filled; it only advances after every player slot is done.
	/// </summary>
	private int curBot;

	public Text nameText;

	public Text playerSelectText;

	public Text newNameText;

	public GameObject renameWindow;

	public GameObject prevButton;

	public GameObject nextButton;

	public GameObject colorPicker;

	public Prototype.NetworkLobby.LobbyMainMenu lobbyMainMenu;

	/// <summary>
	/// Selects which color OnChangeColor sets: COUNT stands for skin, while HAIR and EYE stand for
	/// their own colors.
	/// </summary>
	private OutfitLocation colorTarget;

	public string[] TeamNames;

	/// <summary>
	/// Index into TeamNames. NextTeam and PrevTeam clamp it at the ends rather than wrapping it.
	/// </summary>
	public int curTeamName;

	/// <summary>
	/// Each time the screen opens, rebuilds the players, bots and botBehaviors slot arrays at the
	/// configured sizes with blank entries. A new round therefore starts with every slot empty and
	/// every index at zero.
	/// </summary>
	private void OnEnable()
	{
		this.curPlayer = 0;
		this.curBot = 0;
		this.curTeamName = 0;
		this.curOption = 0;
		this.game.rules.data.players = new SavedCharacter[this.game.rules.data.numberOfPlayers];
		for (int i = 0; i < this.game.rules.data.numberOfPlayers; i++)
		{
			this.game.rules.data.players[i] = new SavedCharacter();
		}
		this.game.rules.data.bots = new SavedCharacter[this.game.rules.data.numberOfBots];
		for (int j = 0; j < this.game.rules.data.numberOfBots; j++)
		{
			this.game.rules.data.bots[j] = new SavedCharacter();
		}
		this.game.rules.data.botBehaviors = new BotBehavior[this.game.rules.data.numberOfBots];
		for (int k = 0; k < this.game.rules.data.numberOfBots; k++)
		{
			this.game.rules.data.botBehaviors[k] = new BotBehavior();
		}
		this.playerSelectText.text = "Player 1 of " + this.game.rules.data.players.Length;
		this.BotDescription.gameObject.SetActive(false);
		this.BotInfoWindow.SetActive(false);
		GameObject[] playerOptions = this.PlayerOptions;
		for (int l = 0; l < playerOptions.Length; l++)
		{
			playerOptions[l].SetActive(true);
		}
		this.RefreshOutfit();
		this.RefreshButtons();
		GameObject[] controls = this.teamControls;
		for (int m = 0; m < controls.Length; m++)
		{
			GameObject control = controls[m];
			if (this.game.IsTeamGame())
			{
				control.SetActive(true);
			}
			else
			{
				control.SetActive(false);
			}
		}
		// Index 0 is used here without a bounds check, so this needs at least one saved character
		// and at least one team name.
		this.game.characters.data[this.curOption].teamName = this.TeamNames[this.curTeamName];
		this.RefreshTeamText();
	}
		
	private void Start ()
	{
	}
	
	public void ShowSkinColorPicker()
	{
		// OutfitLocation.COUNT is the skin marker, because OnChangeColor maps it to SetSkinColor.
		this.colorTarget = OutfitLocation.COUNT;
		this.colorPicker.SetActive(true);
	}
	
	public void ShowHairColorPikcer()
	{
		this.colorTarget = OutfitLocation.HAIR;
		this.colorPicker.SetActive(true);
	}
	
	public void ShowEyeColorPikcer()
	{
		this.colorTarget = OutfitLocation.EYE;
		this.colorPicker.SetActive(true);
	}
	
	public void HideSkinColorPicker()
	{
		this.colorPicker.SetActive(false);
	}
	
	public void HideHairColorPikcer()
	{
		this.colorPicker.SetActive(false);
	}
	
	public void OnChangeColor(Color32 col)
	{
		// Any target other than these three leaves the outfit unchanged.
		switch (this.colorTarget)
		{
		case OutfitLocation.COUNT:
			this.outfit.SetSkinColor(col);
			break;
		case OutfitLocation.HAIR:
			this.outfit.SetHairColor(col);
			break;
		case OutfitLocation.EYE:
			this.outfit.SetEyeColor(col);
			break;
		}
	}
	
	/// <summary>
	/// Replaces the whole selected entry with the outfit's current state. An out-of-range index, or
	/// all players done with no bots, writes nothing.
	/// </summary>
	public void CommitCurrentOutfit()
	{
		if (this.curPlayer < this.game.rules.data.numberOfPlayers)
		{
			if (this.game.characters.data.Length <= this.curOption || this.curOption < 0)
			{
				return;
			}
			this.game.characters.data[this.curOption] = this.outfit.GetSavedCharacter();
		}
		else if (this.game.rules.data.numberOfBots > 0)
		{
			if (this.game.bots.botAppearance.Length <= this.curOption || this.curOption < 0)
			{
				return;
			}
			this.game.bots.botAppearance[this.curOption] = this.outfit.GetSavedCharacter();
		}
	}
	
	public void SaveCurrent()
	{
		this.CommitCurrentOutfit();
		this.game.SaveData();
	}
	
	public void RenamePressed()
	{
		if (this.curPlayer < this.game.rules.data.numberOfPlayers)
		{
			if (this.game.characters.data.Length <= this.curOption || this.curOption < 0)
			{
				return;
			}
		}
		else if (this.game.rules.data.numberOfBots > 0)
		{
			if (this.game.bots.botAppearance.Length <= this.curOption || this.curOption < 0)
			{
				return;
			}
		}
		// Also reached when every player slot is filled and there are no bots, since neither
		// branch returns in that case.
		this.renameWindow.SetActive(true);
	}
	
	public void RefreshTeamText()
	{
		this.teamText.text = this.TeamNames[this.curTeamName];
	}
	
	/// <summary>
	/// Steps to the next team name and stops at the last: with three names and index 2, the index
	/// stays 2. The name is written onto the selected entry.
	/// </summary>
	public void NextTeam()
	{
		this.curTeamName++;
		if (this.curTeamName >= this.TeamNames.Length)
		{
			this.curTeamName = this.TeamNames.Length - 1;
		}
		if (this.curPlayer < this.game.rules.data.numberOfPlayers)
		{
			if (this.game.characters.data.Length <= this.curOption || this.curOption < 0)
			{
				return;
			}
			this.game.characters.data[this.curOption].teamName = this.TeamNames[this.curTeamName];
		}
		else if (this.game.rules.data.numberOfBots > 0)
		{
			if (this.game.bots.botAppearance.Length <= this.curOption || this.curOption < 0)
			{
				return;
			}
			this.game.bots.botAppearance[this.curOption].teamName = this.TeamNames[this.curTeamName];
		}
		this.RefreshTeamText();
	}
	
	public void PrevTeam()
	{
		this.curTeamName--;
		if (this.curTeamName < 0)
		{
			this.curTeamName = 0;
		}
		if (this.curPlayer < this.game.rules.data.numberOfPlayers)
		{
			if (this.game.characters.data.Length <= this.curOption || this.curOption < 0)
			{
				return;
			}
			this.game.characters.data[this.curOption].teamName = this.TeamNames[this.curTeamName];
		}
		else if (this.game.rules.data.numberOfBots > 0)
		{
			if (this.game.bots.botAppearance.Length <= this.curOption || this.curOption < 0)
			{
				return;
			}
			this.game.bots.botAppearance[this.curOption].teamName = this.TeamNames[this.curTeamName];
		}
		this.RefreshTeamText();
	}
	
	/// <summary>
	/// Writes the new name and an invariant-culture timestamp onto the stored entry. It then sets
	/// the outfit's own name as well, because CommitCurrentOutfit right after replaces the entry
	/// with the outfit's state.
	/// </summary>
	public void RenameDone()
	{
		if (this.curPlayer < this.game.rules.data.numberOfPlayers)
		{
			if (this.game.characters.data.Length <= this.curOption || this.curOption < 0)
			{
				return;
			}
			this.game.characters.data[this.curOption].charName = this.newNameText.text;
			this.game.characters.data[this.curOption].modified = DateTime.Now.ToString(CultureInfo.InvariantCulture);
		}
		else if (this.game.rules.data.numberOfBots > 0)
		{
			if (this.game.bots.botAppearance.Length <= this.curOption || this.curOption < 0)
			{
				return;
			}
			this.game.bots.botAppearance[this.curOption].charName = this.newNameText.text;
			this.game.bots.botAppearance[this.curOption].modified = DateTime.Now.ToString(CultureInfo.InvariantCulture);
		}
		this.outfit.outfit.charName = this.newNameText.text;
		this.CommitCurrentOutfit();
		this.RefreshButtons();
		this.RefreshOutfit();
		this.renameWindow.SetActive(false);
	}
	
	/// <summary>
	/// Runs after a player slot is filled. Once all players are done and bots exist, it switches to
	/// bot appearances, selects the first, hides the player-only options and shows the bot
	/// description.
	/// </summary>
	private void CheckSwitchToBotView()
	{
		if (this.curPlayer >= this.game.rules.data.numberOfPlayers && this.game.rules.data.numberOfBots > 0)
		{
			this.curOption = 0;
			// With no saved bots, CreateNew takes its bot branch here, because curPlayer has
			// already reached the player count. This leaves at least one bot to show.
			if (this.game.bots.botAppearance.Length < 1)
			{
				this.CreateNew();
			}
			this.RefreshOutfit();
			StartScreenGlobals.globals.designingBots = true;
			this.BotDescription.gameObject.SetActive(true);
			this.BotInfoWindow.SetActive(true);
			GameObject[] playerOptions = this.PlayerOptions;
			for (int i = 0; i < playerOptions.Length; i++)
			{
				playerOptions[i].SetActive(false);
			}
			this.RefreshButtons();
			this.playerSelectText.text = "Bot " + (this.curBot + 1) + " of " + this.game.rules.data.numberOfBots;
		}
	}
	
	/// <summary>
	/// In pass-the-phone play, each press fills one slot, players before bots. With 2 players and 1
	/// bot, the first two presses fill players 0 and 1, and the second also switches to bots. The
	/// third press fills bot 0 and loads scene 1.
	/// </summary>
	public void DoneButtonPressed()
	{
		if (this.game.rules.data.playType == PlayType.PASS_THE_PHONE_MULTIPLAYER)
		{
			if (this.curPlayer < this.game.rules.data.numberOfPlayers)
			{
				// SaveCurrent first replaces the selected entry in characters.data with the outfit's
				// current state, so the player slot receives the edits.
				this.SaveCurrent();
				this.game.rules.data.players[this.curPlayer] = this.game.characters.data[this.curOption];
				this.game.characters.data[this.curOption].teamName = this.TeamNames[this.curTeamName];
				this.game.SaveData();
				this.curPlayer++;
				// Both counters reaching their totals means this was the last slot; the check
				// below then loads scene 1.
				if (this.curPlayer >= this.game.rules.data.numberOfPlayers && this.curBot >= this.game.rules.data.numberOfBots)
				{
					this.playerSelectText.text = "Loading...";
				}
				else
				{
					this.playerSelectText.text = "Player " + (this.curPlayer + 1) + " of " + this.game.rules.data.players.Length;
				}
				this.CheckSwitchToBotView();
			}
			else if (this.curBot < this.game.rules.data.numberOfBots)
			{
				// The appearance and the behavior are taken from the same index, so the two bot
				// lists must stay the same length. SaveCurrent first stores the outfit's edits in
				// the appearance that the bot slot receives.
				this.SaveCurrent();
				this.game.rules.data.bots[this.curBot] = this.game.bots.botAppearance[this.curOption];
				this.game.rules.data.botBehaviors[this.curBot] = this.game.bots.botBehaviors[this.curOption];
				this.game.bots.botAppearance[this.curOption].teamName = this.TeamNames[this.curTeamName];
				this.game.SaveData();
				this.curBot++;
				if (this.curPlayer >= this.game.rules.data.numberOfPlayers && this.curBot >= this.game.rules.data.numberOfBots)
				{
					this.playerSelectText.text = "Loading...";
				}
				else
				{
					this.playerSelectText.text = "Bot " + (this.curBot + 1) + " of " + this.game.rules.data.numberOfBots;
				}
			}
			// This is also true on the first press when both counts are 0, so the scene loads with
			// no slots filled.
			if (this.curPlayer >= this.game.rules.data.numberOfPlayers && this.curBot >= this.game.rules.data.numberOfBots)
			{
				StartScreenGlobals.globals.designingBots = false;
				SceneManager.LoadScene(1);
			}
		}
		else if (this.game.rules.data.playType == PlayType.NETWORK_MULTIPLAYER)
		{
			// Network modes skip slot filling. The windows close and the lobby takes over with
			// join, host, server list or matchmaking game creation, depending on playType.
			this.startScreen.HideCharacterSelect();
			this.startScreen.HideGameSettingsWindow();
			this.startScreen.HideGameTypeWindow();
			this.lobbyMainMenu.OnClickJoin();
		}
		else if (this.game.rules.data.playType == PlayType.NETWORK_MULTIPLAYER_HOST)
		{
			this.startScreen.HideCharacterSelect();
			this.startScreen.HideGameSettingsWindow();
			this.startScreen.HideGameTypeWindow();
			this.lobbyMainMenu.OnClickHost();
		}
		else if (this.game.rules.data.playType == PlayType.MATCHMAKER_MULTIPLAYER)
		{
			this.startScreen.HideCharacterSelect();
			this.startScreen.HideGameSettingsWindow();
			this.startScreen.HideGameTypeWindow();
			this.lobbyMainMenu.OnClickOpenServerList();
		}
		else if (this.game.rules.data.playType == PlayType.MATCHMAKER_MULTIPLAYER_HOST)
		{
			this.startScreen.HideCharacterSelect();
			this.startScreen.HideGameSettingsWindow();
			this.startScreen.HideGameTypeWindow();
			this.lobbyMainMenu.OnClickCreateMatchmakingGame();
		}
	}
	
	/// <summary>
	/// Next is hidden on the last entry and Prev on the first: with three entries and curOption 2,
	/// only Prev shows. With all players done and no bots, Next keeps its previous state.
	/// </summary>
	public void RefreshButtons()
	{
		if (this.curPlayer < this.game.rules.data.numberOfPlayers)
		{
			if (this.curOption >= this.game.characters.data.Length - 1)
			{
				this.nextButton.SetActive(false);
			}
			else
			{
				this.nextButton.SetActive(true);
			}
		}
		else if (this.game.rules.data.numberOfBots > 0)
		{
			if (this.curOption >= this.game.bots.botAppearance.Length - 1)
			{
				this.nextButton.SetActive(false);
			}
			else
			{
				this.nextButton.SetActive(true);
			}
		}
		if (this.curOption <= 0)
		{
			this.prevButton.SetActive(false);
		}
		else
		{
			this.prevButton.SetActive(true);
		}
	}
	
	/// <summary>
	/// Saves before moving so the edits stay with the entry they were made on. Stepping past either
	/// end is pulled back into range by RefreshOutfit.
	/// </summary>
	public void NextCharacter()
	{
		this.SaveCurrent();
		this.curOption++;
		this.RefreshOutfit();
		this.RefreshButtons();
	}
	
	public void PrevCharacter()
	{
		this.SaveCurrent();
		this.curOption--;
		this.RefreshOutfit();
		this.RefreshButtons();
	}
	
	/// <summary>
	/// Appends a new entry with a default name, a timestamp and default outfit ids to the active
	/// list, then selects it.
	/// </summary>
	public void CreateNew()
	{
		SavedCharacter savedCharacter = new SavedCharacter();
		savedCharacter.charName = "New Character";
		savedCharacter.modified = DateTime.Now.ToString(CultureInfo.InvariantCulture);
		// One id per OutfitLocation, read back by index in RefreshOutfit. A 0 entry is stored like
		// any other id.
		savedCharacter.OutfitIds = new int[(int)OutfitLocation.COUNT];
		savedCharacter.OutfitIds[(int)OutfitLocation.EYEBROW] = 5003;
		savedCharacter.OutfitIds[(int)OutfitLocation.EYE] = 5032;
		savedCharacter.OutfitIds[(int)OutfitLocation.MOUTH] = 5085;
		savedCharacter.OutfitIds[(int)OutfitLocation.BEARD] = 0;
		savedCharacter.OutfitIds[(int)OutfitLocation.HELMET] = 0;
		savedCharacter.OutfitIds[(int)OutfitLocation.GLASSES] = 0;
		savedCharacter.OutfitIds[(int)OutfitLocation.MASK] = 0;
		savedCharacter.OutfitIds[(int)OutfitLocation.HAIR] = 5264;
		savedCharacter.OutfitIds[(int)OutfitLocation.BACK] = 0;
		savedCharacter.OutfitIds[(int)OutfitLocation.LEGS] = 5333;
		savedCharacter.OutfitIds[(int)OutfitLocation.ARML] = 5330;
		savedCharacter.OutfitIds[(int)OutfitLocation.ARMR] = 5331;
		savedCharacter.OutfitIds[(int)OutfitLocation.TORSO] = 5329;
		savedCharacter.OutfitIds[(int)OutfitLocation.PELVIS] = 5332;
		// Commits the current edits while curOption still points at the entry they belong to.
		this.SaveCurrent();
		if (this.curPlayer < this.game.rules.data.numberOfPlayers)
		{
			int newLength = 1;
			if (this.game.characters.data != null)
			{
				newLength = this.game.characters.data.Length + 1;
			}
			// Copies the old entries into an array one longer and puts the new entry at the end;
			// with 3 characters, it lands at index 3.
			SavedCharacter[] characters = new SavedCharacter[newLength];
			for (int i = 0; i < this.game.characters.data.Length; i++)
			{
				characters[i] = this.game.characters.data[i];
			}
			this.game.characters.data = characters;
			this.curOption = this.game.characters.data.Length - 1;
			this.game.characters.data[this.curOption] = savedCharacter;
		}
		else if (this.game.rules.data.numberOfBots > 0)
		{
			int newLength = 1;
			// The new length comes from botBehaviors. Both bot arrays are rebuilt together, so an
			// appearance and its behavior keep sharing an index.
			if (this.game.bots.botBehaviors != null)
			{
				newLength = this.game.bots.botBehaviors.Length + 1;
			}
			SavedCharacter[] appearances = new SavedCharacter[newLength];
			BotBehavior[] behaviors = new BotBehavior[newLength];
			for (int j = 0; j < this.game.bots.botAppearance.Length; j++)
			{
				appearances[j] = this.game.bots.botAppearance[j];
				behaviors[j] = this.game.bots.botBehaviors[j];
			}
			this.game.bots.botAppearance = appearances;
			this.game.bots.botBehaviors = behaviors;
			this.curOption = this.game.bots.botBehaviors.Length - 1;
			if (this.game.bots.botAppearance.Length <= this.curOption || this.curOption < 0)
			{
				this.curOption = 0;
			}
			this.game.bots.botAppearance[this.curOption] = savedCharacter;
			// A new bot gets a default BotBehavior alongside its appearance.
			this.game.bots.botBehaviors[this.curOption] = new BotBehavior();
		}
		this.RefreshOutfit();
		this.RefreshButtons();
	}
	
	/// <summary>
	/// Removes the selected entry from the active list, saving first. If it was the only entry, the
	/// list is emptied and CreateNew adds a fresh default, so the list never stays empty.
	/// </summary>
	public void DeleteCurrent()
	{
		this.SaveCurrent();
		if (this.curPlayer < this.game.rules.data.numberOfPlayers)
		{
			if (this.game.characters.data.Length <= this.curOption || this.curOption < 0)
			{
				return;
			}
			int newLength = 1;
			if (this.game.characters.data != null)
			{
				newLength = this.game.characters.data.Length - 1;
			}
			if (newLength < 1)
			{
				this.game.characters.data = new SavedCharacter[0];
				// With the array now empty, the SaveCurrent inside CreateNew finds curOption out
				// of range and writes nothing. The new entry then becomes the only one.
				this.CreateNew();
			}
			else
			{
				// Skips the removed index by shifting later entries down: deleting index 1 of 4
				// maps new indices 0, 1, 2 to old 0, 2, 3. Afterwards the last entry is selected.
				SavedCharacter[] characters = new SavedCharacter[newLength];
				for (int i = 0; i < characters.Length; i++)
				{
					int oldIndex = i;
					if (i >= this.curOption)
					{
						oldIndex++;
					}
					characters[i] = this.game.characters.data[oldIndex];
				}
				this.game.characters.data = characters;
				this.curOption = this.game.characters.data.Length - 1;
				this.RefreshOutfit();
				this.RefreshButtons();
			}
		}
		else if (this.game.rules.data.numberOfBots > 0)
		{
			if (this.game.bots.botAppearance.Length <= this.curOption || this.curOption < 0)
			{
				return;
			}
			int newLength = 1;
			if (this.game.bots.botAppearance != null)
			{
				newLength = this.game.bots.botAppearance.Length - 1;
			}
			if (newLength < 1)
			{
				this.game.bots.botAppearance = new SavedCharacter[0];
				this.game.bots.botBehaviors = new BotBehavior[0];
				this.CreateNew();
			}
			else
			{
				SavedCharacter[] appearances = new SavedCharacter[newLength];
				// Behaviors are shifted with the same mapping, which keeps them aligned with the
				// appearances.
				BotBehavior[] behaviors = new BotBehavior[newLength];
				for (int j = 0; j < appearances.Length; j++)
				{
					int oldIndex = j;
					if (j >= this.curOption)
					{
						oldIndex++;
					}
					appearances[j] = this.game.bots.botAppearance[oldIndex];
					behaviors[j] = this.game.bots.botBehaviors[oldIndex];
				}
				this.game.bots.botAppearance = appearances;
				this.game.bots.botBehaviors = behaviors;
				this.curOption = this.game.bots.botAppearance.Length - 1;
				this.RefreshOutfit();
				this.RefreshButtons();
			}
		}
	}
	
	/// <summary>
	/// Clamps curOption into the active list and loads that entry's name, colors and outfit ids
	/// into the outfit. This component's GameObject takes the name as well.
	/// </summary>
	public void RefreshOutfit()
	{
		if (this.curOption < 0)
		{
			this.curOption = 0;
		}
		if (this.curPlayer < this.game.rules.data.numberOfPlayers)
		{
			if (this.curOption >= this.game.characters.data.Length)
			{
				this.curOption = this.game.characters.data.Length - 1;
			}
			// An empty character list leaves curOption at -1 after clamping, so this returns
			// without touching the outfit.
			if (this.game.characters.data.Length <= this.curOption || this.curOption < 0)
			{
				return;
			}
			this.nameText.text = this.game.characters.data[this.curOption].charName;
			base.name = this.nameText.text;
			this.outfit.SetName(this.nameText.text);
			this.outfit.SetSkinColor(this.game.characters.data[this.curOption].skinColor);
			this.outfit.SetHairColor(this.game.characters.data[this.curOption].hairColor);
			this.outfit.SetEyeColor(this.game.characters.data[this.curOption].eyeColor);
			// Each stored id goes to the OutfitLocation equal to its array index.
			for (int i = 0; i < this.game.characters.data[this.curOption].OutfitIds.Length; i++)
			{
				this.outfit.SetOutfitElement((OutfitLocation)i, this.game.characters.data[this.curOption].OutfitIds[i]);
			}
		}
		else if (this.game.rules.data.numberOfBots > 0)
		{
			if (this.curOption >= this.game.bots.botAppearance.Length)
			{
				this.curOption = this.game.bots.botAppearance.Length - 1;
			}
			// The bot description comes from botBehaviors at the same index as the appearance.
			this.BotDescription.text = this.game.bots.botBehaviors[this.curOption].description;
			this.nameText.text = this.game.bots.botAppearance[this.curOption].charName;
			base.name = this.nameText.text;
			this.outfit.SetName(this.nameText.text);
			this.outfit.SetSkinColor(this.game.bots.botAppearance[this.curOption].skinColor);
			this.outfit.SetHairColor(this.game.bots.botAppearance[this.curOption].hairColor);
			this.outfit.SetEyeColor(this.game.bots.botAppearance[this.curOption].eyeColor);
			for (int j = 0; j < this.game.bots.botAppearance[this.curOption].OutfitIds.Length; j++)
			{
				this.outfit.SetOutfitElement((OutfitLocation)j, this.game.bots.botAppearance[this.curOption].OutfitIds[j]);
			}
		}
	}
}
