/*
 * Timeline clip asset that builds one behaviour per clip. ScriptPlayable.Create clones the
 * template's settings, such as the action, and the clone is then given the resolved scene
 * Transform and the TimelineClip that the track stored on this asset.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[System.Serializable]
public class PC2DAddOrRemoveCameraTargetClip : PlayableAsset, ITimelineClipAsset
{
	public ExposedReference<Transform> cameraTarget;
	public PC2DAddOrRemoveCameraTargetBehaviour template = new PC2DAddOrRemoveCameraTargetBehaviour();

	#region ITimelineClipAsset implementation
	
	public ClipCaps clipCaps
	{
		// No Timeline clip capabilities are declared, so the editor offers no blending, looping or
		// extrapolation for these clips.
		get { return ClipCaps.None; }
	}
	
	public TimelineClip ClipReference { get; set; }
	
	#endregion
	
	public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
	{
		var playable = ScriptPlayable<PC2DAddOrRemoveCameraTargetBehaviour>.Create(graph, template);
		PC2DAddOrRemoveCameraTargetBehaviour clone = playable.GetBehaviour();

		clone.ClipReference = ClipReference;
		// The exposed reference is resolved through the graph's resolver, which lets an asset
		// point at an object in the scene.
		clone.cameraTarget = cameraTarget.Resolve(graph.GetResolver());

		return playable;
	}
}
