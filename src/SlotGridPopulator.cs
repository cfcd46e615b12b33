/*
 * Fills a grid with one slot per outfit database entry whose location is in the location list,
 * cloning the template slot under the same parent. It keeps the clones in a list so Update can
 * hide locked items while the visibility toggle is on.
 */
using UnityEngine;
using System.Collections.Generic;
using DranoDex;
using UnityEngine.UI;

public class SlotGridPopulator : MonoBehaviour {

	public CharacterSetupSlotManager slot;
	public OutfitDatabase db;
	public OutfitLocation[] location;
	public bool MatchRelated;
	public Toggle visToggle;

	List<CharacterSetupSlotManager> characterSetupSlots = new List<CharacterSetupSlotManager>();

	// Use this for initialization
	int slotIdx = 1;
	void Start () {
		CharacterSetupSlotManager prevSlot = slot;
		prevSlot.itemDatabase = db;
		for (int i = 0; i < db.data.Length; i++)
		{
			bool valid = false;
			for (int j = 0; j < location.Length;j++)
			{
				if (db.data[i].characterLocation == location[j])
					valid = true;
			}
			if (valid)
			{
				CharacterSetupSlotManager c = GameObject.Instantiate(prevSlot);
				
				c.transform.SetParent(prevSlot.transform.parent);
				characterSetupSlots.Add(c);
				c.transform.localScale = new Vector3(1,1,1);
				c.transform.localPosition = Vector3.zero;
				c.name = "slot" + slotIdx++;
				// The current slot gets the item after its clone is made. With matches A and B:
				// the template gets A, clone slot1 gets B, and slot2 gets no item here. The list
				// holds only the clones, not the template.
				prevSlot.SetItem(db.data[i].ID);
				prevSlot = c;
			}
		}
	}

	void Update()
	{
		if (visToggle != null)
		{
			foreach (CharacterSetupSlotManager slot in characterSetupSlots)
			{
				// With the toggle on, slots with locked items are hidden; with it off, or with no
				// toggle, nothing changes.
				slot.gameObject.SetActive(!visToggle.isOn || !slot.ItemLocked());
			}
		}

	}
}
