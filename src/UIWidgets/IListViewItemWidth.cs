using JetBrains.Annotations;

namespace UIWidgets
{
	/// <summary>
	/// Interface to support item of custom width.
	/// </summary>
	public interface IListViewItemWidth
	{
		/// <summary>
		/// Width of the item.
		/// </summary>
		float Width
		{
			// Read-only here; IItemWidth is the variant that also allows setting.
			get;
		}
	}
}
