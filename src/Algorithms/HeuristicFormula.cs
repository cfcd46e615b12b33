namespace Algorithms
{
	/// <summary>
	/// Heuristic types
	/// </summary>
	public enum HeuristicFormula
	{
		/// <summary>Manhattan distance</summary>
		Manhattan = 1,
		/// <summary>Max of (dx,dy)</summary>
		MaxDXDY = 2,
		/// <summary>Diagonal Shortcut</summary>
		DiagonalShortCut = 3,
		/// <summary>Euclidean distance</summary>
		Euclidean = 4,
		/// <summary>Like Euclidean but without Sqrt</summary>
		EuclideanNoSQR = 5,
		/// <summary>Custom1</summary>
		Custom1 = 6,
	}
}
