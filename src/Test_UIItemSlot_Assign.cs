using UnityEngine;
using UnityEngine.UI;
using DranoDex;

/// <summary>
/// One slot of the in-game inventory, for the arrow or item with id assignItem. Refresh assigns
/// the current character's own entry of that id to the slot and shows its count, so a click
/// (SlotSelectionHelper) selects that entry in the InventoryManager.
/// </summary>
public class Test_UIItemSlot_Assign : MonoBehaviour {
	public UIItemSlot slot;
	public int assignItem;
	public Text itemCount;

	void Awake() {
		if(slot == null)
			slot = GetComponent<UIItemSlot>();
	}

	// register with the manager so UpdateInventory refreshes this slot
	void Start() {
		HUDController hud = GetComponentInParent<HUDController>();
		if(hud == null && World.globals != null) {
			hud = World.globals.hud;
		}
		if(hud != null) {
			hud.RegisterSlot(this);
		}
	}

	// counts may have changed while the inventory was closed
	void OnEnable() {
		Refresh();
	}

	public void Refresh() {
		if(slot == null || World.globals == null || World.globals.currentPlayer == null) {
			return;
		}

		Controller c = World.globals.currentPlayer;
		// When the player controls another character, that one's inventory is shown.
		if(c.controlling) {
			c = c.controlling;
		}

		UIItem item = c.GetItemByID(assignItem);
		slot.Assign(item);

		if(itemCount != null) {
			int count = 0;
			ArrowInfo ai = item as ArrowInfo;
			if(ai != null) {
				count = ai.Count;
			}
			ItemInfo ii = item as ItemInfo;
			if(ii != null) {
				count = ii.Count;
			}
			itemCount.text = count.ToString();
		}
	}
}
