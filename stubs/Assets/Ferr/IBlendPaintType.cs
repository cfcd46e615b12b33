// Stands in for the third-party Ferr2D Terrain Tool's shared Ferr utilities (namespace Ferr): the
// vertex-colour painter type IBlendPaintType. Written from its caller in src/ (IBlendPaintable's
// OnPainterSelected / OnPainterUnselected take one), not from the package.
//
// src/ only passes painters around and calls nothing on them, so the interface is just the type.
namespace Ferr
{
	public interface IBlendPaintType
	{
	}
}
