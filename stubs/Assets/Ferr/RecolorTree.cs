// Stands in for the third-party Ferr2D Terrain Tool's shared Ferr utilities (namespace Ferr):
// RecolorTree. Written from its caller in src/ (RestoreMesh.Restore keeps the vertex colours of
// the mesh it reverts from), not from the package.
//
// A RecolorTree remembers a mesh's vertex positions and colours. Recolor then gives each vertex of
// another mesh the colour of the nearest remembered vertex, so colours painted on one version of a
// mesh carry over to another version of the same shape.
using UnityEngine;

namespace Ferr
{
	public class RecolorTree
	{
		readonly Vector3[] points;
		readonly Color[] colors;

		public RecolorTree(Mesh aMesh, bool aWipeColors)
		{
			points = aMesh.vertices;
			colors = aMesh.colors;
		}

		public void Recolor(ref Mesh aMesh)
		{
			Vector3[] verts = aMesh.vertices;
			Color[] cols = new Color[verts.Length];
			for (int i = 0; i < verts.Length; i++)
			{
				int nearest = 0;
				for (int j = 1; j < points.Length; j++)
					if ((points[j] - verts[i]).sqrMagnitude < (points[nearest] - verts[i]).sqrMagnitude) nearest = j;
				cols[i] = colors[nearest];
			}
			aMesh.colors = cols;
		}
	}
}
