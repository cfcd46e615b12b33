// Stands in for the inventory part of the third-party Magic Icon Creator package (namespace
// MagicIconCreator): the draggable inventory item MICItem. Written from its callers in src/
// (DropAndAddBehaviour, DropToWorldArea), not from the package.
//
// An item sits in a Slot (its parent) and can be dragged: while dragged it is
// MICItem.itemBeingDragged, follows the pointer under the canvas and lets raycasts through (its
// CanvasGroup) so the slot or area under the pointer gets the drop. A drop that something handled
// sets dropHandled; otherwise, when the drag ends, the item goes back to its slot.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace MagicIconCreator
{
	public class MICItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public static MICItem itemBeingDragged;

		[NonSerialized] public bool dropHandled;

		[SerializeField] Slot m_CurrentSlot;

		Vector2 dragOffset;

		public Slot currentSlot { get => m_CurrentSlot; internal set => m_CurrentSlot = value; }

		void Awake()
		{
			if (GetComponent<CanvasGroup>() == null) gameObject.AddComponent<CanvasGroup>();
			// An item placed under a slot belongs to that slot.
			if (m_CurrentSlot == null && transform.parent != null)
			{
				Slot slot = transform.parent.GetComponent<Slot>();
				if (slot != null) slot.AddItem(this);
			}
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			itemBeingDragged = this;
			dropHandled = false;
			dragOffset = (Vector2)transform.position - eventData.position;
			GetComponent<CanvasGroup>().blocksRaycasts = false;
			transform.SetParent(GetComponentInParent<Canvas>().transform, true);
		}

		public void OnDrag(PointerEventData eventData)
		{
			transform.position = eventData.position + dragOffset;
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			itemBeingDragged = null;
			if (dropHandled) return;
			// Nobody took the item: back to its slot.
			transform.SetParent(m_CurrentSlot.transform, true);
			transform.position = m_CurrentSlot.transform.position;
			GetComponent<CanvasGroup>().blocksRaycasts = true;
		}

		/// <summary>Drops the item out of the inventory into the world: it leaves its slot and is destroyed.</summary>
		public void ThrowToWorld()
		{
			dropHandled = true;
			m_CurrentSlot.Release(this);
			Destroy(gameObject);
		}
	}
}
