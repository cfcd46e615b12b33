// Stands in for the third-party RPG UI kit (DuloGames UI, namespace UnityEngine.UI): its item
// description UIItemInfo. Written from the callers in src/, not from the package.
//
// In this project the kit's item slots were bound to the game's own item type (src/ calls
// UIItemSlot.Assign with a DranoDex.UIItem and reads GetItemInfo() back as DranoDex.ArrowInfo or
// DranoDex.ItemInfo), so the kit's item info is a DranoDex.UIItem: it has the ID that
// UIItemDatabase.GetByID searches, the Name and Description, and the Icon as a Resources path.
// Being [Serializable] with public fields, JsonUtility saves and loads it (UIItemDatabase).
using System;

namespace UnityEngine.UI
{
	[Serializable]
	public class UIItemInfo : DranoDex.UIItem
	{
	}
}
