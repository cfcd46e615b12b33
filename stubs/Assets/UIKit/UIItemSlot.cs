// Stands in for the third-party RPG UI kit (DuloGames UI, namespace UnityEngine.UI): the item slot
// UIItemSlot. Written from the callers in src/ (GameSettingsSlotManager, CharacterSetupSlotManager,
// SlotSelectionHelper), not from the package.
//
// A slot holds one item (a DranoDex.UIItem; the kit's UIItemInfo is one) and shows its icon: the
// item's Icon is a Resources path, loaded as a Sprite into the slot's icon Image. The assigned
// item is the caller's own object (no copy).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class UIItemSlot : UIBehaviour
	{
		[SerializeField] Image m_Icon;

		// Runtime state only: not serialized, so a cloned slot starts empty (as in the kit).
		DranoDex.UIItem m_ItemInfo;

		public Image iconGraphic { get => m_Icon; set { m_Icon = value; UpdateIcon(); } }

		public DranoDex.UIItem GetItemInfo() => m_ItemInfo;

		/// <summary>Puts itemInfo in the slot and shows its icon; a null item empties the slot.</summary>
		public void Assign(DranoDex.UIItem itemInfo)
		{
			m_ItemInfo = itemInfo;
			UpdateIcon();
		}

		void UpdateIcon()
		{
			if (m_Icon == null) return;
			m_Icon.sprite = m_ItemInfo == null || string.IsNullOrEmpty(m_ItemInfo.Icon) ? null : Resources.Load<Sprite>(m_ItemInfo.Icon);
			m_Icon.enabled = m_ItemInfo != null;
		}
	}
}
