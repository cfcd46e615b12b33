/*
 * Drives the start screen. It shows and hides a set of menu windows and writes the player's menu
 * choices (play type, game type, level, player slots) into db.rules.data. It also handles login,
 * redeem codes and a welcome reward after login. Awake loads the database before Start hides every
 * window except the main menu group. A login sets the shared StartScreenGlobals state, fills the
 * code-to-offer table and starts a server load; DataLoadedFromServer then decides whether to show
 * the welcome screen, whose OK button redeems JUMP_START through ApplyCode. A redeemed code is
 * passed to the store's StoreManager, which rolls the rewards, and is then added to the player's
 * used-code list and saved to the server.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Prototype.NetworkLobby;
using DranoDex;

/// <summary>
/// Menu flow: host and local choices go through game type, level select and game settings to
/// character select, while join choices go straight to character select.
/// </summary>
public class StartScreenManager : MonoBehaviour
{
        public GameObject settingsWindow;
        public GameObject loginWindow;
        public GameObject gameTypeWindow;
        public GameObject gameModeWindow;
        public GameObject levelSelectWindow;
        public GameObject networkGameWindow;
        public GameObject characterSelectWindow;
        public GameObject gameMenuGroup;
        public GameObject gameMenuGroup2;
        public GameObject gameSettingsWindow;
        public GameObject storeWindow;
        public GameObject lobbyBackground;
        /// <summary>
        /// Fields that only apply to team games; ShowGameSettingsWindow hides them for the
        /// free-for-all game types.
        /// </summary>
        public GameObject[] TeamSpecificFields;
        /// <summary>
        /// One entry per level. Its Length is the highest valid level number, because levels are
        /// numbered from 1.
        /// </summary>
        public levelInfo[] levelInfo;

        /// <summary>
        /// Maps a redeem code to the reward it grants. Within this class it is filled only by
        /// DefinePurchaseOffers, which runs on login, so before any login CodeValid rejects every
        /// code.
        /// </summary>
        public Dictionary<string, PurchaseOffer> offers = new Dictionary<string, PurchaseOffer>();
        public GameObject StoreButton;
        public GameObject LoginButton;
        public GameObject LogoutButton;
        public GameObject WelcomScreen;

        // Add a reference for the lobby main menu
        public LobbyMainMenu lobbyMenu;
        public GlobalDatabase db;

        /// <summary>
        /// Set on login and cleared by the next DataLoadedFromServer call, so the welcome check and
        /// the lastuserid write run once per login rather than on every server load.
        /// </summary>
        bool justLoggedIn;

        void Awake()
        {
                // Loading in Awake puts the data in place before any Start in the scene runs,
                // including this class's own Start.
                db.LoadData();
        }

        void Start()
        {
                lobbyBackground.SetActive(false);
                settingsWindow.SetActive(false);
                loginWindow.SetActive(false);
                gameModeWindow.SetActive(false);
                gameTypeWindow.SetActive(false);
                gameSettingsWindow.SetActive(false);
                storeWindow.SetActive(false);

                // Goes through GetNetworkGameWindow because the lobby object may not be assigned
                // in the inspector.
                GetNetworkGameWindow().SetActive(false);
                characterSelectWindow.SetActive(false);
                gameMenuGroup.SetActive(true);
                levelSelectWindow.SetActive(false);
                // Team-only fields start visible; ShowGameSettingsWindow decides their final state
                // once a game type is known.
                foreach (GameObject TeamSpecificField in TeamSpecificFields)
                {
                        TeamSpecificField.SetActive(true);
                }

                // The encrypted prefs have to be initialized before the GetInt below can read
                // them.
                ZPlayerPrefs.Initialize("YOUR_PREFS_PASSWORD", "YOUR_PREFS_SALT");
                // Falls back to 0 when the key is absent, so the login window opens by itself only
                // when a positive value was stored.
                int StayLoggedIn = ZPlayerPrefs.GetInt("Stay Logged In", 0, true);
                if (StayLoggedIn > 0)
                {
                        loginWindow.SetActive(true);
                }
        }

        /// <summary>
        /// Returns the assigned lobby object, or else looks up an object named LobbyManager and
        /// caches it in networkGameWindow. The lookup is repeated up to 1000 times; if nothing is
        /// found, the field stays null and null is returned.
        /// </summary>
        GameObject GetNetworkGameWindow()
        {
                if (networkGameWindow == null)
                {
                        for (int lp = 0; lp < 1000 && networkGameWindow == null; lp++)
                        {
                                networkGameWindow = GameObject.Find("LobbyManager");
                        }
                }
                return networkGameWindow;
        }

        /// <summary>
        /// Sets the store, login and logout buttons every frame from the shared LoggedIn flag, so
        /// Logout and OnSuccessfulLogin only need to change the flag.
        /// </summary>
        void Update()
        {
                if (StartScreenGlobals.globals.LoggedIn)
                {
                        StoreButton.SetActive(true);
                        LogoutButton.SetActive(true);
                        LoginButton.SetActive(false);
                }
                else
                {
                        StoreButton.SetActive(false);
                        LogoutButton.SetActive(false);
                        LoginButton.SetActive(true);
                }
        }

        /// <summary>
        /// Each offer gives a single roll with diamondChance 1; other fields keep PurchaseOffer's
        /// defaults. Running this again overwrites the same three keys rather than adding more.
        /// </summary>
        public void DefinePurchaseOffers()
        {
                PurchaseOffer JumpStart = new PurchaseOffer();
                JumpStart.diamondValue = 500;
                JumpStart.numberOfItems = 1;
                JumpStart.diamondChance = 1;

                PurchaseOffer Phat1 = new PurchaseOffer();
                Phat1.diamondValue = 1000;
                Phat1.numberOfItems = 1;
                Phat1.diamondChance = 1;

                PurchaseOffer CurrencyCode = new PurchaseOffer();
                CurrencyCode.diamondValue = 20;
                CurrencyCode.numberOfItems = 1;
                CurrencyCode.diamondChance = 1;
                
                offers["CHUMP_CHANGE"] = CurrencyCode;
                offers["JUMP_START"] = JumpStart;
                offers["FRIENDS_AND_FAMILY"] = Phat1;
        }

        /// <summary>
        /// A code is valid when it is a key in offers and is not yet in the player's codesused
        /// list; the comparison is exact. Example: after login with codesused = ["JUMP_START"],
        /// "JUMP_START" is rejected and "CHUMP_CHANGE" is accepted.
        /// </summary>
        public bool CodeValid(string code)
        {
                bool codeUsed = false;
                // Reads the used-code list through StartScreenGlobals.globals.manager, not through
                // this instance's db field.
                foreach(string key in StartScreenGlobals.globals.manager.db.playerInfo.data.codesused)
                {
                        if(key == code)
                        {
                                codeUsed = true;
                        }
                }

                return (!codeUsed && offers.ContainsKey(code));
        }

        /// <summary>
        /// Re-checks validity itself, so callers such as WelcomScreenOk can call it directly
        /// without checking first.
        /// </summary>
        public void ApplyCode(string code)
        {
                if (CodeValid(code))
		{
                        // If the store window has no StoreManager, nothing is granted and the code
                        // is not marked as used.
                        StoreManager mgr = StartScreenGlobals.globals.manager.storeWindow.GetComponent<StoreManager>();
                        if (mgr)
                        {
				// The store window opens first so that the unlock pages built by OfferPurchased
				// appear inside it.
				StartScreenGlobals.globals.manager.ShowStoreWindow();
				mgr.OfferPurchased(offers[code]);

				//We "use" the code
				string[] codes = new string[StartScreenGlobals.globals.manager.db.playerInfo.data.codesused.Length + 1];
				// Copies the used codes into an array one slot longer and puts this code in the
				// last slot. For example, ["CHUMP_CHANGE"] becomes ["CHUMP_CHANGE", "JUMP_START"],
				// and from then on CodeValid rejects both codes.
				int lp = 0;
				foreach(string singlecode in StartScreenGlobals.globals.manager.db.playerInfo.data.codesused)
                                {
                                        codes[lp++] = singlecode;
                                }
				codes[lp] = code;
				StartScreenGlobals.globals.manager.db.playerInfo.data.codesused = codes;
				// Saves after the new array has been assigned, so the server copy includes the
				// code just used.
				StartScreenGlobals.globals.manager.db.SaveDataToServer();
                        }
		}
        }

        /// <summary>
        /// The order matters: lastuserid is read here before DataLoadedFromServer overwrites it, so
        /// lastUserId holds the previous session's user while currentUserId holds the new one.
        /// </summary>
        public void OnSuccessfulLogin(int id)
        {
                ZPlayerPrefs.Initialize("YOUR_PREFS_PASSWORD", "YOUR_PREFS_SALT");

                StartScreenGlobals.globals.LoggedIn = true;
                StartScreenGlobals.globals.currentUserId = id;
                StartScreenGlobals.globals.lastUserId = ZPlayerPrefs.GetInt("lastuserid");
                // Starts the server load; DataLoadedFromServer acts on the result only while
                // justLoggedIn is set.
                StartScreenGlobals.globals.manager.db.LoadDataFromServer();

                loginWindow.SetActive(false);
                // Offers are only defined here, so redeem codes start to work once a login has
                // succeeded.
                DefinePurchaseOffers();
                justLoggedIn = true;
        }

        public void ShowWelcomeScreen()
        {
                WelcomScreen.SetActive(true);
        }

        /// <summary>
        /// Does its work only on the first call after a login. It shows the welcome screen if
        /// JUMP_START is still unused and stores the current user id as lastuserid for the next
        /// login. msg is not read.
        /// </summary>
        public void DataLoadedFromServer(string msg)
        {
                if(justLoggedIn)
                {
                        justLoggedIn = false;
                        if (CodeValid("JUMP_START"))
                        {
                                ShowWelcomeScreen();
                        }
                        ZPlayerPrefs.SetInt("lastuserid", StartScreenGlobals.globals.currentUserId);

                }
        }

        /// <summary>
        /// Hides the welcome screen and redeems JUMP_START; if the code has been used in the
        /// meantime, ApplyCode does nothing.
        /// </summary>
        public void WelcomScreenOk()
        {
                WelcomScreen.SetActive(false);
                ApplyCode("JUMP_START");
        }

        /// <summary>
        /// Only the shared state changes here (currentUserId goes to -1); Update switches the
        /// buttons on the next frame.
        /// </summary>
        public void Logout()
        {
                StartScreenGlobals.globals.LoggedIn = false;
                StartScreenGlobals.globals.currentUserId = -1;
        }

        /// <summary>
        /// Levels are numbered from 1. Index 0 picks a random level from 1 to levelInfo.Length,
        /// since int Random.Range excludes its upper bound, and any index above Length is clamped
        /// to Length. Example with 4 levels: 0 gives 1 to 4, 7 gives 4, and 3 stays 3.
        /// </summary>
        public void SetlevelIndex(int index)
        {
                if(index == 0)
                {
			index = UnityEngine.Random.Range(1, this.levelInfo.Length + 1 ); //Levels are 1 indexed not 0
                }
                if( index > this.levelInfo.Length ) //Levels are 1 indexed not 0
                {
                        index = this.levelInfo.Length; //Levels are 1 indexed not 0
                }
		
		db.rules.data.level = index;
        }

        public void ShowNetworkGameWindow()
        {
                lobbyBackground.SetActive(true);
                GetNetworkGameWindow().SetActive(true);
        }

        public void HideNetworkGameWindow()
        {
                lobbyBackground.SetActive(false);
                GetNetworkGameWindow().SetActive(false);
        }

        public void ShowStoreWindow()
        {
                storeWindow.SetActive(true);
        }

        public void HideStoreWindow()
        {
                storeWindow.SetActive(false);
        }

        // Turorial Game

        public void ShowTutorialGame()
        {
                // Loads the scene at build index 1 in single mode, which replaces this start
                // screen.
                UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        }

        /// <summary>
        /// Picks evenly among the player's distinct unlocked levels, always including level 1, and
        /// then caps the result at 4. Example: unlocked {3, 3, 6} becomes [3, 6, 1]; if 6 is
        /// rolled, 4 is stored.
        /// </summary>
        public void RandomLevelSelected()
        {
                List<int> allLevels = new List<int>();
                foreach (int singelLeve in StartScreenGlobals.globals.manager.db.playerInfo.data.unlockedLevels)
                {
                        // Removing duplicates gives a level that appears twice in unlockedLevels
                        // no extra weight.
                        if (!allLevels.Contains(singelLeve))
                        {
                                allLevels.Add(singelLeve);
                        }
                }
                if (!allLevels.Contains(1))
                {
                        allLevels.Add(1);
                }

                db.rules.data.level = allLevels[UnityEngine.Random.Range(0, allLevels.Count)];
                if (db.rules.data.level > 4)
                {
                        db.rules.data.level = 4;
                }
                ShowGameSettingsWindow();
        }

        /// <summary>
        /// Turns every team-only field on first, so that switching from a free-for-all type back to
        /// a team type restores them. It then turns them off for DEATHMATCH, KING_OF_THE_HILL, TAG
        /// and ASSISTED_SUICIDE.
        /// </summary>
        public void ShowGameSettingsWindow()
        {
                foreach (GameObject TeamSpecificField in TeamSpecificFields)
                {
                        TeamSpecificField.SetActive(true);
                }
                if (db.rules.data.gameType == GameType.DEATHMATCH)
                {
                        foreach (GameObject TeamSpecificField in TeamSpecificFields)
                        {
                                TeamSpecificField.SetActive(false);
                        }
                }
                if (db.rules.data.gameType == GameType.KING_OF_THE_HILL)
                {
                        foreach (GameObject TeamSpecificField in TeamSpecificFields)
                        {
                                TeamSpecificField.SetActive(false);
                        }
                }
                if (db.rules.data.gameType == GameType.TAG)
                {
                        foreach (GameObject TeamSpecificField in TeamSpecificFields)
                        {
                                TeamSpecificField.SetActive(false);
                        }
                }
                if (db.rules.data.gameType == GameType.ASSISTED_SUICIDE)
                {
                        foreach (GameObject TeamSpecificField in TeamSpecificFields)
                        {
                                TeamSpecificField.SetActive(false);
                        }
                }
                // Settings follow level choice in the menu flow, so the level window closes as
                // this one opens.
                HideLevelSelectWindow();
                gameSettingsWindow.SetActive(true);
        }

        public void StartGame()
        {
                ShowCharacterSelect();
        }

        /// <summary>
        /// Local play shares one device, and like the host flows it goes on to game type selection.
        /// </summary>
        public void LocalGameSelected()
        {
                db.rules.data.playType = PlayType.PASS_THE_PHONE_MULTIPLAYER;
                ShowGameTypeWindow();
        }

        /// <summary>
        /// Hides the menus and the lobby, then builds a new players array with one empty
        /// SavedCharacter per slot in numberOfPlayers. Calling it again throws away any earlier
        /// picks.
        /// </summary>
        public void ShowCharacterSelect()
        {
                gameMenuGroup.SetActive(false);
                gameMenuGroup2.SetActive(false);
                // Null-checked because GetNetworkGameWindow returns null when no lobby object was
                // found.
                if (GetNetworkGameWindow() != null)
                {
                        GetNetworkGameWindow().SetActive(false);
                }
                
                db.rules.data.players = new SavedCharacter[db.rules.data.numberOfPlayers];
                for (int lp = 0; lp < db.rules.data.numberOfPlayers; lp++)
                {
                        db.rules.data.players[lp] = new SavedCharacter();
                }

                characterSelectWindow.SetActive(true);
        }

        public void CreateMatchMakerGame()
        {
                db.rules.data.playType = PlayType.MATCHMAKER_MULTIPLAYER_HOST;
                ShowGameTypeWindow();
        }

        public void CreateIPGame()
        {
                db.rules.data.playType = PlayType.NETWORK_MULTIPLAYER_HOST;
                ShowGameTypeWindow();
        }

        /// <summary>
        /// The join flows set only the play type and skip game type, level and settings.
        /// </summary>
        public void JoinIpGame()
        {
                db.rules.data.playType = PlayType.NETWORK_MULTIPLAYER;
                ShowCharacterSelect();
        }

        public void JoinMatchMakerGame()
        {
                db.rules.data.playType = PlayType.MATCHMAKER_MULTIPLAYER;
                ShowCharacterSelect();
        }

        public void HideCharacterSelect()
        {
                gameMenuGroup.SetActive(true);
                gameMenuGroup2.SetActive(true);
                // Brings the lobby window back along with both menu groups, undoing
                // ShowCharacterSelect.
                GetNetworkGameWindow().SetActive(true);
                characterSelectWindow.SetActive(false);
        }

        public void NetworkGameSelected()
        {
                db.rules.data.playType = PlayType.NETWORK_MULTIPLAYER;
                ShowNetworkGameWindow();
        }

        public void HideGameSettingsWindow()
        {
                gameSettingsWindow.SetActive(false);
        }

        /// <summary>
        /// The int comes from the UI and is cast straight to GameType, so each button's value must
        /// match the enum's numeric value.
        /// </summary>
        public void GameTypeSelected( int type )
        {
                
                db.rules.data.gameType = (GameType) type;
                ShowLevelSelectWindow();
        }

        public void ShowLevelSelectWindow()
        {
                levelSelectWindow.SetActive(true);
        }

        public void HideLevelSelectWindow()
        {
                levelSelectWindow.SetActive(false);
        }

        public void ShowGameModeWindow()
        {
                gameModeWindow.SetActive( true );
        }

        public void HideGameModeWindow()
        {
                gameModeWindow.SetActive( false );
        }

        public void ShowGameTypeWindow()
        {
                gameTypeWindow.SetActive( true );
        }

        public void HideGameTypeWindow()
        {
                gameTypeWindow.SetActive( false );
        }

        public void ShowSettingsWindow()
        {
                settingsWindow.SetActive( true );
        }

        public void HideSettingsWindow()
        {
                settingsWindow.SetActive( false );
        }

        public void ShowLoginWindow()
        {
                loginWindow.SetActive( true );
        }

        public void HideLoginWindow()
        {
                loginWindow.SetActive( false );
        }
}
