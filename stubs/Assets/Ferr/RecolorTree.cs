// Stands in for the third-party Ferr2D Terrain Tool's shared Ferr utilities (namespace Ferr):
// RecolorTree. Written from its caller in src/ (RestoreMesh.Restore keeps the vertex colours of
// the mesh it reverts from), not from the package.
//
// A RecolorTree remembers where a mesh's coloured vertices were and their colours, in a k-d tree
// of the vertex positions. Recolor then gives each vertex of another mesh the colour of the
// nearest remembered vertex, so colours painted on one version of a mesh carry over to another
// version of the same shape. A mesh without vertex colours leaves nothing to carry: Recolor then
// changes nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Ferr
{
	public class RecolorTree
	{
		class Node
		{
			public Vector3 point;
			public Color color;
			public int axis;
			public Node left, right;
		}

		readonly Node root;
		readonly bool wipeColors;

		/// <summary>Remembers aMesh's vertex positions and colours. With aWipeColors every vertex of a
		/// recoloured mesh takes its nearest remembered colour; without it, only vertices at the very
		/// place of a remembered vertex change and the others keep their own colour.</summary>
		public RecolorTree(Mesh aMesh, bool aWipeColors = false)
		{
			wipeColors = aWipeColors;
			if (aMesh == null) return;
			Vector3[] verts = aMesh.vertices;
			Color[] cols = aMesh.colors;
			if (cols.Length == 0 || cols.Length != verts.Length) return;

			var points = new List<KeyValuePair<Vector3, Color>>(verts.Length);
			for (int i = 0; i < verts.Length; i++) points.Add(new KeyValuePair<Vector3, Color>(verts[i], cols[i]));
			root = Build(points, 0, points.Count, 0);
		}

		static Node Build(List<KeyValuePair<Vector3, Color>> points, int start, int end, int depth)
		{
			if (start >= end) return null;
			int axis = depth % 3;
			points.Sort(start, end - start, Comparer<KeyValuePair<Vector3, Color>>.Create((a, b) => a.Key[axis].CompareTo(b.Key[axis])));
			int mid = (start + end) / 2;
			return new Node
			{
				point = points[mid].Key,
				color = points[mid].Value,
				axis = axis,
				left = Build(points, start, mid, depth + 1),
				right = Build(points, mid + 1, end, depth + 1),
			};
		}

		/// <summary>The remembered vertex nearest to aPoint (null if none).</summary>
		Node Nearest(Vector3 aPoint)
		{
			Node best = null;
			float bestDist = float.MaxValue;
			Search(root, aPoint, ref best, ref bestDist);
			return best;
		}

		static void Search(Node node, Vector3 p, ref Node best, ref float bestDist)
		{
			if (node == null) return;
			float d = (node.point - p).sqrMagnitude;
			if (d < bestDist) { bestDist = d; best = node; }
			float diff = p[node.axis] - node.point[node.axis];
			Node near = diff < 0 ? node.left : node.right;
			Node far = diff < 0 ? node.right : node.left;
			Search(near, p, ref best, ref bestDist);
			if (diff * diff < bestDist) Search(far, p, ref best, ref bestDist);
		}

		/// <summary>Colours aMesh's vertices from the remembered ones (see the constructor).</summary>
		public void Recolor(ref Mesh aMesh)
		{
			if (aMesh == null || root == null) return;
			Vector3[] verts = aMesh.vertices;
			Color[] cols = aMesh.colors;
			if (cols.Length != verts.Length)
			{
				cols = new Color[verts.Length];
				for (int i = 0; i < cols.Length; i++) cols[i] = Color.white;
			}
			const float samePlace = 0.0001f;
			for (int i = 0; i < verts.Length; i++)
			{
				Node n = Nearest(verts[i]);
				if (wipeColors || (n.point - verts[i]).sqrMagnitude <= samePlace * samePlace) cols[i] = n.color;
			}
			aMesh.colors = cols;
		}
	}
}
