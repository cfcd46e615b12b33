/// <summary>
/// The interface for a Path that uses the other Ferr2D tools.
/// </summary>
public interface Ferr2D_IPath {
	/// <summary>
	/// The code that is responsible for creating the mesh from
	/// the PathDependents.
	/// </summary>
	/// <param name="aFullRebuild">If true, the mesh is cleared and rebuilt.
	/// If false, the path attempts to smartly update only parts necessary.</param>
	void Build( bool aFullRebuild );
}
