using JetBrains.Annotations;

namespace UIWidgets
{
	/// <summary>
	/// Interface to support item of custom width.
	/// </summary>
	public interface IItemWidth
	{
		/// <summary>
		/// Width of the item.
		/// </summary>
		float Width
		{
			get;
			// Unlike IListViewItemWidth, this width can be written as well as read.
			set;
		}
	}
}
