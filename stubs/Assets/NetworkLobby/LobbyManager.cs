// Stand-in for the Unity "Network Lobby" sample package (namespace Prototype.NetworkLobby), which is
// not in the repository: LobbyManager, the lobby's NetworkLobbyManager. src/ finds its object by the
// name "LobbyManager" (StartScreenManager) and reaches it through LobbyMainMenu.
//
// A match runs in one process (see the UNET stand-in): the hosting side is server and local client
// at once. Hosting makes one lobby player per player in the game rules (with the character chosen
// for that slot), loads the game scene, and there makes one networked game player per lobby player
// from World.playerPrefabNetworked, spawns it (server and local player) and hands the pair to the
// LobbyHook beside this manager. Joining needs a host address from a setting; a match can only be
// found when it is hosted in this process and the address names this machine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using DranoDex;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

namespace Prototype.NetworkLobby
{
    public class LobbyManager : NetworkManager
    {
        /// <summary>Environment variable naming the host a client joins when no address was typed or set.</summary>
        public const string HostAddressVariable = "GAME_LOBBY_HOST";

        /// <summary>The lobby of the current scene (the newest one awoken).</summary>
        public static LobbyManager s_Singleton;

        /// <summary>Called for each player once the game scene is loaded; found beside this manager when unset.</summary>
        public LobbyHook lobbyHooks;

        /// <summary>The game's data (rules and the players chosen); found through the start screen when unset.</summary>
        public GlobalDatabase db;

        /// <summary>Build index of the match scene.</summary>
        public int gameSceneIndex = 1;

        /// <summary>The players of the hosted match, in order.</summary>
        public List<LobbyPlayer> lobbyPlayers = new List<LobbyPlayer>();

        /// <summary>The game player made for each lobby player, in the same order (filled in the game scene).</summary>
        public List<GameObject> gamePlayers = new List<GameObject>();

        bool hosting;
        string hostedMatchName;
        bool inGameScene;
        bool keptOverSceneLoads;

        /// <summary>True while this manager hosts a match.</summary>
        public bool isHosting => hosting;

        /// <summary>The name of the hosted matchmaker game, or null for a game hosted by address.</summary>
        public string matchName => hostedMatchName;

        void Awake()
        {
            // A lobby kept from an earlier match gives way to the one of the scene now loaded.
            if (s_Singleton != null && s_Singleton != this && s_Singleton.keptOverSceneLoads)
            {
                Destroy(s_Singleton.gameObject);
            }
            s_Singleton = this;
            singleton = this;
        }

        void OnDestroy()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            if (hosting)
            {
                StopHost();
            }
            if (ReferenceEquals(s_Singleton, this))
            {
                s_Singleton = null;
            }
        }

        /// <summary>Hosts a match reached by this machine's address and loads the game scene.</summary>
        public void StartHost()
        {
            BeginHosting(null);
        }

        /// <summary>Hosts a matchmaker game under the name and loads the game scene.</summary>
        public void StartMatchHost(string name)
        {
            BeginHosting(string.IsNullOrEmpty(name) ? "match" : name);
        }

        /// <summary>
        /// Joins the match at the address. Only a match hosted in this process, at an address of this
        /// machine, can be reached; otherwise the lobby says it cannot connect. Returns whether it joined.
        /// </summary>
        public bool StartClient(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                Debug.Log("Lobby: no host address to join (type one, or set " + HostAddressVariable + ").");
                return false;
            }

            LobbyManager host = FindHostedMatch();
            if (host == null || !IsThisMachine(address))
            {
                Debug.Log("Lobby: cannot connect to " + address + ":" + networkPort + ": no game is hosted there.");
                return false;
            }

