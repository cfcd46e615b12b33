// Stands in for the third-party Ferr2D Terrain Tool's shared Ferr utilities (namespace Ferr):
// ProceduralMeshUtil. Written from its caller in src/ (RestoreMesh.Restore), not from the package.
//
// EnsureProceduralMesh gives a MeshFilter a copy of its mesh (vertices and triangles) that may be
// changed, so editing the copy leaves the shared asset as it was.
using UnityEngine;

namespace Ferr
{
	public static class ProceduralMeshUtil
	{
		public static void EnsureProceduralMesh(MeshFilter aFilter)
		{
			Mesh current = aFilter.sharedMesh;
			aFilter.sharedMesh = new Mesh { vertices = current.vertices, triangles = current.triangles };
		}
	}
}
