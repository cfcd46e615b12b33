using UIWidgets;

namespace UIWidgetsSamples
{
	/// <summary>
	/// Grouped list item.
	/// </summary>
	public interface IGroupedListItem : IItemHeight
	{
		/// <summary>
		/// Group or item name.
		/// </summary>
		string Name
		{
			// Name serves both groups and items, so one list holds both.
			get;
			set;
		}
	}
}
