/*
 * Swaps the MeshFilter's shared mesh back to the serialized saved mesh. When asked to keep colors,
 * it reads the vertex colors from the outgoing mesh first and then applies them to the restored
 * one.
 */
using UnityEngine;

namespace Ferr{
	//  Restores the mesh you're reverting from.
	public class RestoreMesh : MonoBehaviour{
		[SerializeField] Mesh _originalMesh;

		public Mesh OriginalMesh{
			get { return _originalMesh; }
			set { _originalMesh = value; }
		}
		public void Restore(bool aMaintainColors=true){
			var filter = GetComponent<MeshFilter>();
			if(filter == null){
				Debug.LogError("No mesh filter to restore to!", gameObject);
				return;
			}

			RecolorTree aRecolorer = null;
			if(aMaintainColors){
				// This runs before the swap because the outgoing mesh can no longer be reached
				// from the filter once sharedMesh is reassigned.
				aRecolorer = new RecolorTree(filter.sharedMesh,aWipeColors: true);
			}

			filter.sharedMesh = _originalMesh;

			if(aMaintainColors){
				ProceduralMeshUtil.EnsureProceduralMesh( filter );
				Mesh aMesh = filter.sharedMesh;
				aRecolorer.Recolor(ref aMesh);
			}

		}
	}
}
