using JetBrains.Annotations;

namespace UIWidgets
{
	/// <summary>
	/// Interface to support item of custom height.
	/// </summary>
	public interface IListViewItemHeight
	{
		/// <summary>
		/// Height of the item.
		/// </summary>
		float Height
		{
			// Read-only here; IItemHeight is the variant that also allows setting.
			get;
		}
	}
}
