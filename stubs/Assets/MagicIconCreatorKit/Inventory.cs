// Stands in for the inventory part of the third-party Magic Icon Creator package (namespace
// MagicIconCreator): the Inventory. Written from its callers in src/ (DropAndAddBehaviour reads
// addSlotsOnGrow and calls Grow), not from the package.
//
// An inventory is the Slots under it. AddItem puts an item in it through DropAndAddBehaviour's add
// sequence (by default: the first empty slot, growing the inventory when all are full). Grow adds
// addSlotsOnGrow new empty slots, copies of slotPrefab (or of the first slot) under the slots
// container, and returns the first of them.
using UnityEngine;

namespace MagicIconCreator
{
	public class Inventory : MonoBehaviour
	{
		/// <summary>How many slots Grow adds (0: the inventory never grows).</summary>
		public int addSlotsOnGrow;
		/// <summary>What Grow copies; without it, the first slot of the inventory is copied (empty).</summary>
		public Slot slotPrefab;
		/// <summary>Where Grow puts new slots; without it, under the inventory itself.</summary>
		public Transform slotsContainer;

		public DropAndAddBehaviour.PresetDropBehaviour dropBehaviour = DropAndAddBehaviour.PresetDropBehaviour.Party;
		public DropAndAddBehaviour.PresetAddBehaviour addBehaviour = DropAndAddBehaviour.PresetAddBehaviour.Party;
		public DropAndAddBehaviour.PresetAfterDropOrAddActions afterDropOrAddAction = DropAndAddBehaviour.PresetAfterDropOrAddActions.none;

		/// <summary>Adds addSlotsOnGrow empty slots; returns the first new one, or null if none could be made.</summary>
		public Slot Grow()
		{
			if (addSlotsOnGrow <= 0) return null;
			Slot template = slotPrefab != null ? slotPrefab : GetComponentInChildren<Slot>(true);
			if (template == null) return null;
			Transform parent = slotsContainer != null ? slotsContainer : transform;

			Slot first = null;
			for (int i = 0; i < addSlotsOnGrow; i++)
			{
				Slot slot = Instantiate(template, parent);
				slot.name = template.name;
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
			if (item == null) return false;
			var data = new DropAndAddBehaviour.Data { item = item, targetInventory = this, isDrop = false, internalDrop = false };
			DropAndAddBehaviour behaviour = Behaviour();
			if (!behaviour.GetAddSequence(addBehaviour).Solve(data)) return false;
			if (item.currentSlot != null) item.transform.position = item.currentSlot.transform.position;
			behaviour.GetAfterDropOrAddActions(afterDropOrAddAction).Solve(data);
			return true;
		}

		/// <summary>The scene's DropAndAddBehaviour; one is made if there is none.</summary>
		internal static DropAndAddBehaviour Behaviour()
		{
			if (DropAndAddBehaviour.me == null)
				new GameObject("DropAndAddBehaviour").AddComponent<DropAndAddBehaviour>();
			return DropAndAddBehaviour.me;
		}
	}
}
