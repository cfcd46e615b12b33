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
	[RequireComponent(typeof(CanvasGroup))]
	public class MICItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		/// <summary>The item being dragged, or null.</summary>
		public static MICItem itemBeingDragged;

		/// <summary>Set when a drop (or the move that follows it) took care of the item.</summary>
		[NonSerialized] public bool dropHandled;

		[SerializeField] Slot m_CurrentSlot;

		Vector2 dragOffset;
		Transform startParent;
		Vector3 startPosition;

		/// <summary>The slot that holds this item, or null.</summary>
		public Slot currentSlot { get => m_CurrentSlot; internal set => m_CurrentSlot = value; }

		void Awake()
		{
			if (GetComponent<CanvasGroup>() == null) gameObject.AddComponent<CanvasGroup>();
			// An item placed under a slot in the scene belongs to that slot.
			if (m_CurrentSlot == null && transform.parent != null)
			{
				Slot slot = transform.parent.GetComponent<Slot>();
				if (slot != null && slot.GetItem() == null) slot.AddItem(this);
			}
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			itemBeingDragged = this;
			dropHandled = false;
			startParent = transform.parent;
			startPosition = transform.position;
			dragOffset = (Vector2)transform.position - eventData.position;
			GetComponent<CanvasGroup>().blocksRaycasts = false;
			// Under the canvas root the item is drawn above the rest of the UI while dragged.
			Canvas canvas = GetComponentInParent<Canvas>();
			if (canvas != null) transform.SetParent(canvas.transform, true);
		}

		public void OnDrag(PointerEventData eventData)
		{
			transform.position = eventData.position + dragOffset;
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (itemBeingDragged == this) itemBeingDragged = null;
			if (dropHandled) return;
			// Nobody took the item: back to its slot (or where the drag began).
			if (m_CurrentSlot != null)
			{
				transform.SetParent(m_CurrentSlot.transform, true);
				transform.position = m_CurrentSlot.transform.position;
			}
			else
			{
				transform.SetParent(startParent, true);
				transform.position = startPosition;
			}
			GetComponent<CanvasGroup>().blocksRaycasts = true;
		}

		/// <summary>Drops the item out of the inventory into the world: it leaves its slot and is destroyed.</summary>
		public void ThrowToWorld()
		{
			dropHandled = true;
			if (m_CurrentSlot != null) m_CurrentSlot.Release(this);
			m_CurrentSlot = null;
			if (itemBeingDragged == this) itemBeingDragged = null;
			Destroy(gameObject);
		}
	}
}
