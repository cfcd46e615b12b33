// Stands in for the inventory part of the third-party Magic Icon Creator package (namespace
// MagicIconCreator): the inventory slot Slot. Written from its callers in src/
// (DropAndAddBehaviour's steps call GetItem and AddItem), not from the package.
//
// A slot holds at most one MICItem, as its child. An item dropped on the slot is handed to
// DropAndAddBehaviour's drop sequence, which decides whether it goes in, swaps, or is refused.
using UnityEngine;
using UnityEngine.EventSystems;

namespace MagicIconCreator
{
	public class Slot : MonoBehaviour, IDropHandler
	{
		[SerializeField] MICItem m_Item;

		public MICItem GetItem() => m_Item;

		/// <summary>Puts item in this slot (whatever the slot held is replaced): it leaves its old
		/// slot and becomes this slot's child, keeping its place on screen until it is moved.</summary>
		public void AddItem(MICItem item)
		{
			if (item.currentSlot != null) item.currentSlot.Release(item);
			m_Item = item;
			item.currentSlot = this;
			item.transform.SetParent(transform, true);
		}

		/// <summary>Forgets item if it is this slot's item.</summary>
		internal void Release(MICItem item)
		{
			if (m_Item == item) m_Item = null;
		}

		/// <summary>The dragged item was dropped here: the drop sequence runs; if it placed the
		/// item, the after-drop actions run too.</summary>
		public void OnDrop(PointerEventData eventData)
		{
			MICItem item = MICItem.itemBeingDragged;
			Inventory inventory = GetComponentInParent<Inventory>();
			var data = new DropAndAddBehaviour.Data
			{
				slot = this,
				item = item,
				isDrop = true,
				targetInventory = inventory,
				internalDrop = item.currentSlot.GetComponentInParent<Inventory>() == inventory,
			};

			DropAndAddBehaviour behaviour = DropAndAddBehaviour.me;
			if (!behaviour.GetDropSequence(DropAndAddBehaviour.PresetDropBehaviour.Party).Solve(data)) return;
			item.dropHandled = true;
			behaviour.GetAfterDropOrAddActions(DropAndAddBehaviour.PresetAfterDropOrAddActions.none).Solve(data);
		}
	}
}
