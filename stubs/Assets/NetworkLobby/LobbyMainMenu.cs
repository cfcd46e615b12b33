// Stand-in for the Unity "Network Lobby" sample package (namespace Prototype.NetworkLobby), which is
// not in the repository: LobbyMainMenu, the lobby's first panel (host, join, server list, create a
// matchmaking game), called by src/CharacterSelectManager.cs once the characters are chosen.
using UnityEngine;
using UnityEngine.UI;

namespace Prototype.NetworkLobby
{
    public class LobbyMainMenu : MonoBehaviour
    {
        /// <summary>The lobby this panel drives; found in the scene (or made) when unset.</summary>
        public LobbyManager lobbyManager;

        /// <summary>The host address typed for joining. Empty: the lobby's setting (GAME_LOBBY_HOST) is used.</summary>
        public InputField ipInput;

        /// <summary>The name of a matchmaking game to create or join. Empty: "match".</summary>
        public InputField matchNameInput;

        /// <summary>Hosts a game on this machine; the game scene loads and each player is handed to the lobby hook.</summary>
        public void OnClickHost()
        {
            Lobby().StartHost();
        }

        /// <summary>Joins the game at the typed address (or the lobby's setting); says so when none is hosted there.</summary>
        public void OnClickJoin()
        {
            LobbyManager lobby = Lobby();
            string address = ipInput != null ? ipInput.text : null;
            if (string.IsNullOrEmpty(address))
            {
                address = lobby.DefaultHostAddress();
            }
            lobby.StartClient(address.Trim());
        }

        /// <summary>Lists the open matchmaking games and joins the one named in matchNameInput, or the first.</summary>
        public void OnClickOpenServerList()
        {
            LobbyManager lobby = Lobby();
            var matches = lobby.ListMatches();
            if (matches.Count == 0)
            {
                Debug.Log("Lobby: no matchmaking games found.");
                return;
            }
            Debug.Log("Lobby: open games: " + string.Join(", ", matches));
            string wanted = MatchName();
            lobby.JoinMatch(matches.Contains(wanted) ? wanted : matches[0]);
        }

        /// <summary>Creates a matchmaking game named in matchNameInput and hosts it.</summary>
        public void OnClickCreateMatchmakingGame()
        {
            Lobby().StartMatchHost(MatchName());
        }

        string MatchName()
        {
            string name = matchNameInput != null ? matchNameInput.text : null;
            return string.IsNullOrEmpty(name) ? "match" : name.Trim();
        }

        LobbyManager Lobby()
        {
            if (lobbyManager == null)
            {
                lobbyManager = GetComponentInParent<LobbyManager>();
            }
            if (lobbyManager == null && LobbyManager.s_Singleton != null)
            {
                lobbyManager = LobbyManager.s_Singleton;
            }
            if (lobbyManager == null)
            {
                Debug.LogWarning("Lobby: no LobbyManager in the scene; one is made without a lobby hook.");
                lobbyManager = new GameObject("LobbyManager").AddComponent<LobbyManager>();
            }
            return lobbyManager;
        }
    }
}
