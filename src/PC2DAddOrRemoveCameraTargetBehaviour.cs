/*
 * Per-clip data for the add/remove camera target track: the Transform to act on, whether to add or
 * remove it, and the TimelineClip it belongs to, which the clip asset sets and the mixer reads.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

using Com.LuisPedroFonseca.ProCamera2D;

[System.Serializable]
public class PC2DAddOrRemoveCameraTargetBehaviour : PlayableBehaviour
{
    public Transform cameraTarget;
    public PC2DAddOrRemoveCameraTarget action;

    public TimelineClip ClipReference { get; set; }

    public float ClipStartTime
    {
        // Timeline stores the clip start in seconds as a double, and it is narrowed to float here
        // for the mixer's comparisons.
        get { return (float)ClipReference.start; }
    }
    
    public override void OnGraphStart(Playable playable)
    {
        // Renames the clip to match its action, so in the Timeline editor each clip shows whether
        // it adds or removes a target.
        ClipReference.displayName = action == PC2DAddOrRemoveCameraTarget.Add ? "Add Camera Target" : "Remove Camera Target";
        base.OnGraphStart(playable);
    }
}
