// Stands in for the third-party RPG UI kit (DuloGames UI, namespace UnityEngine.UI): the tab
// UITab. Written from its caller in src/ (HUDController sets isOn to open a tab), not from the
// package.
//
// A tab is a Toggle (isOn, onValueChanged, ToggleGroup: turning one tab of a group on turns the
// others off) that shows its target content while it is on and hides it while it is off.
namespace UnityEngine.UI
{
	public class UITab : Toggle
	{
		[SerializeField] GameObject m_TargetContent;

		public GameObject targetContent { get => m_TargetContent; set { m_TargetContent = value; ShowContent(); } }

		protected override void Awake()
		{
			base.Awake();
			onValueChanged.AddListener(on => ShowContent());
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			ShowContent();
		}

		void ShowContent()
		{
			if (m_TargetContent != null) m_TargetContent.SetActive(isOn);
		}
	}
}
