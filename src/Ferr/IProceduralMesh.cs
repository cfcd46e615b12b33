using UnityEngine;

namespace Ferr
{
	/// <summary>
	/// This is just a simple scripting interface that's used when referencing the
	/// FerrProceduralMesh script from other behaviours. When IProceduralMesh is
	/// implemented in a behaviour that uses that script, you can use the script
	/// as a reference in other behaviours.
	/// </summary>
	public interface IProceduralMesh
	{
		/// <summary>
		/// Get-only, so callers can read the generated mesh and its filter but cannot replace them
		/// through this interface.
		/// </summary>
		Mesh MeshData { get; }
		MeshFilter MeshFilter { get; }
		/// <summary>
		/// The build function is expected to regenerate, or partially generate
		/// the procedural mesh. Editors will typically help this behaviour
		/// invoke this function whenever necessary, if not implicitly then
		/// explicitly.
		/// </summary>
		/// <param name="aFullBuild">False if the mesh is allowed to not fully rebuild.</param>
		void Build( bool aFullBuild );
	}
}
