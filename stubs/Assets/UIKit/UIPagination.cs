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
		public Transform pagesContainer;
		public Button buttonPrev;
		public Button buttonNext;
		public Text pageText;
		[SerializeField] int m_ActivePage;

		int m_CountedChildren = -1;

		protected override void Start()
		{
			buttonPrev.onClick.AddListener(() => SelectPage(m_ActivePage - 1));
			buttonNext.onClick.AddListener(() => SelectPage(m_ActivePage + 1));
			ForceUpdate();
		}

		void Update()
		{
			if (pagesContainer.childCount != m_CountedChildren) ForceUpdate();
		}

		/// <summary>Counts the pages again, keeps the page index in range, shows that page only and
		/// updates the buttons and the label.</summary>
		public void ForceUpdate()
		{
			int count = pagesContainer.childCount;
			m_CountedChildren = count;
			m_ActivePage = count == 0 ? 0 : Mathf.Clamp(m_ActivePage, 0, count - 1);
			for (int i = 0; i < count; i++)
			{
				pagesContainer.GetChild(i).gameObject.SetActive(i == m_ActivePage);
			}
			buttonPrev.interactable = m_ActivePage > 0;
			buttonNext.interactable = m_ActivePage < count - 1;
			pageText.text = count == 0 ? "0/0" : (m_ActivePage + 1) + "/" + count;
		}

		void SelectPage(int index)
		{
			m_ActivePage = index;
			ForceUpdate();
		}
	}
}
