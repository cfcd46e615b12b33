// Stands in for a sample type of the third-party New UI Widgets package (namespace
// UIWidgetsSamples): TreeViewSampleComponent, the tree view row a sample item displays itself in
// (src/UIWidgetsSamples/ITreeViewSampleItem.Display). src/ only names the type.
using UnityEngine;

namespace UIWidgetsSamples
{
	public class TreeViewSampleComponent : MonoBehaviour
	{
	}
}
