/// <summary>
/// Orientation class is used by Poly2Tri to describe whether a point
/// is clockwise, counterclockwise, or collinear, where collinear means
/// it's mostly just a straight extension of the previous segment.
/// </summary>
namespace FerrPoly2Tri
{
	public enum Orientation
	{
		/// <summary>
		/// CW is zero, so an unset orientation reads as clockwise, not Collinear.
		/// </summary>
		CW,
		CCW,
		Collinear,
	}
}


namespace FerrPoly2Tri
{
	/// <summary>
	///  The currently supported mode for triangulation
	/// </summary>
	public enum TriangulationMode
	{
		/// <summary>
		/// For adding outer shapes
		/// </summary>
		Unconstrained,
		/// <summary>
		/// For inner constraints
		/// </summary>
		Constrained,
		/// <summary>
		/// For conforming constrained result to inner constraints
		/// </summary>
		Polygon
	}
	
	
	/// <summary>
	/// Triangulation Algorithm type
	/// </summary>
	public enum TriangulationAlgorithm
	{
		/// <summary>
		/// Best triangulation against Holes and Steiner points
		/// </summary>
		DTSweep
	}
}
