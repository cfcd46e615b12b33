using UnityEngine;

namespace Ferr
{
	/// <summary>
	/// This is given to painter behaviours to notify them about custom code.
	/// </summary>
	/// <remarks>
	/// This currently only applies to the Ferr2DT_PathTerrain behaviour, which
	/// containes a few hooks for when a painter is selected and unselected.
	/// You would implement IBlendPaintable to hook into the hooks.
	/// </remarks>
	public interface IBlendPaintable
	{
		/// <summary>
		/// Receives the painter being selected; OnPainterUnselected gets the one being released.
		/// </summary>
		void OnPainterSelected( IBlendPaintType aPainter );
		void OnPainterUnselected( IBlendPaintType aPainter );
	}
}
