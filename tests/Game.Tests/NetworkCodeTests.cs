/*
 * Round-trips a saved character and a saved item list through the generated network write and read
 * methods. One writer holds both records and one reader reads them back, so the reads must follow
 * the order of the writes.
 */
using DranoDex;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class NetworkCodeTests : GameTest
{
	[Fact]
	public void GeneratedCodeCarriesASavedCharacterAndItemInfoThroughWriterAndReader()
	{
		var character = new SavedCharacter { charName = "Robin", teamName = "Blue", isBot = true, hairColor = Color.green, OutfitIds = new[] { 3, -1, 70000 } };
		var items = new SavedItemInfo { data = new[] { new ItemInfo { Count = 3, MaxCount = 5, Consumable = true, ButtonIcon = "Icons/Health", FillToMax = true } } };
		var writer = new NetworkWriter();
		Unity.GeneratedNetworkCode._WriteSavedCharacter_None(writer, character);
		Unity.GeneratedNetworkCode._WriteSavedItemInfo_None(writer, items);

		var reader = new NetworkReader(writer.ToArray());
		SavedCharacter c = Unity.GeneratedNetworkCode._ReadSavedCharacter_None(reader);
		SavedItemInfo i = Unity.GeneratedNetworkCode._ReadSavedItemInfo_None(reader);

		// uniqueId is compared with the source's own value because this code never sets it.
		Assert.Equal((character.uniqueId, "Robin", "Blue", true), (c.uniqueId, c.charName, c.teamName, c.isBot));
		Assert.Equal(Color.green, c.hairColor);
		// The ids include a negative value and one above the 16-bit range, so both must come back
		// unchanged.
		Assert.Equal(new[] { 3, -1, 70000 }, c.OutfitIds);
		// AutoConsume is never set on the source item, so it is expected to arrive as false, its
		// default.
		Assert.Equal((3, 5, true, "Icons/Health", false, true), (i.data[0].Count, i.data[0].MaxCount, i.data[0].Consumable, i.data[0].ButtonIcon, i.data[0].AutoConsume, i.data[0].FillToMax));
	}
}
