/*
 * Turns a click on an inventory slot button into a selection in the InventoryManager found in its
 * parents, as an arrow or as an item.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotSelectionHelper : MonoBehaviour {
	Button btn;
	UIItemSlot slot;
	InventoryManager inventoryManager;

	// Use this for initialization
	void Start () {
		btn = GetComponent<Button>();
		slot = GetComponent<UIItemSlot>();
		inventoryManager = GetComponentInParent<InventoryManager>();
		btn.onClick.AddListener(SlotSelected);

	}

	void SlotSelected()
	{
		// Both casts are tried, so whichever type the slot holds is passed on; anything else is
		// ignored.
		DranoDex.ArrowInfo arrow = (slot.GetItemInfo() as DranoDex.ArrowInfo);
		if (arrow != null)
		{
			inventoryManager.SetCurrent(arrow);
		}
		DranoDex.ItemInfo item = (slot.GetItemInfo() as DranoDex.ItemInfo);
		if (item != null)
		{
			inventoryManager.SetCurrent(item);
		}
	}
}
