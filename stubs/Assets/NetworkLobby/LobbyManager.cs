// Stand-in for the Unity "Network Lobby" sample package (namespace Prototype.NetworkLobby), which is
// not in the repository: LobbyManager, the lobby's NetworkLobbyManager. src/ finds its object by the
// name "LobbyManager" (StartScreenManager) and reaches it through LobbyMainMenu.
//
// A match runs in one process (see the UNET stand-in): the hosting side is server and local client
// at once. Hosting makes one lobby player per player in the game rules, loads the game scene, and
// there makes one networked game player per lobby player from World.playerPrefabNetworked at the
// level's spawn points (the scene's start positions), spawns it and hands the pair to the LobbyHook
// beside this manager. Joining reaches only a match hosted in this process, at an address of this
// machine.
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
        /// <summary>Environment variable naming the host a client joins when no address was typed.</summary>
        public const string HostAddressVariable = "GAME_LOBBY_HOST";

        /// <summary>The game's data: the rules (how many players) and the saved characters.</summary>
        public GlobalDatabase db;

        /// <summary>Build index of the match scene.</summary>
        public int gameSceneIndex = 1;

        // The players of the hosted match, in order (children of this manager).
        readonly List<LobbyPlayer> lobbyPlayers = new List<LobbyPlayer>();
        static LobbyManager hosted;
        string hostedMatchName;
        bool inGameScene;

        /// <summary>Hosts a match reached by this machine's address and loads the game scene.</summary>
        public void StartHost()
        {
            BeginHosting(null);
        }

        /// <summary>Hosts a matchmaker game under the name (empty: "match") and loads the game scene.</summary>
        public void StartMatchHost(string name)
        {
            BeginHosting(string.IsNullOrEmpty(name) ? "match" : name);
        }

        /// <summary>Joins the match at the address (empty: the GAME_LOBBY_HOST setting); says so when it cannot.</summary>
        public void StartClient(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                address = Environment.GetEnvironmentVariable(HostAddressVariable);
            }
            if (string.IsNullOrEmpty(address))
            {
                Debug.Log("Lobby: no host address to join (type one, or set " + HostAddressVariable + ").");
            }
            else if (hosted == null || !IsThisMachine(address.Trim()))
            {
                Debug.Log("Lobby: cannot connect to " + address + ":" + networkPort + ": no game is hosted there.");
            }
            else
            {
                hosted.Join();
                Debug.Log("Lobby: joined the game hosted at " + address + ":" + networkPort + ".");
            }
        }

        /// <summary>Joins the first open matchmaker game (one hosted in this process), or says there is none.</summary>
        public void JoinFirstMatch()
        {
            if (hosted == null || hosted.hostedMatchName == null)
            {
                Debug.Log("Lobby: no matchmaking games found.");
                return;
            }
            hosted.Join();
            Debug.Log("Lobby: joined the game " + hosted.hostedMatchName + ".");
        }

        void BeginHosting(string name)
        {
            int count = Math.Max(1, db.rules.data.numberOfPlayers);
            hosted = this;
            hostedMatchName = name;
            // The first seat is this machine's player; the others stand for players joining from
            // elsewhere and take the saved characters in turn.
            AddLobbyPlayer(LocalCharacter());
            for (int i = 1; i < count; i++)
            {
                AddLobbyPlayer(db.characters.data[(i - 1) % db.characters.data.Length]);
            }

            // The lobby (with its hook and players) outlives the start screen, as the kit's does.
            DontDestroyOnLoad(gameObject);
            SceneManager.sceneLoaded += OnSceneLoaded;
            Debug.Log("Lobby: hosting " + (name == null ? "a game" : "the game " + name) + " for " + count + " player(s).");
            SceneManager.LoadScene(gameSceneIndex);
        }

        // The character shown in the start screen's editor (StartScreenGlobals.player) when the player chose it.
        static SavedCharacter LocalCharacter()
        {
            return StartScreenGlobals.globals.player.GetComponent<CharacterOutfitManager>().GetSavedCharacter();
        }

        LobbyPlayer AddLobbyPlayer(SavedCharacter character)
        {
            GameObject go = new GameObject("LobbyPlayer " + (lobbyPlayers.Count + 1));
            go.transform.SetParent(transform);
            LobbyPlayer lp = go.AddComponent<LobbyPlayer>();
            lp.characterData = character;
            lobbyPlayers.Add(lp);
            return lp;
        }

        // A joining player: a new lobby player, given its game player at once when the match is running.
        void Join()
        {
            LobbyPlayer lp = AddLobbyPlayer(LocalCharacter());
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
            if (scene.buildIndex != gameSceneIndex)
            {
                // Leaving the match ends the hosted game.
                SceneManager.sceneLoaded -= OnSceneLoaded;
                Destroy(gameObject);
                return;
            }
            inGameScene = true;
            // The lobby's screens are not shown over the match.
            gameObject.SetActive(false);
            // Players are made after the scene's scripts have started (World.Start picks the level).
            World.globals.StartCoroutine(MakeGamePlayers());
        }

        IEnumerator MakeGamePlayers()
        {
            yield return null;
            foreach (LobbyPlayer lp in lobbyPlayers.ToArray())
            {
                AddGamePlayer(lp);
            }
        }

        // The networked game player for a lobby player, at the next spawn point, spawned on this host
        // and handed with its lobby player to the lobby hook.
        void AddGamePlayer(LobbyPlayer lobbyPlayer)
        {
            Transform[] starts = World.globals.level.SpawnPoints;
            Transform start = starts[lobbyPlayers.IndexOf(lobbyPlayer) % starts.Length];
            Controller player = Instantiate(World.globals.playerPrefabNetworked, start.position, start.rotation);
            NetworkServer.Spawn(player.gameObject);
            GetComponent<LobbyHook>().OnLobbyServerSceneLoadedForPlayer(this, lobbyPlayer.gameObject, player.gameObject);
        }

        // Whether the address names this machine (a loopback address, "localhost" or the machine's name).
        static bool IsThisMachine(string address)
        {
            return string.Equals(address, "localhost", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(address, Environment.MachineName, StringComparison.OrdinalIgnoreCase) ||
                (IPAddress.TryParse(address, out IPAddress ip) && IPAddress.IsLoopback(ip));
        }
    }
}
