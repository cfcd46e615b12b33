/*
 * When the server loads the game scene for a lobby player, copies that player's characterData onto
 * the game player's outfit and registers the character with World. Once the count of registered
 * characters reaches the rules' numberOfPlayers, the first registered player starts the spawn
 * sequence.
 */
using Prototype.NetworkLobby;
using UnityEngine;
using UnityEngine.Networking;

public class CharacterSpawnHook : LobbyHook {
    int CharacterCount = 0;

    public override void OnLobbyServerSceneLoadedForPlayer(NetworkManager manager, GameObject lobbyPlayer, GameObject gamePlayer)
    {
        LobbyPlayer lp = lobbyPlayer.GetComponent<LobbyPlayer>();
        Controller gp = gamePlayer.GetComponent<Controller>();
        if(gp)
        {                                                              
            CharacterOutfitManager con = gp.gameObject.GetComponent<CharacterOutfitManager>();
            con.SetOutfit(lp.characterData);
			
			World.globals.RegisterCharacter(gp);
			CharacterCount ++;

			// CharacterCount is a field and never goes down, so the spawn sequence starts once the
			// count first reaches the player total.
			if(CharacterCount >= World.globals.db.rules.data.numberOfPlayers)
			{
				World.globals.allPlayers[0].StartPlayerSpawnSequece();
				//We have registered the last player
				//Start the game from the first character in the list
			}
        }
    }
	
}
