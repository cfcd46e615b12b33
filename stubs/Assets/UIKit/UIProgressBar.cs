// Stands in for the third-party RPG UI kit (DuloGames UI, namespace UnityEngine.UI): the bar
// UIProgressBar. Written from its callers in src/ (UpdateHealth and UpdateShield set fillAmount),
// not from the package. Nothing is drawn, so the bar only keeps the value.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class UIProgressBar : UIBehaviour
	{
		public float fillAmount = 1f;
	}
}
