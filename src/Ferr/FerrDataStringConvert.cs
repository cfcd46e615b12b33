namespace Ferr
{
	public enum DataStringType
	{
		/// <summary>
		/// This is the form of a data string that does not have named fields,
		/// only the ordered list elements.
		/// </summary>
		Ordered,
		/// <summary>
		/// This is the form of a data string that matches a set of names, to a set
		/// of values. Useful for form-like behaviour.
		/// </summary>
		Named,
	}

	/// <summary>
	/// This is given to provide data-string services to scripts. Data strings are
	/// strings that represent structured data. These can be converted back and forth.
	/// </summary>
	public interface IToFromDataString
	{
		/// <summary>
		/// FromDataString must accept what ToDataString produces, so change both together when
		/// fields change.
		/// </summary>
		string ToDataString();
		void FromDataString( string aData );
	}
}
