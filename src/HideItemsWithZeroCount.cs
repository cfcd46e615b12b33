using UnityEngine;
using DranoDex;

/// <summary>
/// Hides inventory slots whose item the current character lacks or holds none of.
/// </summary>
public class HideItemsWithZeroCount : MonoBehaviour {
	private Test_UIItemSlot_Assign[] children;

	// get all children
	void Start() {
		children = GetComponentsInChildren<Test_UIItemSlot_Assign>();
	}

	// hide children based on item count of 0
	public void Update() {
		for(int i = 0; i < children.Length; i++) {
			if(World.globals.currentPlayer != null) {
				Controller c = World.globals.currentPlayer;
				// When the player controls another character, that one's inventory is checked.
				if(World.globals.currentPlayer.controlling) {
					c = World.globals.currentPlayer.controlling;
				}
				UIItem item = c.GetItemByID(children[i].assignItem);
				// item could not be found
				if(item == null) {
					// Missing items are hidden; the type checks below leave them hidden because a
					// null cast yields null.
					children[i].gameObject.SetActive(false);
				}
				// if item is an arrow do special checks for arrow item
				ArrowInfo ai = item as ArrowInfo;
				if(ai != null) {
					children[i].gameObject.SetActive(ai.Count > 0);
				}

				// if item is an item do special checks for item
				ItemInfo ii = item as ItemInfo;
				if(ii != null) {
					children[i].gameObject.SetActive(ii.Count > 0);
				}
			}
		}
	}
}
