// Stands in for the third-party Ferr2D Terrain Tool's shared Ferr utilities (namespace Ferr):
// ProceduralMeshUtil. Written from its caller in src/ (RestoreMesh.Restore), not from the package.
//
// EnsureProceduralMesh makes sure a MeshFilter shows a mesh of its own that may be changed: a mesh
// this class already made is kept; any other mesh (a shared asset) is replaced by a copy of it
// (vertices, normals, uvs, colours, triangles), so editing the copy leaves the asset as it was.
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Ferr
{
	public static class ProceduralMeshUtil
	{
		static readonly ConditionalWeakTable<Mesh, object> made = new ConditionalWeakTable<Mesh, object>();

		/// <summary>True for a mesh EnsureProceduralMesh made.</summary>
		static bool IsProceduralMesh(Mesh aMesh) => aMesh != null && made.TryGetValue(aMesh, out _);

		/// <summary>Gives aFilter a procedural (own, editable) copy of its mesh unless it has one; returns the filter's mesh.</summary>
		public static Mesh EnsureProceduralMesh(MeshFilter aFilter)
		{
			if (aFilter == null) return null;
			Mesh current = aFilter.sharedMesh;
			if (IsProceduralMesh(current)) return current;

			var copy = new Mesh();
			if (current != null)
			{
				copy.name = current.name;
				copy.vertices = current.vertices;
				copy.normals = current.normals;
				copy.uv = current.uv;
				copy.uv2 = current.uv2;
				copy.colors = current.colors;
				copy.subMeshCount = current.subMeshCount;
				copy.triangles = current.triangles;
			}
			made.Add(copy, null);
			aFilter.sharedMesh = copy;
			return copy;
		}
	}
}
