/*
 * Checks networked play in two ways. One test types a whole hosted deathmatch through the menus,
 * the lobby and the first turns, then inspects the resulting World and its players. The other
 * drives two CharacterOutfitNetworked components directly, serializing one and deserializing into
 * the other. It checks that a first full send carries every field and that later sends carry only
 * the changed ones.
 */
using System.Collections.Generic;
using System.Linq;
using DranoDex;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

/// <summary>DESIGN job 17: the hosted network match, typed into the example as a player runs it.</summary>
public class NetworkMatchTests : TypedGameTest
{
	[Fact]
	public void HostedMatchOfTwoLobbyPlayersReachesTheFirstTurnsWithTheChosenOutfit()
	{
		Type("click PlayButton", "click NetworkGameButton", "click HostGameButton", "click DeathmatchButton", "click Level1Button",
			"text NumPlayers 2", "text NumBots 0", "click StartGameButton",
			"click NewCharacterButton", "click RenameButton", "text NewNameInput Robin", "click RenameDoneButton",
			"click HairColorButton", "click ColorRed", "click ColorPickerCloseButton", "click HairGrid/slot1");
		// The chosen hair element is read before Done so it can be compared later with the
		// networked copy.
		int hair = StartScreenGlobals.globals.player.GetComponent<CharacterOutfitManager>().GetOutfitElement(OutfitLocation.HAIR);
		Assert.NotEqual(0, hair);
		Type("click DoneButton", "wait 10");

		World world = World.globals;
		// Only the first player was edited, so the second lobby player is expected under the name
		// Archer.
		Assert.Equal(new[] { "Robin", "Archer" }, world.allPlayers.Select(c => c.name));
		CharacterOutfitNetworked robin = world.allPlayers[0].GetComponent<CharacterOutfitNetworked>();
		// ColorRed is expected to arrive as 200, 40, 30; the cast turns it into a Color so the
		// comparison is exact.
		Assert.Equal((Color)new Color32(200, 40, 30, 255), robin.hairColor);
		Assert.Equal(hair, robin.hair);
		// In a hosted match both players run on this host, so each must be server-side, local and
		// active.
		Assert.All(world.allPlayers, c => Assert.True(c.isServer && c.isLocalPlayer && c.gameObject.activeSelf, c.name));
		Assert.Same(world.allPlayers[0], world.currentPlayer);
		Assert.True(world.hud.PlayerReady.gameObject.activeSelf);

		Type("click ReadyButton", "wait 1");
		Assert.True(world.allPlayers[0].IsMyTurn && world.hud.GameStarted && !world.hud.PlayerReady.gameObject.activeSelf);
		Assert.True(world.allPlayers[0].GetComponent<PlayerInput>().enabled);
		// A drag shot, then a shot with the keys at the same power.
		Controller first = world.allPlayers[0];
		// The drag starts one unit above the player and ends 3 right and 1.5 down, which gives the
		// first shot a known power.
		float x = first.transform.position.x, y = first.transform.position.y + 1;
		Type($"mouse {x} {y} down", $"mouse {x + 3} {y - 1.5f} drag", $"mouse {x + 3} {y - 1.5f} up", "wait 2");
		float power = first.AttackVector.magnitude;
		Type("key f down", "wait 0.2", "key f up", "wait 0.1");
		// Holding f for 0.2 seconds is expected to end at the drag shot's power, within three
		// decimal places.
		Assert.Equal(power, first.AttackVector.magnitude, 3);

		Type("click ForfeitButton", "wait 6");
		// Forfeiting passes the turn, so the second player becomes current and the ready prompt
		// shows again.
		Assert.Same(world.allPlayers[1], world.currentPlayer);
		Assert.True(world.hud.PlayerReady.gameObject.activeSelf);
	}

	[Fact]
	public void OutfitChangeReachesASecondInstanceWithOnlyTheDirtyFields()
	{
		var server = new GameObject("Server").AddComponent<CharacterOutfitNetworked>();
		var client = new GameObject("Client").AddComponent<CharacterOutfitNetworked>();
		server.NetworkcharName = "Robin";
		server.Networkeye = 3;
		var writer = new NetworkWriter();
		// With initialState true the whole state is written, so the call reports data even before
		// any change.
		Assert.True(server.OnSerialize(writer, true));
		client.OnDeserialize(new NetworkReader(writer.ToArray()), true);
		Assert.Equal(("Robin", 3), (client.charName, client.eye));

		// Clearing the dirty bits gives the delta checks a clean start; assigning a field its
		// current value must not mark it dirty.
		server.ClearAllDirtyBits();
		server.Networkeye = 3; // unchanged: not dirty
		Assert.False(server.OnSerialize(new NetworkWriter(), false));
		server.NetworkskinColor = Color.blue;
		server.Networkhair = 7;
		// The client's charName is changed locally so the check after the delta can show that an
		// unsent field is not overwritten.
		client.charName = "Local";
		writer = new NetworkWriter();
		Assert.True(server.OnSerialize(writer, false));
		Assert.Equal(2 + 16 + 1, writer.ToArray().Length); // the mask (2 | 2048), the colour, the hair id

		client.OnDeserialize(new NetworkReader(writer.ToArray()), false);
		Assert.Equal((Color.blue, 7), (client.skinColor, client.hair));
		Assert.Equal(("Local", 3), (client.charName, client.eye)); // fields not sent are left alone
	}
}
