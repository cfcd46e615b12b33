// Stand-in for the Unity "Network Lobby" sample package (namespace Prototype.NetworkLobby), which is
// not in the repository: LobbyHook, the base of the game's CharacterSpawnHook (src/CharacterSpawnHook.cs).
using UnityEngine;
using UnityEngine.Networking;

namespace Prototype.NetworkLobby
{
    /// <summary>
    /// Put beside the LobbyManager: when the game scene has loaded on the hosting side, the lobby
    /// calls it once for each lobby player with the game player made for it.
    /// </summary>
    public class LobbyHook : MonoBehaviour
    {
        public virtual void OnLobbyServerSceneLoadedForPlayer(NetworkManager manager, GameObject lobbyPlayer, GameObject gamePlayer)
        {
        }
    }
}
