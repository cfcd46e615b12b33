// Stands in for the inventory part of the third-party Magic Icon Creator package (namespace
// MagicIconCreator): the inventory slot Slot. Written from its callers in src/
// (DropAndAddBehaviour's steps call GetItem and AddItem), not from the package.
//
// A slot holds at most one MICItem, as its child. An item dropped on the slot is handed to
// DropAndAddBehaviour's drop sequence (the preset of the slot's Inventory), which decides whether
// it goes in, swaps, or is refused.
using UnityEngine;
using UnityEngine.EventSystems;

namespace MagicIconCreator
{
	public class Slot : MonoBehaviour, IDropHandler
	{
		[SerializeField] MICItem m_Item;

		void Awake()
		{
			// An item placed under the slot in the scene is its item.
			if (m_Item == null)
				foreach (Transform child in transform)
				{
					MICItem item = child.GetComponent<MICItem>();
					if (item != null) { m_Item = item; break; }
				}
			if (m_Item != null) m_Item.currentSlot = this;
		}

		/// <summary>The item in this slot, or null.</summary>
		public MICItem GetItem() => m_Item != null ? m_Item : null;

		/// <summary>Puts item in this slot (whatever the slot held is replaced): it leaves its old
		/// slot and becomes this slot's child, keeping its place on screen until it is moved.</summary>
		public void AddItem(MICItem item)
		{
			if (item == null) return;
			Slot previous = item.currentSlot;
			if (previous != null && previous != this) previous.Release(item);
			m_Item = item;
			item.currentSlot = this;
			item.transform.SetParent(transform, true);
		}

		/// <summary>Forgets item if it is this slot's item.</summary>
		internal void Release(MICItem item)
		{
			if (m_Item == item) m_Item = null;
		}

		/// <summary>The dragged item was dropped here: the drop sequence of this slot's inventory
		/// runs; if it placed the item, the after-drop actions run too.</summary>
		public void OnDrop(PointerEventData eventData)
		{
			MICItem item = MICItem.itemBeingDragged;
			if (item == null) return;

			Inventory inventory = GetComponentInParent<Inventory>();
			var data = new DropAndAddBehaviour.Data
			{
				slot = this,
				item = item,
				isDrop = true,
				targetInventory = inventory,
				internalDrop = item.currentSlot != null && item.currentSlot.GetComponentInParent<Inventory>() == inventory,
			};

			DropAndAddBehaviour behaviour = Inventory.Behaviour();
			var dropPreset = inventory != null ? inventory.dropBehaviour : DropAndAddBehaviour.PresetDropBehaviour.Party;
			if (!behaviour.GetDropSequence(dropPreset).Solve(data)) return;
			item.dropHandled = true;
			var afterPreset = inventory != null ? inventory.afterDropOrAddAction : DropAndAddBehaviour.PresetAfterDropOrAddActions.none;
			behaviour.GetAfterDropOrAddActions(afterPreset).Solve(data);
		}
	}
}