            host.Join(LocalCharacter(0));
            Debug.Log("Lobby: joined the game hosted at " + address + ":" + networkPort + ".");
            return true;
        }

        /// <summary>The names of the matchmaker games that can be joined (those hosted in this process).</summary>
        public List<string> ListMatches()
        {
            List<string> names = new List<string>();
            LobbyManager host = FindHostedMatch();
            if (host != null && host.hostedMatchName != null)
            {
                names.Add(host.hostedMatchName);
            }
            return names;
        }

        /// <summary>Joins the matchmaker game of that name, if one is hosted. Returns whether it joined.</summary>
        public bool JoinMatch(string name)
        {
            LobbyManager host = FindHostedMatch();
            if (host == null || host.hostedMatchName == null || host.hostedMatchName != name)
            {
                Debug.Log("Lobby: no game named " + name + " is open.");
                return false;
            }
            host.Join(LocalCharacter(0));
            Debug.Log("Lobby: joined the game " + name + ".");
            return true;
        }

        /// <summary>Ends the hosted match: its lobby players go and the server shuts down.</summary>
        public void StopHost()
        {
            hosting = false;
            inGameScene = false;
            hostedMatchName = null;
            isNetworkActive = false;
            SceneManager.sceneLoaded -= OnSceneLoaded;
            foreach (LobbyPlayer lp in lobbyPlayers)
            {
                if (lp != null)
                {
                    Destroy(lp.gameObject);
                }
            }
            lobbyPlayers.Clear();
            gamePlayers.Clear();
            NetworkServer.Shutdown();
        }

        /// <summary>
        /// Makes the networked game player for a lobby player (from World.playerPrefabNetworked),
        /// spawns it on this host and calls the lobby hook with both. Returns the game player, or
        /// null when the game scene has no World or no network player prefab.
        /// </summary>
        public GameObject AddGamePlayer(LobbyPlayer lobbyPlayer)
        {
            World world = World.globals;
            if (world == null || world.playerPrefabNetworked == null)
            {
                Debug.LogError("Lobby: the game scene has no World with a network player prefab; no player made for " + lobbyPlayer.playerName + ".");
                return null;
            }

            Controller player = Instantiate(world.playerPrefabNetworked);
            GameObject gamePlayer = player.gameObject;
            NetworkServer.Spawn(gamePlayer);
            gamePlayers.Add(gamePlayer);

            LobbyHook hook = FindHook();
            if (hook != null)
            {
                hook.OnLobbyServerSceneLoadedForPlayer(this, lobbyPlayer.gameObject, gamePlayer);
            }
            else
            {
                Debug.LogWarning("Lobby: no LobbyHook beside the LobbyManager; " + lobbyPlayer.playerName + " was not handed to the game.");
            }
            return gamePlayer;
        }

        void BeginHosting(string name)
        {
            if (hosting)
            {
                Debug.Log("Lobby: a game is already hosted.");
                return;
            }

            GlobalDatabase data = FindDatabase();
            int count = 1;
            if (data != null && data.rules != null && data.rules.data != null)
            {
                count = Math.Max(1, data.rules.data.numberOfPlayers);
            }

            hosting = true;
            isNetworkActive = true;
            hostedMatchName = name;
            inGameScene = false;
            lobbyPlayers.Clear();
            gamePlayers.Clear();
            for (int i = 0; i < count; i++)
            {
                AddLobbyPlayer(LocalCharacter(i));
            }

            // The lobby (with its hook and players) outlives the start screen, as the kit's does.
            if (transform.parent != null)
            {
                transform.SetParent(null, true);
            }
            DontDestroyOnLoad(gameObject);
            keptOverSceneLoads = true;

            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneLoaded += OnSceneLoaded;
            Debug.Log(name == null
                ? "Lobby: hosting a game for " + count + " player(s)."
                : "Lobby: hosting the game " + name + " for " + count + " player(s).");
            SceneManager.LoadScene(gameSceneIndex);
        }

        LobbyPlayer AddLobbyPlayer(SavedCharacter character)
        {
            GameObject go = new GameObject("LobbyPlayer " + (lobbyPlayers.Count + 1));
            LobbyPlayer lp = go.AddComponent<LobbyPlayer>();
            lp.characterData = character;
            lp.playerName = character != null && !string.IsNullOrEmpty(character.charName) ? character.charName : "Player " + (lobbyPlayers.Count + 1);
            DontDestroyOnLoad(go);
            lobbyPlayers.Add(lp);
            return lp;
        }

        // A joining player: a new lobby player, given its game player at once when the match is running.
        void Join(SavedCharacter character)
        {
            LobbyPlayer lp = AddLobbyPlayer(character);
            if (inGameScene)
            {
                AddGamePlayer(lp);
            }
        }

        void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (this == null)
            {
                // Left over from a lobby that is gone.
                SceneManager.sceneLoaded -= OnSceneLoaded;
                return;
            }
            if (!hosting)
            {
                return;
            }
            if (scene.buildIndex != gameSceneIndex)
            {
                StopHost();
                return;
            }

            inGameScene = true;
            // The lobby's screens are not shown over the match.
            gameObject.SetActive(false);

            World world = World.globals;
            if (world == null)
            {
                Debug.LogError("Lobby: the game scene has no World; no players made.");
                return;
            }
            // Players are made after the scene's scripts have started (World.Start picks the level).
            world.StartCoroutine(MakeGamePlayers());
        }

        IEnumerator MakeGamePlayers()
        {
            yield return null;
            foreach (LobbyPlayer lp in lobbyPlayers.ToArray())
            {
                if (lp != null && hosting)
                {
                    AddGamePlayer(lp);
                }
            }
        }

        LobbyHook FindHook()
        {
            if (lobbyHooks == null)
            {
                lobbyHooks = GetComponent<LobbyHook>();
            }
            if (lobbyHooks == null)
            {
                lobbyHooks = GetComponentInChildren<LobbyHook>(true);
            }
            return lobbyHooks;
        }

        GlobalDatabase FindDatabase()
        {
            if (db != null)
            {
                return db;
            }
            if (StartScreenGlobals.globals != null && StartScreenGlobals.globals.manager != null && StartScreenGlobals.globals.manager.db != null)
            {
                return StartScreenGlobals.globals.manager.db;
            }
            return FindObjectOfType<GlobalDatabase>();
        }

        // The character chosen for a player slot in the rules, or a new one when the slot is empty.
        SavedCharacter LocalCharacter(int slot)
        {
            GlobalDatabase data = FindDatabase();
            if (data != null && data.rules != null && data.rules.data != null && data.rules.data.players != null &&
                slot < data.rules.data.players.Length && data.rules.data.players[slot] != null)
            {
                return data.rules.data.players[slot];
            }
            return new SavedCharacter();
        }

        static LobbyManager FindHostedMatch()
        {
            if (s_Singleton != null && s_Singleton.hosting)
            {
                return s_Singleton;
            }
            foreach (LobbyManager lm in UnityEngine.Host.AllComponents<LobbyManager>())
            {
                if (lm.hosting)
                {
                    return lm;
                }
            }
            return null;
        }

        /// <summary>The address the lobby joins: the one set on the manager, else the GAME_LOBBY_HOST setting, else this machine.</summary>
        public string DefaultHostAddress()
        {
            if (!string.IsNullOrEmpty(networkAddress))
            {
                return networkAddress;
            }
            string fromSetting = Environment.GetEnvironmentVariable(HostAddressVariable);
            if (!string.IsNullOrEmpty(fromSetting))
            {
                return fromSetting.Trim();
            }
            return "localhost";
        }

        // Whether the address names this machine (a loopback address, "localhost" or the machine's name).
        static bool IsThisMachine(string address)
        {
            string a = address.Trim();
            if (string.Equals(a, "localhost", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(a, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return IPAddress.TryParse(a, out IPAddress ip) && IPAddress.IsLoopback(ip);
        }
    }
}
