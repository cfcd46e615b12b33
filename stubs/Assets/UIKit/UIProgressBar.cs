// Stands in for the third-party RPG UI kit (DuloGames UI, namespace UnityEngine.UI): the bar
// UIProgressBar. Written from its caller in src/ (UpdateShield sets fillAmount), not from the
// package.
//
// fillAmount is kept between 0 and 1 and is passed to the target Image's fillAmount.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class UIProgressBar : UIBehaviour
	{
		[SerializeField] Image m_TargetImage;
		[SerializeField, Range(0f, 1f)] float m_FillAmount = 1f;

		/// <summary>The filled Image that draws the bar. Optional.</summary>
		public Image targetImage { get => m_TargetImage; set { m_TargetImage = value; Apply(); } }

		/// <summary>The share of the bar that is filled, kept between 0 and 1.</summary>
		public float fillAmount
		{
			get => m_FillAmount;
			set
			{
				m_FillAmount = Mathf.Clamp01(value);
				Apply();
			}
		}

		protected override void Start() => Apply();

		void Apply()
		{
			if (m_TargetImage != null) m_TargetImage.fillAmount = m_FillAmount;
		}
	}
}
