// Stands in for the inventory part of the third-party Magic Icon Creator package (namespace
// MagicIconCreator): the Inventory. Written from its callers in src/ (DropAndAddBehaviour reads
// addSlotsOnGrow and calls Grow), not from the package.
//
// An inventory is the Slots under it. AddItem puts an item in it through DropAndAddBehaviour's add
// sequence (the first empty slot, growing the inventory when all are full). Grow adds
// addSlotsOnGrow new empty slots, copies of the first slot, and returns the first of them.
using UnityEngine;

namespace MagicIconCreator
{
	public class Inventory : MonoBehaviour
	{
		public int addSlotsOnGrow;

		public Slot Grow()
		{
			Slot template = GetComponentInChildren<Slot>(true);
			Slot first = null;
			for (int i = 0; i < addSlotsOnGrow; i++)
			{
				Slot slot = Instantiate(template, transform);
				// A copy of a filled slot would hold a copy of its item: new slots start empty.
				MICItem copied = slot.GetItem();
				if (copied != null)
				{
					slot.Release(copied);
					DestroyImmediate(copied.gameObject);
				}
				if (first == null) first = slot;
			}
			return first;
		}

		/// <summary>Puts item in this inventory by the add sequence; false if it found no place. The
		/// item is moved straight into its slot.</summary>
		public bool AddItem(MICItem item)
		{
			var data = new DropAndAddBehaviour.Data { item = item, targetInventory = this };
			DropAndAddBehaviour behaviour = DropAndAddBehaviour.me;
			if (!behaviour.GetAddSequence(DropAndAddBehaviour.PresetAddBehaviour.Party).Solve(data)) return false;
			item.transform.position = item.currentSlot.transform.position;
			behaviour.GetAfterDropOrAddActions(DropAndAddBehaviour.PresetAfterDropOrAddActions.none).Solve(data);
			return true;
		}
	}
}
