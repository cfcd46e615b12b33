// Stands in for a sample type of the third-party New UI Widgets package (namespace
// UIWidgetsSamples): TreeViewSampleComponent, the tree view row a sample item displays itself in
// (src/UIWidgetsSamples/ITreeViewSampleItem.Display). src/ only names the type: a row with an
// icon and a text.
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgetsSamples
{
	public class TreeViewSampleComponent : MonoBehaviour
	{
		public Image Icon;
		public Text Text;
	}
}
