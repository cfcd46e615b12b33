// Stands in for the third-party RPG UI kit (DuloGames UI, namespace UnityEngine.UI): the pager
// UIPagination. Written from its caller in src/ (StoreManager calls ForceUpdate after adding or
// removing pages), not from the package.
//
// The pages are the children of the pages container. One page is shown at a time, the others are
// hidden; the previous and next buttons turn the page and are only interactable when there is a
// page that way, and the label reads "current/count". ForceUpdate counts the pages again; a change
// in the number of children (a page destroyed at the end of a frame) is also picked up on the next
// Update.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class UIPagination : UIBehaviour
	{
		/// <summary>Whose children are the pages.</summary>
		public Transform pagesContainer;
		public Button buttonPrev;
		public Button buttonNext;
		public Text pageText;
		[SerializeField] int m_ActivePage;

		int m_CountedChildren = -1;

		/// <summary>The number of pages (children of the container).</summary>
		public int pageCount => pagesContainer != null ? pagesContainer.childCount : 0;

		/// <summary>The index of the page shown.</summary>
		public int activePage { get => m_ActivePage; set => SelectPage(value); }

		protected override void Start()
		{
			if (buttonPrev != null) buttonPrev.onClick.AddListener(PreviousPage);
			if (buttonNext != null) buttonNext.onClick.AddListener(NextPage);
			ForceUpdate();
		}

		void Update()
		{
			if (pagesContainer != null && pagesContainer.childCount != m_CountedChildren) ForceUpdate();
		}

		/// <summary>Counts the pages again, keeps the page index in range, shows that page only and
		/// updates the buttons and the label.</summary>
		public void ForceUpdate()
		{
			int count = pageCount;
			m_CountedChildren = count;
			m_ActivePage = count == 0 ? 0 : Mathf.Clamp(m_ActivePage, 0, count - 1);
			for (int i = 0; i < count; i++)
			{
				GameObject page = pagesContainer.GetChild(i).gameObject;
				bool show = i == m_ActivePage;
				if (page.activeSelf != show) page.SetActive(show);
			}
			if (buttonPrev != null) buttonPrev.interactable = m_ActivePage > 0;
			if (buttonNext != null) buttonNext.interactable = m_ActivePage < count - 1;
			if (pageText != null) pageText.text = count == 0 ? "0/0" : (m_ActivePage + 1) + "/" + count;
		}

		public void SelectPage(int index)
		{
			m_ActivePage = index;
			ForceUpdate();
		}

		public void NextPage() => SelectPage(m_ActivePage + 1);

		public void PreviousPage() => SelectPage(m_ActivePage - 1);
	}
}
