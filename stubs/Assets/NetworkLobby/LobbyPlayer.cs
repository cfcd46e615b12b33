// Stand-in for the Unity "Network Lobby" sample package (namespace Prototype.NetworkLobby), which is
// not in the repository: LobbyPlayer, one per player waiting in the lobby, as the game extended it
// with the character the player chose (read by src/CharacterSpawnHook.cs).
using DranoDex;
using UnityEngine.Networking;

namespace Prototype.NetworkLobby
{
    public class LobbyPlayer : NetworkBehaviour
    {
        /// <summary>The looks, name and team the player chose; given to the game player by the hook.</summary>
        public SavedCharacter characterData;
    }
}
