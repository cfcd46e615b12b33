// Stand-in for the Unity "Network Lobby" sample package (namespace Prototype.NetworkLobby), which is
// not in the repository: LobbyMainMenu, the lobby's first panel (host, join, server list, create a
// matchmaking game), called by src/CharacterSelectManager.cs once the characters are chosen.
using UnityEngine;
using UnityEngine.UI;

namespace Prototype.NetworkLobby
{
    public class LobbyMainMenu : MonoBehaviour
    {
        public LobbyManager lobbyManager;

        /// <summary>The host address typed for joining. Empty: the lobby's setting (GAME_LOBBY_HOST) is used.</summary>
        public InputField ipInput;

        /// <summary>The name of a matchmaking game to create. Empty: "match".</summary>
        public InputField matchNameInput;

        public void OnClickHost()
        {
            lobbyManager.StartHost();
        }

        public void OnClickJoin()
        {
            lobbyManager.StartClient(ipInput.text);
        }

        public void OnClickOpenServerList()
        {
            lobbyManager.JoinFirstMatch();
        }

        public void OnClickCreateMatchmakingGame()
        {
            lobbyManager.StartMatchHost(matchNameInput.text);
        }
    }
}
