/*
 * Timeline track that holds only add/remove camera target clips. When it builds its mixer, it
 * first stores each clip's TimelineClip on the clip asset, which passes it on to the behaviours it
 * creates.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[TrackColor(1f, 0f, 0.3403339f)]
[TrackClipType(typeof(PC2DAddOrRemoveCameraTargetClip))]

public class PC2DAddOrRemoveCameraTargetTrack : TrackAsset {
  public override UnityEngine.Playables.Playable CreateTrackMixer(UnityEngine.Playables.PlayableGraph graph, GameObject go, int inputCount)
  {
    foreach (var clip in GetClips()) {
      var playableClip = clip.asset as PC2DAddOrRemoveCameraTargetClip;
      // Clips whose asset is of another type are skipped.
      if (playableClip != null) playableClip.ClipReference = clip;
    }
    
    return ScriptPlayable<PC2DAddOrRemoveCameraTargetMixerBehaviour>.Create (graph, inputCount);
  }
}
