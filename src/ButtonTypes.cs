// Used to show navigation buttons with paginator
public enum ButtonTypes
{
	/// <summary>
	/// NotDefined is zero, so an unset button type reads as NotDefined.
	/// </summary>
	NotDefined,
	Previous,
	Next,
}
