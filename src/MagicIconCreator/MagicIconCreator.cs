using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace MagicIconCreator{
	public enum CharacterView {
		BODY,
		HEAD,
		FACE,
		FULL
	}

	public enum AddPhysicsSettings{
		DoNotTouch,
		WeAreAsOne,
		SplitMeshesOnly,
		TrySplitMeshesAndUI
	}
	
	public enum AddScriptSettings{
		KeepOnlyConnection,
		DefaultImplementation
	}
}
