namespace UIWidgets
{
	/// <summary>
	/// Node toggle type.
	/// </summary>
	public enum NodeToggle
	{
		/// <summary>
		/// Rotate.
		/// </summary>
		Rotate,
		
		/// <summary>
		/// Change sprite.
		/// </summary>
		ChangeSprite,
	}
}
