using UnityEngine;
using UnityEngine.Networking;

public partial class CharacterOutfitNetworked : NetworkBehaviour
{
	// The colour SyncVars, after charName in declaration order: skinColor 2, hairColor 4, eyeColor 8.
	[SyncVar]
	public Color skinColor;
	[SyncVar]
	public Color hairColor;
	[SyncVar]
	public Color eyeColor;
}
