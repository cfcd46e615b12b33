using JetBrains.Annotations;

namespace UIWidgets
{
	/// <summary>
	/// Interface to support item as template in tree.
	/// </summary>
	public interface ITemplatable
	{
		/// <summary>
		/// Determines whether node is template.
		/// </summary>
		/// <value><c>true</c> if this instance is template; otherwise, <c>false</c>.</value>
		bool IsTemplate
		{
			// Read-write, so an existing node can be marked or unmarked as a template.
			get;
			set;
		}

		/// <summary>
		/// Name of the template.
		/// </summary>
		string TemplateName
		{
			get;
			set;
		}
	}
}
