using JetBrains.Annotations;

namespace UIWidgets
{
	/// <summary>
	/// Interface to support item of custom height.
	/// </summary>
	public interface IItemHeight
	{
		/// <summary>
		/// Height of the item.
		/// </summary>
		float Height
		{
			get;
			// Unlike IListViewItemHeight, this height can be written as well as read.
			set;
		}
	}
}
