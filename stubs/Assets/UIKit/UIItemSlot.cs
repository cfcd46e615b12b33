// Stands in for the third-party RPG UI kit (DuloGames UI, namespace UnityEngine.UI): the item slot
// UIItemSlot. Written from the callers in src/ (GameSettingsSlotManager, CharacterSetupSlotManager,
// SlotSelectionHelper), not from the package.
//
// A slot holds one item (a DranoDex.UIItem; the kit's UIItemInfo is one) and shows its icon: the
// item's Icon is a Resources path, loaded as a Sprite into the slot's icon Image. The assigned
// item is the caller's own object (no copy), so changes made through it (Locked, Count...) are
// the database's.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class UIItemSlot : UIBehaviour
	{
		[SerializeField] Graphic m_IconGraphic;

		// Runtime state only: not serialized, so a cloned slot starts empty (as in the kit).
		DranoDex.UIItem m_ItemInfo;

		/// <summary>The graphic that shows the item's icon (an Image gets the icon sprite). Optional.</summary>
		public Graphic iconGraphic { get => m_IconGraphic; set { m_IconGraphic = value; UpdateIcon(); } }

		/// <summary>The item this slot holds, or null when it is empty.</summary>
		public DranoDex.UIItem GetItemInfo() => m_ItemInfo;

		public bool IsAssigned() => m_ItemInfo != null;

		/// <summary>Puts itemInfo in the slot and shows its icon. A null item empties the slot and
		/// returns false.</summary>
		public bool Assign(DranoDex.UIItem itemInfo)
		{
			if (itemInfo == null)
			{
				Unassign();
				return false;
			}
			m_ItemInfo = itemInfo;
			UpdateIcon();
			return true;
		}

		/// <summary>The kit's own item info (a DranoDex.UIItem as well).</summary>
		public bool Assign(UIItemInfo itemInfo) => Assign((DranoDex.UIItem)itemInfo);

		/// <summary>Empties the slot and hides the icon.</summary>
		public void Unassign()
		{
			m_ItemInfo = null;
			UpdateIcon();
		}

		void UpdateIcon()
		{
			if (m_IconGraphic == null) return;
			Image image = m_IconGraphic as Image;
			if (m_ItemInfo == null)
			{
				if (image != null) image.sprite = null;
				m_IconGraphic.enabled = false;
				return;
			}
			if (image != null)
				image.sprite = string.IsNullOrEmpty(m_ItemInfo.Icon) ? null : Resources.Load<Sprite>(m_ItemInfo.Icon);
			m_IconGraphic.enabled = true;
		}
	}
}
