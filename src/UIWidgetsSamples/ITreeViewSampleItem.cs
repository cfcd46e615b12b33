using UIWidgets;

namespace UIWidgetsSamples
{
	/// <summary>
	/// Tree view sample item.
	/// </summary>
	public interface ITreeViewSampleItem : IObservable
	{
		/// <summary>
		/// Display the item in the specified component.
		/// </summary>
		/// <param name="component">Component.</param>
		void Display(TreeViewSampleComponent component);
	}
}
