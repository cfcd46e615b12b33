namespace UIWidgets
{
	using System;
	
	/// <summary>
	/// Observable.
	/// </summary>
	public interface IObservable
	{
		/// <summary>
		/// Occurs when changed.
		/// </summary>
		event OnChange OnChange;
	}
}
